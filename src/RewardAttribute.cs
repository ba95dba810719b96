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
            string[] strArray = PlayerGameStatusSys.Get<string[]>(GameDataKey.OnlineRewardStatus.ToString());
            if (strArray != null)
            {
                for (int i = 0; i < strArray.Length; i++)
                {
                    char[] separator = new char[] { ':' };
                    string[] strArray2 = strArray[i].Split(separator);
                    if (strArray2[0].Equals(this.RewardId))
                    {
                        return int.Parse(strArray2[1]);
                    }
                }
            }
            return 0;
        }
        set
        {
            string[] array = PlayerGameStatusSys.Get<string[]>(GameDataKey.OnlineRewardStatus.ToString());
            if (array == null)
            {
                array = new string[OnlineRewardConfig.RewardLength];
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = "-1:" + 0.ToString();
                }
            }
            else if (array.Length < OnlineRewardConfig.RewardLength)
            {
                string[] strArray2 = array;
                array = new string[OnlineRewardConfig.RewardLength];
                for (int j = 0; j < array.Length; j++)
                {
                    if (j < strArray2.Length)
                    {
                        array[j] = strArray2[j];
                    }
                    else
                    {
                        array[j] = "-1:" + 0.ToString();
                    }
                }
            }
            char[] separator = new char[] { ':' };
            string[] strArray3 = array[this.Id].Split(separator);
            strArray3[0] = this.RewardId;
            strArray3[1] = value.ToString();
            array[this.Id] = strArray3[0] + ":" + strArray3[1];
            PlayerGameStatusSys.Set(GameDataKey.OnlineRewardStatus.ToString(), array);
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
