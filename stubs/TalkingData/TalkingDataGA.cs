// Stand-in for the TalkingData analytics SDK: only writes a Debug.Log.
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Debug.Log("TalkingDataGA.OnStart: " + channelId);
    }
}
