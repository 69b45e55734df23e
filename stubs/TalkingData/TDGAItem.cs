// Stand-in for the TalkingData analytics SDK's item records: they only write a Debug.Log.
using UnityEngine;

public class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        Debug.Log("TalkingData purchase: " + item + " " + itemNumber + " " + priceInVirtualCurrency);
    }
}
