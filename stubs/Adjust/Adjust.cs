// Stand-in for the Adjust attribution SDK: tracking only writes a Debug.Log.
using UnityEngine;

namespace com.adjust.sdk
{
    public class Adjust
    {
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            Debug.Log("Adjust event: " + adjustEvent.eventToken + " " + adjustEvent.revenue + " " + adjustEvent.currency);
        }
    }
}
