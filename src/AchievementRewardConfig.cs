/*
 * Builds, on first use, one shared table of achievement entries keyed by zero-based position, read
 * from the bundled Config/Achievement XML. The root's first child element supplies the count kept
 * in the static RewardLength. That many children of the offlines element become
 * AchievementAttribute entries, each passed through ConditionCompareConfig.ConditionCompare as it
 * loads. The claimable count lives in ConditionCompareConfig.rewardNum, which getInstance zeroes
 * before every evaluation pass.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

public class AchievementRewardConfig
{
    public Hashtable rewardTable = new Hashtable();

    public static int RewardLength;

    public const int ItemHeight = 164;

    public const int ItemStartPos = 342;

    private AchievementRewardConfig()
    {
        if (rewardTable.Count == 0)
        {
            XmlNodeList xmlNodeList = null;
            // Any exception is only logged; entries added before it stay in the table and
            // RewardLength keeps whatever was parsed.
            try
            {
                XmlDocument doc = new XmlDocument();
                TextAsset config = Resources.Load("Config/Achievement") as TextAsset;
                string configText = config.text;
                doc.LoadXml(configText);
                XmlElement root = doc.DocumentElement;
                XmlElement countElement = (XmlElement)root.FirstChild;
                RewardLength = int.Parse(countElement.GetAttribute("count"));
                xmlNodeList = root.SelectSingleNode("offlines").ChildNodes;
                for (int i = 0; i < RewardLength; i++)
                {
                    XmlElement element = (XmlElement)xmlNodeList[i];
                    AchievementAttribute aa = new AchievementAttribute
                    {
                        Id = i,
                        RewardId = element.GetAttribute("id"),
                        RewardTitle = element.GetAttribute("title"),
                        RewardDesc = element.GetAttribute("desc"),
                        ConditionType = int.Parse(element.GetAttribute("conditionType")),
                        ConditionCompare = element.GetAttribute("conditionCompare"),
                        RewardType = int.Parse(element.GetAttribute("rewardType")),
                        RewardAmount = element.GetAttribute("rewardAmount"),
                        EndTime = element.GetAttribute("endtime")
                    };
                    ConditionCompareConfig.ConditionCompare(aa);
                    rewardTable.Add(i, aa);
                }
            }
            catch (Exception ex)
            {
                Debug.Log("Load achievement xml error: " + ex.Message);
            }
        }
    }

    private static AchievementRewardConfig instance;

    /// <summary>
    /// The first call always evaluates conditions during construction whatever the flag; on later
    /// calls true re-runs ConditionCompare over every stored entry after zeroing rewardNum, and
    /// false returns the table untouched.
    /// </summary>
    public static AchievementRewardConfig getInstance(bool isEnable)
    {
        if (instance == null)
        {
            ConditionCompareConfig.rewardNum = 0;
            instance = new AchievementRewardConfig();
        }
        else if (isEnable)
        {
            ConditionCompareConfig.rewardNum = 0;
            for (int i = 0; i < RewardLength; i++)
            {
                AchievementAttribute aa = (AchievementAttribute)instance.rewardTable[i];
                ConditionCompareConfig.ConditionCompare(aa);
                instance.rewardTable[i] = aa;
            }
        }
        return instance;
    }

    private int onlineNum = 0;

    /// <summary>
    /// Both accessors read and write the static ConditionCompareConfig.rewardNum shared by all
    /// callers.
    /// </summary>
    public int getOnlineRewardNum()
    {
        return ConditionCompareConfig.rewardNum;
    }

    public void setOnlineRewardNum(int num)
    {
        ConditionCompareConfig.rewardNum = num;
    }
}
