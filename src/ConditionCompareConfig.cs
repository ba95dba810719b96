/*
 * Evaluates one achievement against the player's saved progress and marks it ready to claim.
 * ConditionCompare first expires the achievement once EndTime has passed. Otherwise it writes the
 * current progress as text into ConditionContent for the chosen ConditionType and compares it with
 * the threshold text in ConditionCompare. A met condition moves RewardStatus from 0 to 1 only, so
 * an achievement in any other state keeps its status. Each call that leaves the status at
 * Completed also increments the static rewardNum.
 */
using System;

public class ConditionCompareConfig
{
    /// <summary>
    /// Running count of completed achievements seen by ConditionCompare; nothing here resets it, so
    /// it grows across calls.
    /// </summary>
    public static int rewardNum;

    public static void ConditionCompare(Attribute att)
    {
        // Dates are read with DateTime.Parse, so a malformed string throws, and an empty EndTime
        // means the achievement never expires. An expired achievement skips every condition check
        // and is compared against the local clock.
        if (!string.IsNullOrEmpty(att.EndTime)
            && DateTime.Compare(DateTime.Now, DateTime.Parse(att.EndTime)) > 0)
            att.RewardStatus = (int)AttributeStatus.BeThePast;
        else
        {
            switch (att.ConditionType)
            {
                case (int)AchievingConditionType.TotalAmount:
                    // Total spent is compared as a float, so a threshold such as 9.9 works here;
                    // the int.Parse cases below throw on a decimal threshold.
                    att.ConditionContent = PlayerGameStatusSys.GetFloat(GameDataKey.PurchaseTotalPrice.ToString()).ToString();
                    if (float.Parse(att.ConditionContent) >= float.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.NearestTime:
                    att.ConditionContent = PlayerGameStatusSys.GetString(GameDataKey.NearestPurProductTime.ToString());
                    // Met when a stored purchase time exists and is on or before the compare date;
                    // an empty stored value leaves the status alone.
                    if (!string.IsNullOrEmpty(att.ConditionContent)
                        && DateTime.Compare(DateTime.Parse(att.ConditionContent), DateTime.Parse(att.ConditionCompare)) <= 0
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.LockScene:
                    // ConditionCompare holds two 1-based numbers joined by a dash, scene then
                    // mode: "2-3" checks Scenes[1] and SceneMode[1, 2]. Both must be unlocked, and
                    // ConditionContent is not updated for this type.
                    string[] sceneAndMode = att.ConditionCompare.Split('-');
                    bool sceneUnlock = GameConfig.Scenes[int.Parse(sceneAndMode[0]) - 1].Unlocked;
                    bool modeUnlock = GameConfig.SceneMode[int.Parse(sceneAndMode[0]) - 1, int.Parse(sceneAndMode[1]) - 1].IsUnlocked;
                    if (sceneUnlock
                        && modeUnlock
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.TotalDistance:
                    // Distance is truncated before it is stored as text, so 1234.9 becomes "1234",
                    // which is then compared as a float.
                    att.ConditionContent = ((int)PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString())).ToString();
                    if (float.Parse(att.ConditionContent) >= float.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.OverTrafficCount:
                    // These two counts come from Config fields rather than from
                    // PlayerGameStatusSys.
                    att.ConditionContent = Config.OverCarCount.ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.PerfectOral:
                    att.ConditionContent = Config.PerfectOverCarCount.ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.UnlockMotoCount:
                    // Counts every unlocked entry in GameConfig.Motos; for example, 3 unlocked
                    // against a threshold of "3" meets the condition.
                    int unlockedCount = 0;
                    for (int ii = 0; ii < GameConfig.Motos.Count; ii++)
                    {
                        if (GameConfig.Motos[ii].Unlocked)
                            unlockedCount++;
                    }
                    att.ConditionContent = unlockedCount.ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.UseInvincible:
                    att.ConditionContent = PlayerGameStatusSys.GetInt(GameDataKey.UseInvincibleCount.ToString()).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.UseMissileCount:
                    att.ConditionContent = PlayerGameStatusSys.GetInt(GameDataKey.UseMissileCount.ToString()).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.UseNitrogenCount:
                    att.ConditionContent = PlayerGameStatusSys.GetInt(GameDataKey.UseNitrogenCount.ToString()).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.UseMissileCar:
                    att.ConditionContent = PlayerGameStatusSys.GetInt(GameDataKey.UseMissileCar.ToString()).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.GoldNearestPur:
                    // Same rule as NearestTime, applied to the separate gold and emerald
                    // purchase-time keys.
                    att.ConditionContent = PlayerGameStatusSys.GetString(GameDataKey.NearestPurGoldTime.ToString());
                    if (!string.IsNullOrEmpty(att.ConditionContent)
                        && DateTime.Compare(DateTime.Parse(att.ConditionContent), DateTime.Parse(att.ConditionCompare)) <= 0
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.DiaNearestPur:
                    att.ConditionContent = PlayerGameStatusSys.GetString(GameDataKey.NearestPurEmeraldTime.ToString());
                    if (!string.IsNullOrEmpty(att.ConditionContent)
                        && DateTime.Compare(DateTime.Parse(att.ConditionContent), DateTime.Parse(att.ConditionCompare)) <= 0
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.GoldByCollect:
                    att.ConditionContent = PlayerGameStatusSys.GetInt(GameDataKey.GoldByCollect.ToString()).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.GoldByPurchase:
                    att.ConditionContent = PlayerGameStatusSys.GetInt(GameDataKey.GoldByPurchase.ToString()).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.EmeraldByPurchase:
                    att.ConditionContent = PlayerGameStatusSys.GetInt(GameDataKey.EmeraldByPurchase.ToString()).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.BigMotoCount:
                    // Only entries at exactly MotoCollection.MaxLevel count.
                    int maxLevelCount = 0;
                    for (int jj = 0; jj < GameConfig.Motos.Count; jj++)
                    {
                        if (GameConfig.Motos[jj].Level == MotoCollection.MaxLevel)
                            maxLevelCount++;
                    }
                    att.ConditionContent = maxLevelCount.ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.SaveCount:
                    att.ConditionContent = PlayerGameStatusSys.GetInt(GameDataKey.SaveMeCount.ToString()).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.CupCount:
                    att.ConditionContent = GameConfig.Scenes.GoldCupCount.ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
                case (int)AchievingConditionType.UnlockMoto:
                    // Looks for the entry whose DataKey equals the threshold text and marks the
                    // achievement when that entry is unlocked. ConditionContent is not written,
                    // and no match leaves the status unchanged.
                    for (int i = 0; i < GameConfig.Motos.Count; i++)
                    {
                        if (GameConfig.Motos[i].DataKey.Equals(att.ConditionCompare)
                            && GameConfig.Motos[i].Unlocked
                            && att.RewardStatus == 0)
                        {
                            att.RewardStatus = 1;
                            break;
                        }
                    }
                    break;
                case (int)AchievingConditionType.CollectProduct:
                    // Sums three saved gold counters, game-over, present and purchase: 500 + 200 +
                    // 1000 gives "1700".
                    att.ConditionContent = (PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString()) +
                        PlayerGameStatusSys.GetInt(GameDataKey.GoldByPresent.ToString()) +
                        PlayerGameStatusSys.GetInt(GameDataKey.GoldByPurchase.ToString())).ToString();
                    if (int.Parse(att.ConditionContent) >= int.Parse(att.ConditionCompare)
                        && att.RewardStatus == 0)
                        att.RewardStatus = 1;
                    break;
            }
            // Counted after the switch, so an achievement whose status was already Completed
            // before this call is counted again on every call that does not expire it.
            if (att.RewardStatus == (int)AttributeStatus.Completed)
                rewardNum++;
        }
    }
}
