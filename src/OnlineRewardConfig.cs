/*
 * Downloads a reward list in XML on a background thread, builds a table of rewards from it on
 * demand, and tracks how many pass their conditions through the shared
 * ConditionCompareConfig.rewardNum counter. getInstance starts the download once, ParseXml must
 * run after hasDownloaded is true, and later getInstance(true) calls recheck every parsed reward.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Threading;

public class OnlineRewardConfig 
{
	/// <summary>
	/// Set only by the download thread after a successful load; callers poll it before calling
	/// ParseXml.
	/// </summary>
	public static bool hasDownloaded = false;

	private static OnlineRewardConfig instance = null;
	public const int ItemHeight = 184;
	public const int ItemStartPos = 320;
    public static Hashtable rewardTable = new Hashtable();

    private int onlineNum;

    public static int RewardLength;

	private OnlineRewardConfig()
	{
		// The load runs off the main thread, so construction returns before xmldoc holds any
		// content.
		new Thread(new ThreadStart (DownloadThread)).Start ();
	}

    static XmlDocument xmldoc = new XmlDocument();

	static void DownloadThread()
	{
		try 
		{
			// With no resolver, external resources such as DTDs are not fetched while loading.
			xmldoc.XmlResolver = null;
			xmldoc.Load(GameExchange.URLConvert + "/onlines.xml");
			hasDownloaded = true;
		}
		catch (System.Exception e)
		{
			instance = null;
			Debug.Log ("Load online xml error: " + e.Message);
		}
	}

    public static OnlineRewardConfig getInstance(bool isEnable) 
    {
        if (instance == null) 
        {
			// Offline, no instance is created and null is returned, so a later call can try again.
			if (Application.internetReachability == NetworkReachability.NotReachable) 
			{
				return instance;
			}
			ConditionCompareConfig.rewardNum = 0;
            instance = new OnlineRewardConfig();
        } 
        else if (isEnable)
        {
			ConditionCompareConfig.rewardNum = 0;
            // Keys are the ints 0 to RewardLength - 1 written by ParseXml, so this loop finds
            // every parsed reward.
            for (int i = 0; i < RewardLength; i++)
            {
                RewardAttribute reward = (RewardAttribute)rewardTable[i];
                ConditionCompareConfig.ConditionCompare(reward);
                rewardTable[i]= reward;
            }
			
        }
		return instance;
    }
    public int getOnlineRewardNum()
    {
        return ConditionCompareConfig.rewardNum;
    }

	public static void ParseXml()
	{
		// Parsing runs only while the table is empty, so repeated calls add nothing.
		if (rewardTable.Count == 0)
		{
            XmlNodeList rewardNodes = null;
			try
			{
                XmlElement root = xmldoc.DocumentElement;
                // The reward count comes from the first child element's count attribute, not from
                // how many nodes sit under onlines.
                RewardLength = int.Parse(((XmlElement)root.FirstChild).GetAttribute("count"));
                rewardNodes = root.SelectSingleNode("onlines").ChildNodes;
                for (int i = 0; i < RewardLength; i++)
                {
                    XmlElement element = (XmlElement)rewardNodes[i];
                    RewardAttribute reward = new RewardAttribute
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
                    ConditionCompareConfig.ConditionCompare(reward);
                    rewardTable.Add(i, reward);
                }
                Config.RewardDataConfig.isOnlineXmlParseCompleted = true;
				Config.RewardDataConfig._isOnlineXmlParseCompleted = true;
			}
			catch(System.Exception e)
			{
				RewardLength = rewardTable.Count;
				Debug.Log ("Load online xml error: " + e.Message);
			}
		}
	}

    public void setOnlineRewardNum(int num)
    {
		ConditionCompareConfig.rewardNum = num;
    }
}
