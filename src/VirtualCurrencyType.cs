/*
 * What gold or emeralds were spent on, for the analytics (the names are joined into item names).
 */
public enum VirtualCurrencyType
{
    MotoUnlockedPur,
    MotoUpgradePur,
    MotoTopLevelPur,
    ScenesUnlockedPur,
    MissilePur,
    NitrogenPur,
    InvinciblePur,
    SaveMePur,
    WholePeople,
    ElitePK,
    ByGoldIn,
    ByEmeraldIn
}
