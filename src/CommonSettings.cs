using System;
using System.IO;

/// <summary>
/// Client-wide settings: versions, release channel, file names and the addresses the client talks
/// to. The game server address starts as this machine (127.0.0.1:8888); the loading screen
/// replaces it with the address of the server chosen from the server list (ServerListUrl).
/// </summary>
public static class CommonSettings
{
    public static string ClientVer = "1.0.0";

    public static string ConfigVer = "1";

    /// <summary>
    /// Release channel of this client; the derived pay tables keep only its rows.
    /// </summary>
    public static EChannelType ServerType = EChannelType.Self_Android;

    /// <summary>
    /// The channel number sent with logins, binds and the server list request.
    /// </summary>
    public static int PlatFormChannel
    {
        get { return (int)ServerType; }
    }

    public static string PlatFormString
    {
        get { return ServerType.ToString(); }
    }

    public static bool IsKakaoChannel
    {
        get
        {
            return ServerType == EChannelType.Android_Google_Kakao
                || ServerType == EChannelType.Android_Onestroe_Kakao
                || ServerType == EChannelType.iOS_Kakao;
        }
    }

    /// <summary>
    /// Hides the Google Play sign-in and its features when set.
    /// </summary>
    public static bool CloseGp = false;

    /// <summary>
    /// Account id and token, under the persistent folder.
    /// </summary>
    public static string AccountFile = "Account.data";

    public static string IP = "127.0.0.1";

    public static int Port = 8888;

    public static string BackupIP = IP;

    public static int BackupPort = Port;

    public static string ServerName = string.Empty;

    /// <summary>
    /// The server list, a JSON file in the game's data. LoadingController fills {0}..{4} with the
    /// channel, platform, language, bundle id and client version, which a file address ignores.
    /// </summary>
    public static string ServerListUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "Resources", "ServerList.json")).AbsoluteUri.Replace("{", "{{").Replace("}", "}}");

    public static string CheckVersionUrl = string.Empty;

    public static string ReplayUploadURL = string.Empty;

    public static string ReplayDownloadURL = string.Empty;

    public static string RateURL = string.Empty;

    public static string ActivityImageUrl = string.Empty;

    public static string ShareImgUrl = string.Empty;

    public static string PrivacyPolicyURL = string.Empty;

    /// <summary>
    /// Depth counter for heroes placed during a replay; BattlePlayer moves it on.
    /// </summary>
    public static int MonsterPosz = 0;

    public static HeroStarConfig HeroStarConfig = new HeroStarConfig();

    public static SpiritEffectsConfig SpiritEffects = new SpiritEffectsConfig();

    public static VipConfig VipConfig = new VipConfig();

    public static GuildConfigs GuildConfigs = new GuildConfigs();
}
