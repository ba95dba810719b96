/*
 * Counts pending rewards of three kinds for prompts. Achievement and online counts come from their
 * config objects, and the daily login count is worked out here.
 */
using System;

public class RewardNumPrompt
{
    public static int getAchievementRewardNum()
    {
        return AchievementRewardConfig.getInstance(true).getOnlineRewardNum();
    }

    public static int getLoginRewardNum()
    {
        int count = 0;
        TimeSpan span;
        string str = PlayerGameStatusSys.GetString(GameDataKey.IsTodayAward.ToString());
        // With no saved claim date the span is ten days, so the reward counts. A claim dated
        // yesterday or earlier also gives 1, and either case sets IsShowPrompt to false.
        if (str != null)
        {
            span = DateTime.Today.Date - DateTime.Parse(str).Date;
        }
        else
        {
            span = DateTime.Today.Date.AddDays(10.0) - DateTime.Today.Date;
        }
        if (span.TotalDays >= 1.0)
        {
            PlayerGameStatusSys.SetBool(GameDataKey.IsShowPrompt.ToString(), false);
            PlayerGameStatusSys.Flush();
            count++;
        }
        return count;
    }

    public static int getOnlneRewardNum()
    {
        if (OnlineRewardConfig.getInstance(true) == null)
        {
            return 0;
        }
        return OnlineRewardConfig.getInstance(false).getOnlineRewardNum();
    }
}
