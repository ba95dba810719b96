/*
 * The condition an achievement or reward checks (its ConditionType number).
 */
public enum AchievingConditionType
{
    TotalAmount = 0,
    NearestTime,
    LockScene,
    TotalDistance,
    OverTrafficCount,
    PerfectOral,
    UnlockMotoCount,
    UseInvincible,
    UseMissileCount,
    UseNitrogenCount,
    UseMissileCar,
    GoldNearestPur,
    DiaNearestPur,
    GoldByCollect,
    GoldByPurchase,
    EmeraldByPurchase,
    BigMotoCount,
    SaveCount,
    CupCount,
    UnlockMoto,
    CollectProduct = 20
}
