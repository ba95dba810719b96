/*
 * Passes game analytics to the TalkingDataGA wrappers: session start and end, custom events,
 * virtual-currency purchases and real-money charges. Channel names come from Config.channelId,
 * with M360 reported as 360. Amounts for other prop types are scaled to gold equivalents by Config
 * rates.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalkingDataControl
{
	const string appId = "YOUR_TALKINGDATA_APP_ID";
	public static void TDStart()
	{
        string channelName = Config.channelId.ToString();
        // M360 is reported as 360; every other channel is reported by its enum name.
        if (Config.channelId == ChannelID.M360)
        { channelName = "360"; }
		TalkingDataGA.OnStart(appId,channelName); 
		TDAccount(1);
	}

	//账户
	public static void TDAccount(int level)
	{
	}

	//TD自定义事件，根据不同的参数，统计不同的自定义事件
	public static void TDEvent(string actionId,Dictionary<string,object> parameters)
	{
		Debug.Log ("OnEvent");
        TalkingDataGA.OnEvent(actionId, parameters);
	}

	//TD虚拟货币支付，统计不同地道具被购买的数量
	public static void TDVirtualCurrencyPurchase(string item,int itemNumber,double priceInVirtualCurrency)
	{
		TDVirtualCurrencyPurchase(item, itemNumber, priceInVirtualCurrency, PropType.Gold);
	}

	public static void TDVirtualCurrencyPurchase(string item,int itemNumber,double priceInVirtualCurrency,PropType type)
	{
		// Emerald prices are multiplied by Config.EmeraldToGold, so 5 emeralds at a rate of 10 are
		// reported as 50; other types pass through unchanged.
		if (type == PropType.Emerald)
		{
			priceInVirtualCurrency *= Config.EmeraldToGold;
		}
		TDGAItem.OnPurchase(item,itemNumber,priceInVirtualCurrency);
	}

	//TD道具被使用，统计不同道具被使用的数量
	public static void TDPropsUsed(string item,int itemNumber)
	{
	}

	//TD任务开始，统计不同的任务启动的次数
	public static void TDMissionBengin(string missionId)
	{
	}

	//TD任务完成，统计不同的任务完成的次数
	public static void TDMissionCompleted(string missionId)
	{
	}

	//TD任务失败，统计不同的任务失败的次数
	public static void TDMissionFailed(string missionId)
	{
	}

	public static void TDMissionFailed(string missionId, string cause)
	{
	}

	//获得的虚拟货币，可以分类通过 reason 统计
	public static void TDReward(double amount,RewardType reason,PropType type)
	{
		// Scales amount by the gold rate for Invincible, Missile, Nitrogen or Emerald; any other
		// type keeps its amount.
		switch (type) {
		case PropType.Invincible:
				amount *= Config.InvincibleToGold;
			break;

		case PropType.Missile:
				amount *= Config.MissileToGold;
			break;

		case PropType.Nitrogen:
				amount *= Config.NitrogenToGold;
			break;

		case PropType.Emerald:
				amount *= Config.EmeraldToGold;
			break;
		}
	}

	//关闭 数据环节
	public static void TDEnd()
	{
        Debug.Log("TDEnd");
        TalkingDataGA.OnEnd();
	}

    public class TDPurchase
    {
        /// <summary>
        /// A single shared instance created on first use by init; guid links a charge request to
        /// its success report.
        /// </summary>
        private static TDPurchase instance;
        private string guid = string.Empty;
        public static TDPurchase init()
        {
            if (instance == null)
            { instance = new TDPurchase(); }
            return instance;
        }
        public void Request(string productName,string productPrice,int productCount)
        {
            guid = System.Guid.NewGuid().ToString();
            string channelName = Config.channelId.ToString();
            if (Config.channelId == ChannelID.M360)
            { channelName = "360"; }
            // The invariant culture parses "6.00" the same way on every device locale; a
            // non-numeric price throws FormatException.
            TDGAVirtualCurrency.OnChargeRequest(guid, productName, float.Parse(productPrice, System.Globalization.CultureInfo.InvariantCulture), "CNY", productCount, channelName);
        }
        public void Success()
        {
            // Success reports only after a Request and then clears guid, so a second Success call
            // sends nothing.
            if (!string.IsNullOrEmpty(guid))
            {
                TDGAVirtualCurrency.OnChargeSuccess(guid);
                guid = string.Empty;
            }
        }
    }

}
