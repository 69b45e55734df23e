// Stand-in for the GameAnalytics SDK: events only write a Debug.Log.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics design: " + eventName);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("GameAnalytics resource: " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03)
        {
            Debug.Log("GameAnalytics progression: " + status + " " + progression01 + ":" + progression02 + ":" + progression03);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
        {
            Debug.Log("GameAnalytics progression: " + status + " " + progression01 + ":" + progression02 + ":" + progression03 + " " + score);
        }

        /// <summary>
        /// The receipt and signature are neither logged nor checked in this stub, whereas the
        /// GameAnalytics SDK sends them with the business event.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Debug.Log("GameAnalytics business: " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }
    }
}
