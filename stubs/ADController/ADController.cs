// Stand-in for the ad SDK bridge: no ad is ever ready.
using UnityEngine;

public class ADController
{
    public delegate void adDelegate(bool result);

    public static void init()
    {
        Debug.Log("ADController.init: ads are not available");
    }

    public static bool isReady()
    {
        return false;
    }

    /// <summary>
    /// Answers false: no ad is shown and nothing is rewarded.
    /// </summary>
    public static void showRewardAd(string id, adDelegate cb)
    {
        Debug.Log("ADController.showRewardAd: no ad ready");
        if (cb != null)
        {
            cb(false);
        }
    }
}
