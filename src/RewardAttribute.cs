/*
 * Holds one reward entry's fields, and all but RewardStatus are plain stored values. RewardStatus
 * lives in the saved OnlineRewardStatus string array, whose slots read "rewardId:status". Its
 * getter searches every slot for this RewardId. Its setter writes slot Id, first creating or
 * padding the array to OnlineRewardConfig.RewardLength with "-1:0" placeholders, and flushes at
 * once.
 */
using System;

public class RewardAttribute : Attribute
{
    private string conditionCompare;
    private string conditionContent;
    private int conditionType;
    private string endTime;
    private int id;
    private string rewardAmount;
    private string rewardDesc;
    private string rewardId;
    private int rewardStatus;
    private string rewardTitle;
    private int rewardType;

    public override string ConditionCompare
    {
        get
        {
            return this.conditionCompare;
        }
        set
        {
            this.conditionCompare = value;
        }
    }

    public override string ConditionContent
    {
        get
        {
            return this.conditionContent;
        }
        set
        {
            this.conditionContent = value;
        }
    }

    public override int ConditionType
    {
        get
        {
            return this.conditionType;
        }
        set
        {
            this.conditionType = value;
        }
    }

    public override string EndTime
    {
        get
        {
            return this.endTime;
        }
        set
        {
            this.endTime = value;
        }
    }

    public int Id
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }

    public string RewardAmount
    {
        get
        {
            return this.rewardAmount;
        }
        set
        {
            this.rewardAmount = value;
        }
    }

    public string RewardDesc
    {
        get
        {
            return this.rewardDesc;
        }
        set
        {
            this.rewardDesc = value;
        }
    }

    public string RewardId
    {
        get
        {
            return this.rewardId;
        }
        set
        {
            this.rewardId = value;
        }
    }

    public override int RewardStatus
    {
        get
        {
            // Returns the status of the first slot whose id part equals RewardId. It returns 0
            // when nothing is saved or no slot matches. Example: saved slots "-1:0" and "7:2" with
            // RewardId "7" give 2.
            string[] status = PlayerGameStatusSys.Get<string[]>(GameDataKey.OnlineRewardStatus.ToString());
            if (status != null)
            {
                for (int i = 0; i < status.Length; i++)
                {
                    char[] separator = new char[] { ':' };
                    string[] slot = status[i].Split(separator);
                    if (slot[0].Equals(this.RewardId))
                    {
                        return int.Parse(slot[1]);
                    }
                }
            }
            return 0;
        }
        set
        {
            string[] status = PlayerGameStatusSys.Get<string[]>(GameDataKey.OnlineRewardStatus.ToString());
            if (status == null)
            {
                // With nothing saved, each slot starts as the placeholder "-1:0".
                status = new string[OnlineRewardConfig.RewardLength];
                for (int i = 0; i < status.Length; i++)
                {
                    status[i] = "-1:" + 0.ToString();
                }
            }
            else if (status.Length < OnlineRewardConfig.RewardLength)
            {
                // A shorter saved array is grown to RewardLength, keeping its entries and filling
                // the new slots with placeholders.
                string[] saved = status;
                status = new string[OnlineRewardConfig.RewardLength];
                for (int j = 0; j < status.Length; j++)
                {
                    if (j < saved.Length)
                    {
                        status[j] = saved[j];
                    }
                    else
                    {
                        status[j] = "-1:" + 0.ToString();
                    }
                }
            }
            char[] separator = new char[] { ':' };
            // Id must be a valid slot index. The whole slot is overwritten with RewardId and the
            // new value, so Id 1, RewardId "7" and value 2 store "7:2" in slot 1.
            string[] slot = status[this.Id].Split(separator);
            slot[0] = this.RewardId;
            slot[1] = value.ToString();
            status[this.Id] = slot[0] + ":" + slot[1];
            PlayerGameStatusSys.Set(GameDataKey.OnlineRewardStatus.ToString(), status);
            PlayerGameStatusSys.Flush();
        }
    }

    public string RewardTitle
    {
        get
        {
            return this.rewardTitle;
        }
        set
        {
            this.rewardTitle = value;
        }
    }

    public int RewardType
    {
        get
        {
            return this.rewardType;
        }
        set
        {
            this.rewardType = value;
        }
    }
}
