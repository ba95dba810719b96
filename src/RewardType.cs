/*
 * Why the player was given something, for the analytics.
 */
public enum RewardType
{
    GamePlayReward,
    DailyLoginReward,
    BeginnerReward,
    AchievementReward,
    OnlineReward,
    GameExchangeReward,
    WholePeopleReward,
    ElitePKReward
}
