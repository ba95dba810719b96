// Stand-in for the TalkingData analytics SDK's TDGAVirtualCurrency: calls are logged and do
// nothing else.
using UnityEngine;

public class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log("TDGAVirtualCurrency.OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        Debug.Log("TDGAVirtualCurrency.OnChargeSuccess " + orderId);
    }
}
