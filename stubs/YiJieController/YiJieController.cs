// Stand-in for the YiJie channel SDK bridge: never signed in.
using System;
using UnityEngine;

public class YiJieController
{
    public delegate void LoginDelegate(string id);

    /// <summary>
    /// Not signed in: the login callback is never answered and logout never happens, since the
    /// channel SDK is absent.
    /// </summary>
    public static void login(LoginDelegate cb, Action onLogout)
    {
        Debug.Log("YiJieController.login: channel SDK not available");
    }

    public static void logout()
    {
    }

    public static string getChannelId()
    {
        return string.Empty;
    }

    /// <summary>
    /// The channel's exit dialog; the stand-in has none.
    /// </summary>
    public static void exit()
    {
        Debug.Log("YiJieController.exit: channel SDK not available");
    }

    /// <summary>
    /// Level-up report to the channel; only logged.
    /// </summary>
    public static void levelUp(string playerId, string playerName, string level, string serverId, string serverName)
    {
        Debug.Log("YiJieController.levelUp: " + playerId + " level " + level);
    }
}
