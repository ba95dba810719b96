/*
 * Holds one achievement entry loaded from config, and every property is a plain backing field
 * except RewardStatus. That status is not kept on the object but in a saved string array under the
 * AchievementsStatus key. The array has one "rewardId:status" slot per entry, indexed by Id. The
 * getter searches it by RewardId, and the setter rewrites the entry's slot and flushes at once.
 */
using UnityEngine;

public class AchievementAttribute : Attribute
{
    private string conditionCompare;

    public override string ConditionCompare
    {
        get { return conditionCompare; }
        set { conditionCompare = value; }
    }

    private string conditionContent;

    public override string ConditionContent
    {
        get { return conditionContent; }
        set { conditionContent = value; }
    }

    private int conditionType;

    public override int ConditionType
    {
        get { return conditionType; }
        set { conditionType = value; }
    }

    private string endTime;

    public override string EndTime
    {
        get { return endTime; }
        set { endTime = value; }
    }

    private int id;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    private string rewardAmount;

    public string RewardAmount
    {
        get { return rewardAmount; }
        set { rewardAmount = value; }
    }

    private string rewardDesc;

    public string RewardDesc
    {
        get { return rewardDesc; }
        set { rewardDesc = value; }
    }

    private string rewardId;

    public string RewardId
    {
        get { return rewardId; }
        set { rewardId = value; }
    }

    private int rewardStatus;

    public override int RewardStatus
    {
        get
        {
            // Every slot is searched by RewardId rather than read at Id, so a slot saved at
            // another index is still found; with no saved array or no matching slot the status
            // reads as 0.
            string[] status = PlayerGameStatusSys.Get<string[]>(GameDataKey.AchievementsStatus.ToString());
            if (status != null)
            {
                for (int i = 0; i < status.Length; i++)
                {
                    char[] tempChar = { ':' };
                    string[] temp = status[i].Split(tempChar);
                    if (temp[0].Equals(RewardId))
                    {
                        return int.Parse(temp[1]);
                    }
                }
            }
            return 0;
        }

        set
        {
            // Writes go by position: the array is created or padded to RewardLength with
            // placeholder "-1:0" slots, then slot Id is overwritten, so Id must be below
            // RewardLength.
            string[] status = PlayerGameStatusSys.Get<string[]>(GameDataKey.AchievementsStatus.ToString());
            if (status == null)
            {
                status = new string[AchievementRewardConfig.RewardLength];
                for (int i = 0; i < status.Length; i++)
                {
                    status[i] = "-1:" + 0;
                }
            }
            else if (status.Length < AchievementRewardConfig.RewardLength)
            {
                // A shorter saved array, say 3 slots when RewardLength is 5, keeps its 3 slots and
                // gains two placeholders.
                string[] temp = status;
                status = new string[AchievementRewardConfig.RewardLength];
                for (int i = 0; i < status.Length; i++)
                {
                    if (i < temp.Length)
                    {
                        status[i] = temp[i];
                    }
                    else
                    {
                        status[i] = "-1:" + 0;
                    }
                }
            }
            char[] tempChar = { ':' };
            string[] temp1 = status[Id].Split(tempChar);
            temp1[0] = RewardId;
            temp1[1] = value.ToString();
            status[Id] = temp1[0] + ":" + temp1[1];
            PlayerGameStatusSys.Set(GameDataKey.AchievementsStatus.ToString(), status);
            // Each assignment saves to persistent storage immediately, so setting statuses in a
            // loop costs one flush per entry.
            PlayerGameStatusSys.Flush();
        }
    }

    private string rewardTitle;

    public string RewardTitle
    {
        get { return rewardTitle; }
        set { rewardTitle = value; }
    }

    private int rewardType;

    public int RewardType
    {
        get { return rewardType; }
        set { rewardType = value; }
    }
}
