// Stand-in for the TalkingData analytics SDK's charge records: they only write a Debug.Log.
using UnityEngine;

public class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log("TalkingData charge request: " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        Debug.Log("TalkingData charge success: " + orderId);
    }
}
