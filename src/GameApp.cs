using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's root behaviour, the one the engine calls. Awake sets msInstance and creates the
/// systems, Start initialises them and loads the config data, Update ticks them and the network.
/// </summary>
public class GameApp : MonoBehaviour
{
    public static GameApp msInstance;

    public static LanguageType msLanguage = LanguageType.English;

    private ResLoader mResLoader;

    // Names of the window animation clips that GuiController queues when a panel opens or closes.
    public enum EUIShow
    {
        windowIn,
        windowOut,
    }

    private readonly List<KernelSystem> mSystems = new List<KernelSystem>();

    public static GameWorld GameWorld { get; private set; }
    public static GameGui GameGui { get; private set; }
    public static FormationSystem FormationSystem { get; private set; }
    public static ItemSystem ItemSystem { get; private set; }
    public static TaskSystem TaskSystem { get; private set; }
    public static AchievementSystem AchievementSystem { get; private set; }
    public static HeroSystem HeroSystem { get; private set; }
    public static MagicBeanSystem MagicBeanSystem { get; private set; }
    public static AccountSystem AccountSystem { get; private set; }
    public static ChatSystem ChatSystem { get; private set; }
    public static NetConnection Client { get; private set; }
    public static BattleSystem BattleSystem { get; private set; }
    public static ReplaySystem ReplaySystem { get; private set; }
    public static ActivitiesSystem ActivitiesSystem { get; private set; }
    public static DailyQuestSystem DailyQuestSystem { get; private set; }
    public static SignSystem SignSystem { get; private set; }
    public static BlackMarketSystem BlackMarketSystem { get; private set; }
    public static GuildSystem GuildSystem { get; private set; }
    public static MailSystem MailSystem { get; private set; }
    public static FriendSystem FriendSystem { get; private set; }
    public static MedalDanSystem MedalDanSystem { get; private set; }
    public static Pay Pay { get; private set; }

    private T AddSystem<T>(T system) where T : KernelSystem
    {
        mSystems.Add(system);
        return system;
    }

    /// <summary>
    /// The loader of the game's data files, a component on the GameApp object.
    /// </summary>
    public static ResLoader ResLoader
    {
        get { return msInstance.mResLoader; }
    }

    void Awake()
    {
        msInstance = this;
        // The settings of every server (volumes, language) come first: the loading music plays at once.
        LoadLanguage();
        mResLoader = gameObject.GetComponent<ResLoader>();
        if (mResLoader == null)
        {
            mResLoader = gameObject.AddComponent<ResLoader>();
        }

        // The world: the town, its systems and the formations.
        GameWorld = AddSystem(new GameWorld());
        FormationSystem = AddSystem(new FormationSystem());
        ItemSystem = AddSystem(new ItemSystem());
        TaskSystem = AddSystem(new TaskSystem());
        AchievementSystem = AddSystem(new AchievementSystem());
        HeroSystem = AddSystem(new HeroSystem());
        MagicBeanSystem = AddSystem(new MagicBeanSystem());

        // The user interface.
        GameGui = AddSystem(new GameGui());
        mNGController = gameObject.GetComponent<NGController>() ?? gameObject.AddComponent<NGController>();

        // The network and the account.
        Client = new NetConnection();
        AccountSystem = AddSystem(new AccountSystem());
        ChatSystem = AddSystem(new ChatSystem());

        // Battles and replays.
        BattleSystem = AddSystem(new BattleSystem());
        ReplaySystem = AddSystem(new ReplaySystem());

        // Activities, daily quests and sign-in.
        ActivitiesSystem = AddSystem(new ActivitiesSystem());
        DailyQuestSystem = AddSystem(new DailyQuestSystem());
        SignSystem = AddSystem(new SignSystem());
        BlackMarketSystem = AddSystem(new BlackMarketSystem());

        // Guild, mail and friends.
        GuildSystem = AddSystem(new GuildSystem());
        MailSystem = AddSystem(new MailSystem());
        FriendSystem = AddSystem(new FriendSystem());

        // Purchases and medals.
        MedalDanSystem = AddSystem(new MedalDanSystem());
        Pay = gameObject.AddComponent<Pay>();

        RegisterHandlers();
    }

    /// <summary>
    /// Hands every server message to its handler: Client.Register for the reply to a request sent
    /// under an id, Client.RegisterPush for a message the server pushes.
    /// </summary>
    private void RegisterHandlers()
    {
        // The world.
        Client.Register<SprotoType.LoadTown.response>((int)EServerMsgId.LC_LOAD_TOWN, GameWorld.OnSC_LoadTown);
        Client.Register<SprotoType.TownSearch.response>((int)EServerMsgId.LC_TOWN_SEARCH_ENEMY, GameWorld.OnSC_TownSearch);
        Client.Register<SprotoType.TownVisit.response>((int)EServerMsgId.LC_TOWN_VISIT, GameWorld.OnSC_TownVisit);
        Client.Register<SprotoType.UpgradeBuilding.response>((int)EServerMsgId.LC_TOWN_UPGRADE, GameWorld.OnSC_UpgradeBuilding);

        // The user interface.
        Client.RegisterPush<SprotoType.OopsNotify.request>((int)EServerMsgId.LC_OOPS_NOTIFY, GameGui.OnSC_MessageError);
        Client.RegisterPush<SprotoType.GmNotify.request>((int)EServerMsgId.LC_GM_NOTIFY, GameGui.OnSC_GMNotify);

        // The network, the account and the chat.
        Client.RegisterPush<SprotoType.Package>(NetConnection.CONNECT_SUCCESS_ID, GameGui.OnCC_ClientConnectSuccess);
        Client.Register<SprotoType.Create.response>(1, AccountSystem.OnSC_CreateAccount);
        Client.Register<SprotoType.Login.response>(2, AccountSystem.OnSC_Login);
        Client.Register<SprotoType.PlatformLogin.response>(6, AccountSystem.OnSC_PlatformLogin);
        Client.Register<SprotoType.Bind.response>(21, AccountSystem.OnBind);
        Client.Register<SprotoType.SetTownName.response>(102, AccountSystem.OnSC_CHANGENAME);
        Client.Register<SprotoType.DeviceLogin.response>((int)EServerMsgId.LC_DEVICE_LOGIN, AccountSystem.OnSC_BindLogin);
        Client.Register<SprotoType.Deactivate.response>((int)EServerMsgId.LC_DEACTIVATE, AccountSystem.OnSC_Deactivate);
        Client.RegisterPush<SprotoType.AccountLock.request>((int)EServerMsgId.LC_ACCOUNT_LOCK, AccountSystem.OnSC_AccountLock);
        Client.Register<SprotoType.LoadDelayedMsg.response>(531, ChatSystem.OnSC_OutlineMessage);
        Client.RegisterPush<SprotoType.MsgNotify.request>((int)EServerMsgId.LC_CHAT_MESSAGE, ChatSystem.OnSC_CHATMESSAGE);
        Client.RegisterPush<SprotoType.BanSpeakNofity.request>((int)EServerMsgId.LC_BAN_SPEAK_NOTIFY, ChatSystem.OnBanSpeakNotify);

        // Battles and replays.
        Client.Register<SprotoType.SaveReplay.response>((int)EServerMsgId.LC_SAVE_REPLAY, ReplaySystem.OnSC_SaveReplay);
        Client.Register<SprotoType.QueryReplay.response>((int)EServerMsgId.LC_QUERY_REPLAY, ReplaySystem.OnSC_QueryReplay);
        Client.Register<SprotoType.StartPve.response>((int)EServerMsgId.LC_START_PVE, NpcManager.Instance.OnSC_StartPve);

        // Activities, daily quests and sign-in.
        Client.Register<SprotoType.QueryBulletin.response>((int)ProtoID.CS_QueryBulletin, ActivitiesSystem.OnSC_InitNotice);
        Client.Register<SprotoType.QueryTxActivity.response>((int)ECaslteProtoID.PT_CS_TXPROGRESS, ActivitiesSystem.OnSC_QueryTencentActivity);
        Client.RegisterPush<SprotoType.CityFactorChangeNotify.request>((int)EServerMsgId.SC_CITYFACTOR_CHANGE_NOTIFY, ActivitiesSystem.ActivityBuff.OnCityFactorChangeNotify);
        Client.RegisterPush<SprotoType.ChallengeNotify.request>((int)EServerMsgId.SC_CHALLENGE_NOTIFY, ActivitiesSystem.CastleIntrude.OnSC_STARTCHALLENGE);
        Client.Register<SprotoType.StartChallenge.response>((int)EServerMsgId.LC_CASTLE_CHALLENGEBACK, ActivitiesSystem.CastleIntrude.OnSC_CHALLENGE);
        Client.RegisterPush<SprotoType.JimNotify.request>((int)EServerMsgId.SC_JIM_NOTIFY, ActivitiesSystem.ChallengeJim.OnStartJimChallenge);
        Client.Register<SprotoType.StartJim.response>((int)EServerMsgId.JC_STARTJIMBATTLETABLE, ActivitiesSystem.ChallengeJim.OnSC_CHALLENGE);
        Client.RegisterPush<SprotoType.HeroSamNotify.request>((int)EServerMsgId.SC_HERO_SAM_NOTIFY, ActivitiesSystem.SamHeroTreasure.OnHeroSamNotify);
        Client.Register<SprotoType.StartHeroSam.response>((int)EGAME_SC_REQ_WARTAG.REQ_START_HERO_SAM, ActivitiesSystem.SamHeroTreasure.OnSC_StartHeroSam);
        Client.RegisterPush<SprotoType.BossNotify.request>((int)EServerMsgId.SC_BOSS_NOTIFY, ActivitiesSystem.ChallengeWorldBoss.OnBossNotify);
        Client.Register<SprotoType.DeclareBoss.response>((int)EServerMsgId.LC_BOSS_DECLARE, ActivitiesSystem.ChallengeWorldBoss.OnDeclareBoss);
        Client.Register<SprotoType.StartBoss.response>((int)EServerMsgId.LC_TOWN_STARTBOSS, ActivitiesSystem.ChallengeWorldBoss.OnStartBoss);
        Client.Register<SprotoType.QueryBossHp.response>((int)EServerMsgId.LC_BOSS_HP_QUERY, ActivitiesSystem.ChallengeWorldBoss.OnQueryBossHp);
        Client.RegisterPush<SprotoType.DailyTaskNotify.request>((int)EServerMsgId.SC_DAILY_TASK_NOTIFY, DailyQuestSystem.On_DailyTaskNotify);
        Client.Register<SprotoType.GetWelfareState.response>((int)EGAME_SC_REQ_WARTAG.REQ_GET_PAYMENT_WELFARE_STATE, AccountSystem.OnGetWelfareState);
        Client.Register<SprotoType.LoadActivity.response>((int)EServerMsgId.LC_LOAD_ACTIVITY, OnSC_LoadActivity);

        // Guild, mail and friends.
        Client.Register<SprotoType.GuildLoad.response>((int)EServerMsgId.GC_GUILD_LOAD, GuildSystem.OnSC_GuildLoad);
        Client.Register<SprotoType.GuildSearch.response>((int)EServerMsgId.GC_GUILD_SEARCH, GuildSystem.OnSC_GuildSearch);
        Client.Register<SprotoType.GuildSearch.response>((int)EServerMsgId.GC_GUILD_RECOMMEND, GuildSystem.OnSC_GuildRecommend);
        Client.Register<SprotoType.GuildMembers.response>((int)EServerMsgId.GC_GUILD_MEMBERS, GuildSystem.OnSC_GuildMembers);
        Client.Register<SprotoType.GuildJoin.response>((int)EServerMsgId.GC_GUILD_JOIN, GuildSystem.OnSC_GuildJoin);
        Client.Register<SprotoType.GuildApplyHandle.response>((int)EServerMsgId.GC_GUILD_APPLY_HANDLE, GuildSystem.OnSC_GuildApplyHandle);
        Client.Register<SprotoType.GuildAppoint.response>((int)EServerMsgId.GC_GUILD_APPOINT, GuildSystem.OnSC_GuildAppoint);
        Client.Register<SprotoType.GuildFire.response>((int)EServerMsgId.GC_GUILD_FIRE, GuildSystem.OnSC_GuildFire);
        Client.Register<SprotoType.LordWarInfo.response>((int)EServerMsgId.GC_LORDWAR_INFO, GuildSystem.OnSC_LordWarInfo);
        Client.Register<SprotoType.LordWarSearch.response>((int)EServerMsgId.GC_LORDWAR_SEARCH, GuildSystem.OnSC_LordWarSearch);
        Client.Register<SprotoType.LordWarResult.response>((int)EServerMsgId.GC_LORDWAR_RESULT, GuildSystem.OnSC_LordWarResult);
        Client.Register<SprotoType.GuildChallengeEnd.response>((int)EServerMsgId.GC_GUILD_CHALLENGE_END, GuildSystem.OnSC_GuildChallengeEnd);
        Client.RegisterPush<SprotoType.LordWarNotify.request>((int)EServerMsgId.GC_LORDWAR_NOTIFY, GuildSystem.OnSC_LordWarNotify);
        Client.Register<SprotoType.FriendHeart.response>((int)EServerMsgId.GC_FRIEND_HEART, FriendSystem.OnSC_FriendHeart);
        Client.Register<SprotoType.RankList.response>((int)EServerMsgId.GC_RANK_LIST, GuildSystem.OnSC_RankList);

        // Purchases, settings and the main menu.
        Client.Register<SprotoType.CreatePayOrder.response>((int)EServerMsgId.LC_CREATE_PAY_ORDER, Pay.OnCreatePayOrder);
        Client.RegisterPush<SprotoType.PayProductNotify.request>((int)EServerMsgId.LC_PAY_PRODUCT_NOTIFY, Pay.OnPayProduct);
        Client.Register<SprotoType.OrderQuery.response>((int)EServerMsgId.LC_ORDER_QUERY, OnSC_OrderQuery);
        Client.Register<SprotoType.ClaimCdkey.response>(326, OnSC_ClaimCdkey);
        Client.Register<SprotoType.BuyVipPoint.response>((int)EServerMsgId.LC_BUY_VIP_POINT, GameWorld.OnSC_BuyVipPoint);
        Client.Register<SprotoType.SummonHero.response>((int)EServerMsgId.LC_SUMMON_HERO, HeroSystem.OnSC_SummonHero);
    }

    void Start()
    {
        foreach (KernelSystem system in mSystems)
        {
            system.Init();
        }
    }

    // The month cards' production bonus the town was last counted with.
    private float mProduceAddition;

    void Update()
    {
        foreach (KernelSystem system in mSystems)
        {
            system.Update(Time.deltaTime);
        }
        // The player's month cards run out on the game clock; production follows their bonus.
        if (GameWorld.PlayerTown != null)
        {
            MonthCardManager.Ins.Update();
            if (mProduceAddition != MonthCardManager.Ins.BuildingProduceRateAddition)
            {
                mProduceAddition = MonthCardManager.Ins.BuildingProduceRateAddition;
                GameWorld.PlayerTown.CountProductHour();
            }
        }

        Client.Update(Time.deltaTime);
    }

    void OnApplicationQuit()
    {
        Client.CloseConnectionWithoutRetry();
        foreach (KernelSystem system in mSystems)
        {
            system.Quit();
        }
    }

    // ---- The world: time, the town and its helpers.

    // The server's clock (Unix seconds) when it was last synchronised, and the real time then.
    private static int msServerTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    private static float msServerTimeAt;

    /// <summary>
    /// The game clock in Unix seconds: the server's time from the last synchronisation, advanced
    /// with real time since then.
    /// </summary>
    public static int GameSystemTime
    {
        get { return msServerTime + (int)(Time.realtimeSinceStartup - msServerTimeAt); }
        set
        {
            msServerTime = value;
            msServerTimeAt = Time.realtimeSinceStartup;
        }
    }

    // ---- The user interface, music and sound.

    private NGController mNGController;
    private AudioSource mMusicSource;
    private AudioSource mSoundSource;
    private string mMusicName;

    /// <summary>
    /// The newbie guide, a component on this object.
    /// </summary>
    public NGController GetNGController()
    {
        if (mNGController == null)
        {
            mNGController = gameObject.GetComponent<NGController>();
        }
        return mNGController;
    }

    /// <summary>
    /// The background music now set, or null.
    /// </summary>
    public static string MusicName
    {
        get { return msInstance.mMusicName; }
    }

    private AudioSource MusicSource
    {
        get
        {
            if (mMusicSource == null)
            {
                mMusicSource = gameObject.AddComponent<AudioSource>();
            }
            return mMusicSource;
        }
    }

    private AudioSource SoundSource
    {
        get
        {
            if (mSoundSource == null)
            {
                mSoundSource = gameObject.AddComponent<AudioSource>();
            }
            return mSoundSource;
        }
    }

    /// <summary>
    /// Plays a background music from "Sounds/Music/", at the saved music volume. The same music
    /// already playing goes on without restarting.
    /// </summary>
    public static void PlayMusic(string name, bool loop = true)
    {
        AudioSource source = msInstance.MusicSource;
        if (msInstance.mMusicName == name && source.isPlaying)
        {
            return;
        }
        msInstance.mMusicName = name;
        source.clip = Resources.Load("Sounds/Music/" + name, typeof(AudioClip)) as AudioClip;
        source.loop = loop;
        source.volume = LocalSaved.Instance.MusicVolume / 100f;
        source.Play();
    }

    public static void StopMusic()
    {
        msInstance.mMusicName = null;
        msInstance.MusicSource.Stop();
    }

    /// <summary>
    /// Plays a sound effect from "Sounds/" once, at the saved sound volume.
    /// </summary>
    public static void PlaySound(string name)
    {
        AudioClip clip = Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
        if (clip != null)
        {
            msInstance.SoundSource.PlayOneShot(clip, LocalSaved.Instance.SoundVolume / 100f);
        }
    }

    /// <summary>
    /// Puts a copy of the prefab at path into the scene, active.
    /// </summary>
    public static GameObject InstantiatePrefab(string path)
    {
        return InstantiatePrefab(path, null, true);
    }

    /// <summary>
    /// Puts a copy of the prefab name in the folder path into the scene, active.
    /// </summary>
    public static GameObject InstantiatePrefab(string path, string name)
    {
        return InstantiatePrefab(path, name, true);
    }

    /// <summary>
    /// Puts a copy of the prefab (the folder path plus name, or path alone when name is empty)
    /// into the scene, active or not; the copy keeps the prefab's name. Null when there is no
    /// such prefab.
    /// </summary>
    public static GameObject InstantiatePrefab(string path, string name, bool active)
    {
        string full = string.IsNullOrEmpty(name) ? path : path + "/" + name;
        GameObject prefab = Resources.Load(full, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("No prefab: " + full);
            return null;
        }
        GameObject obj = Instantiate(prefab) as GameObject;
        obj.name = prefab.name;
        obj.SetActive(active);
        return obj;
    }

    // ---- The network, the account, the loading and the login.

    /// <summary>
    /// Ids of the war-tag requests. They share one space with EServerMsgId, ECaslteProtoID, ProtoID
    /// and the literal ids that the code sends (see EServerMsgId); within a hundred of an area's
    /// block, this enum takes +90..+99.
    /// </summary>
    public enum EGAME_SC_REQ_WARTAG
    {
        // network 1100-1199 (this enum: 1190-1199)

        // world 1200-1299 (this enum: 1290-1299)

        // ui 1300-1399 (this enum: 1390-1399)

        // battle 1400-1499 (this enum: 1490-1499)

        // activities 1500-1699 (this enum: 1590-1599, 1690-1699)
        REQ_START_HERO_SAM = 1590,
        REQ_END_HERO_SAM = 1591,
        REQ_FILL_HERO_HP_LIST = 1592,

        // guild 1700-1899 (this enum: 1790-1799, 1890-1899)

        // pay 1900-1999 (this enum: 1990-1999)
        REQ_GET_PAYMENT_WELFARE_STATE = 1990,
    }

    public static void SendToServer(Sproto.SprotoTypeBase body, int id)
    {
        Client.Send(body, id);
    }

    public static void SendToServer(Sproto.SprotoTypeBase body, EGAME_SC_REQ_WARTAG id)
    {
        Client.Send(body, (int)id);
    }

    /// <summary>
    /// Sends a castle-protocol object: its public fields as a Lua table text, UTF-8, under the id.
    /// </summary>
    public static void SendServerXtable(MSerialize obj, ECaslteProtoID id)
    {
        byte[] body = obj == null ? null : System.Text.Encoding.UTF8.GetBytes(obj.ToLuaString());
        Client.SendBytes(body, (int)id);
    }

    /// <summary>
    /// This client's address as reported with logins.
    /// </summary>
    public static string ClientAddress = "127.0.0.1";

    /// <summary>
    /// The server speaks the current login protocol; LoginAccount only sends when set.
    /// </summary>
    public static bool mIsNewVersion = true;

    /// <summary>
    /// Set when the next automatic login must use the bound channel account.
    /// </summary>
    public static bool isStrictLogin = false;

    /// <summary>
    /// Restarts counted since the last successful login; ResetReloadPoint clears it.
    /// </summary>
    public static int ReloadPoint { get; private set; }

    /// <summary>
    /// The push-notice token source (a stand-in that never delivers a token).
    /// </summary>
    public static FireBaseController FireBaseController = new FireBaseController();

    /// <summary>
    /// The loading scene, closed when the loading screen goes away; null when there is none.
    /// </summary>
    public LoadingSceneController LoadingSceneControl;

    private static readonly System.Diagnostics.Stopwatch msStartWatch = System.Diagnostics.Stopwatch.StartNew();

    /// <summary>
    /// Logs a step of the start with the milliseconds since the game started.
    /// </summary>
    public static void PrintTime(string step)
    {
        Debug.Log("[" + msStartWatch.ElapsedMilliseconds + " ms] " + step);
    }

    public static void ResetReloadPoint()
    {
        ReloadPoint = 0;
    }

    /// <summary>
    /// Starts the game over from its scene: closes the connection and reloads the level.
    /// </summary>
    public static void ReloadLevel()
    {
        ReloadPoint++;
        Client.CloseConnectionWithoutRetry();
        string level = string.IsNullOrEmpty(Application.loadedLevelName) ? "Main" : Application.loadedLevelName;
        Application.LoadLevel(level);
    }

    /// <summary>
    /// Connects to the server the settings name (the chosen server list entry).
    /// </summary>
    public void ConnectServer()
    {
        PrintTime("connect " + CommonSettings.IP + ":" + CommonSettings.Port);
        Client.Connect(CommonSettings.IP, CommonSettings.Port);
    }

    /// <summary>
    /// Once the connection is up (the loading screen moves to CheckVersion), checks the config
    /// version and loads the game's data: the state becomes LoadResources and ResLoader.Progress
    /// runs up to 1.
    /// </summary>
    public void StartCheckConfigVersion()
    {
        StartCoroutine(CheckConfigVersion());
    }

    private System.Collections.IEnumerator CheckConfigVersion()
    {
        while (GameWorld.mLoadingState != ELodingState.CheckVersion)
        {
            yield return null;
        }

        PrintTime("config version " + CommonSettings.ConfigVer);
        if (!string.IsNullOrEmpty(CommonSettings.CheckVersionUrl))
        {
            bool done = false;
            DownLoadText(CommonSettings.CheckVersionUrl, (string text) =>
            {
                if (text.Trim().Length > 0 && text.Trim() != CommonSettings.ConfigVer)
                {
                    Debug.Log("Server config version " + text.Trim() + ", client " + CommonSettings.ConfigVer);
                }
                done = true;
            }, () => { done = true; });
            while (!done)
            {
                yield return null;
            }
        }

        GameWorld.mLoadingState = ELodingState.LoadResources;
        ResLoader.LoadAsyc();
        while (ResLoader.Progress < 1f)
        {
            yield return null;
        }
        PrintTime("resources loaded");
    }

    /// <summary>
    /// After the config is loaded, before the login: makes sure the client is connected, or
    /// connecting, to the chosen server, and starts counting restarts afresh.
    /// </summary>
    public void InitNetConfig()
    {
        ResetReloadPoint();
        if (!Client.IsConnected() && !Client.IsConnecting())
        {
            ConnectServer();
        }
    }

    /// <summary>
    /// Fetches a text (file: or http: address); onText gets it, onError (may be null) runs when
    /// the fetch fails.
    /// </summary>
    public void DownLoadText(string url, Action<string> onText, Action onError)
    {
        StartCoroutine(DownLoad(url, onText, onError));
    }

    /// <summary>
    /// Fetches a text through WWW; a failed fetch hands on an empty string.
    /// </summary>
    public void DownLoadTextWWW(string url, Action<string> onText)
    {
        StartCoroutine(DownLoad(url, onText, () => { onText(string.Empty); }));
    }

    private System.Collections.IEnumerator DownLoad(string url, Action<string> onText, Action onError)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("DownLoadText " + url + ": " + www.error);
            if (onError != null)
            {
                onError();
            }
            yield break;
        }
        if (onText != null)
        {
            onText(www.text);
        }
    }

    /// <summary>
    /// Runs an action after a delay in seconds.
    /// </summary>
    public void LateExcute(float delay, Action action)
    {
        StartCoroutine(LateExcuteRoutine(delay, action));
    }

    private System.Collections.IEnumerator LateExcuteRoutine(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Signs in to Facebook friends after a Facebook login or bind.
    /// </summary>
    public void FBLogin()
    {
        FBController.LoadFriends();
    }

    private static readonly System.Random msRandom = new System.Random();

    /// <summary>
    /// A random string of length characters drawn from the chosen classes (digits, lower case,
    /// upper case, symbols) plus any custom characters.
    /// </summary>
    public static string GetRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
    {
        string chars = custom ?? string.Empty;
        if (useNum) chars += "0123456789";
        if (useLow) chars += "abcdefghijklmnopqrstuvwxyz";
        if (useUpp) chars += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        if (useSpe) chars += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~";
        if (chars.Length == 0)
        {
            return string.Empty;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder(length);
        for (int i = 0; i < length; ++i)
        {
            sb.Append(chars[msRandom.Next(chars.Length)]);
        }
        return sb.ToString();
    }

    // ---- Battles and replays.

    /// <summary>Battles and replays at normal speed.</summary>
    public static void NormalSpeed()
    {
        Time.timeScale = 1f;
    }

    public static void DoubleSpeed()
    {
        Time.timeScale = 2f;
    }

    public static void TribleSpeed()
    {
        Time.timeScale = 3f;
    }

    /// <summary>Saves whether the native replay recording is on (0) or off (1).</summary>
    public void SetReplay(int enable)
    {
        LocalSaved.Instance.IsNativeReplayEnable = enable;
        LocalSaved.Instance.SavedFile();
    }

    // ---- Activities, daily quests and sign-in.

    private const string ActivityAutoOpenDayKey = "ActivityAutoOpenDay";

    /// <summary>
    /// True the first time it is asked on a game day, so the event panel opens by itself once a
    /// day at most.
    /// </summary>
    public bool ShouldOpenActivityAutomatically()
    {
        int today = GameSystemTime / (60 * 60 * 24);
        if (PlayerPrefs.GetInt(ActivityAutoOpenDayKey, -1) == today)
        {
            return false;
        }
        PlayerPrefs.SetInt(ActivityAutoOpenDayKey, today);
        PlayerPrefs.Save();
        return true;
    }

    /// <summary>
    /// Shows the promotional package once the guide is over and no other window is in the way.
    /// </summary>
    public void StartShowGiftPay()
    {
        StartCoroutine(ShowGiftPay());
    }

    private System.Collections.IEnumerator ShowGiftPay()
    {
        while (NGController.mIsNGing)
        {
            yield return new WaitForSeconds(1f);
        }
        if (ActivitiesSystem.mPayPackageActive && !GameGui.IsOpenUi(EUiPanel.GiftPay))
        {
            GameGui.OpenUI(EUiPanel.GiftPay);
        }
    }

    /// <summary>
    /// Hands the activity parts of the loaded town to their systems: city buffs, level package,
    /// month cards, then the promotional package, the bulletins (before the activity progress
    /// query) and the welfare offers.
    /// </summary>
    public static void LoadActivities(SprotoType.town.Town town)
    {
        if (town.HasFactors)
        {
            ActivitiesSystem.ActivityBuff.InitBuff(town.factors);
        }
        if (town.HasPersonal)
        {
            ActivitiesSystem.LevelPackage.Load(town.personal);
            ActivitiesSystem.LevelPackage.Init();
        }
        MonthCardManager.Ins.Init(town.HasMonth_cards && town.month_cards != null
            ? town.month_cards : new Dictionary<long, SprotoType.town.MonthCard>());
        SendToServer(new SprotoType.LoadActivity.request(), (int)EServerMsgId.LC_LOAD_ACTIVITY);
        ActivitiesSystem.InitNoticeRequest();
        ActivitiesSystem.SendQueryTencentActivity();
        WelfareManager.Ins.RequestWelfare(0);
    }

    /// <summary>
    /// The player's daily state: promotional package, daily quests, share counts and sign-ins.
    /// </summary>
    public static void OnSC_LoadActivity(Sproto.SprotoTypeBase body)
    {
        SprotoType.LoadActivity.response response = body as SprotoType.LoadActivity.response;
        if (response == null)
        {
            return;
        }

        // The package list needs its seven entries; without them no package is offered.
        if (response.HasGift_package && response.gift_package.Count >= 7)
        {
            ActivitiesSystem.InitGiftPackage(response.gift_package.ConvertAll(x => (int)x));
            ActivitiesSystem.LoadGiftPackage();
        }
        DailyQuestSystem.InitDailyQuestSend(response.daily_quests);
        ActivitiesSystem.ShareMaxCount = (int)response.share;
        ActivitiesSystem.SharePVPBattle = (int)response.pvp_share;
        // The 7-day state first: its day reset also makes a pending 30-day claim due, which the
        // 30-day state below then settles.
        SignSystem.Reset7DayInfo(response.continue_sign);
        SignSystem.InitDailySign((int)response.sign_days, response.sign_today == 1, GameWorld.PlayerTown.PalaceLevel);
    }

    // ---- Guild, mail and friends.

    // ---- Purchases, settings and the main menu.

    /// <summary>
    /// Whether the settings show the gift-code button.
    /// </summary>
    public static bool EnableGameCDKey = true;

    /// <summary>
    /// The versions the settings show, one "name:value" per line: data, deploy, client.
    /// </summary>
    public static string VersionInfo = "Data:" + CommonSettings.ConfigVer + "\nDeploy:" + CommonSettings.ServerType + "\nVersion:" + CommonSettings.ClientVer;

    /// <summary>
    /// Whether the main menu may still recommend a guild; cleared once one was offered.
    /// </summary>
    public static bool CouldRecommendGuild = true;

    /// <summary>
    /// How many guild recommendations the player refused; past 10 no more are offered.
    /// </summary>
    public static int RefuseGuildRecommendCount = 0;

    /// <summary>
    /// The purchases part of the loaded town: the products already bought (so first-pay offers
    /// hide), then the store starts. The town loading calls it once the player's town is built.
    /// </summary>
    public static void InitPayment(SprotoType.town.Town town)
    {
        if (town != null)
        {
            ActivitiesSystem.PayManager.InitPurchasePayed(town.purchase_payed);
        }
        InitPayment();
    }

    /// <summary>
    /// Starts the store and the Google Play sign-in once the player is logged in and the town is
    /// loaded (the Pay component already listens for the store's results).
    /// </summary>
    public static void InitPayment()
    {
        ThridManager.Ins.initGooglePlay();
        ThridManager.Ins.initIAP();
    }

    /// <summary>
    /// Music volume from a 0-1 slider; LocalSaved keeps it as 0-100 with the settings of every
    /// server. The music playing follows it.
    /// </summary>
    public static void SetMusicVolume(float volume)
    {
        LocalSaved.Instance.MusicVolume = Mathf.RoundToInt(Mathf.Clamp01(volume) * 100f);
        LocalSaved.Instance.SaveServerList();
        msInstance.MusicSource.volume = LocalSaved.Instance.MusicVolume / 100f;
    }

    /// <summary>
    /// Sound-effect volume from a 0-1 slider; LocalSaved keeps it as 0-100 with the settings of
    /// every server.
    /// </summary>
    public static void SetSoundVolume(float volume)
    {
        LocalSaved.Instance.SoundVolume = Mathf.RoundToInt(Mathf.Clamp01(volume) * 100f);
        LocalSaved.Instance.SaveServerList();
    }

    /// <summary>
    /// Reads the settings kept for every server. The game's language is the saved one, or the
    /// device's while the saved choice is Auto; the texts follow it when the localization data
    /// holds that language.
    /// </summary>
    public static void LoadLanguage()
    {
        XTable settings = LocalSaved.Instance.LoadServerList();
        LanguageType saved = settings != null && settings.Contains("Language") ? (LanguageType)settings.Int("Language") : LanguageType.Auto;
        msLanguage = saved == LanguageType.Auto ? LanguageManager.GetDefaultLanguage() : saved;
        if (Array.IndexOf(Localization.knownLanguages, msLanguage.ToString()) >= 0)
        {
            Localization.language = msLanguage.ToString();
        }
    }

    /// <summary>
    /// Sends a latency probe stamped with the milliseconds since the game started.
    /// </summary>
    public void SendPing()
    {
        SendToServer(new SprotoType.Ping.request { timestamp = (long)(Time.realtimeSinceStartup * 1000f) }, (int)EServerMsgId.LC_PING);
    }

    /// <summary>
    /// Binds push notifications again with the saved setting (an empty address while they are off).
    /// </summary>
    public void SendPushBind()
    {
        ThridManager.Ins.InitPush();
    }

    /// <summary>
    /// Holds the battle still, as a guide step that pauses a battle does, while the game clock
    /// (and so the guide's own waits) runs on; Resume lets it go on.
    /// </summary>
    public static void Pause()
    {
        BattleSystem.Paused = true;
    }

    public static void Resume()
    {
        BattleSystem.Paused = false;
    }

    /// <summary>
    /// Captures the screen at the end of the frame and hands the PNG bytes to the callback.
    /// </summary>
    public void CaptureScreen(Action<byte[]> onCaptured)
    {
        StartCoroutine(CaptureScreenProcess(onCaptured));
    }

    private System.Collections.IEnumerator CaptureScreenProcess(Action<byte[]> onCaptured)
    {
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        texture.Apply();
        onCaptured(texture.EncodeToPNG());
    }

    /// <summary>
    /// Loads an image file (a path under the persistent folder unless rooted) into a texture of the
    /// given size and hands it to the callback with the caller's objects; null when it cannot be read.
    /// </summary>
    public void LoadLocalImg(string path, Action<Texture2D, object> onLoaded, int width, int height, object objs)
    {
        string fullPath = System.IO.Path.IsPathRooted(path) ? path : System.IO.Path.Combine(Application.persistentDataPath, path);
        Texture2D texture = null;
        if (System.IO.File.Exists(fullPath))
        {
            texture = new Texture2D(width, height);
            if (!texture.LoadImage(System.IO.File.ReadAllBytes(fullPath)))
            {
                texture = null;
            }
        }
        else
        {
            Debug.Log("LoadLocalImg: no file " + fullPath);
        }
        onLoaded(texture, objs);
    }

    /// <summary>
    /// The country code of a flag toggle's name (an ECountryCode name); 0 for an unknown name.
    /// </summary>
    public static int GetCountryId(string name)
    {
        ECountryCode code;
        if (Enum.TryParse(name, out code) && Enum.IsDefined(typeof(ECountryCode), code))
        {
            return (int)code;
        }
        return 0;
    }

    /// <summary>
    /// The flag sprite name of a country code; "None" for no or an unknown flag.
    /// </summary>
    public static string GetCountryName(int countryId)
    {
        if (Enum.IsDefined(typeof(ECountryCode), countryId))
        {
            return ((ECountryCode)countryId).ToString();
        }
        return ECountryCode.None.ToString();
    }

    /// <summary>
    /// The reply to the order query: the crystals the server credited for paid orders.
    /// </summary>
    private static void OnSC_OrderQuery(Sproto.SprotoTypeBase body)
    {
        SprotoType.OrderQuery.response data = body as SprotoType.OrderQuery.response;
        Pay.ReceiveGetCrystal(data == null ? 0 : (int)data.crystal);
    }

    /// <summary>
    /// The reply to a gift code: the settings show "GiftCodeRet" + the code (0 redeemed).
    /// </summary>
    private static void OnSC_ClaimCdkey(Sproto.SprotoTypeBase body)
    {
        SprotoType.ClaimCdkey.response data = body as SprotoType.ClaimCdkey.response;
        long code = data == null ? 1 : data.code;
        SettingController setting = GameGui.GetUI(EUiPanel.Setting) as SettingController;
        if (setting != null)
        {
            setting.Tips("GiftCodeRet" + code);
        }
        else
        {
            GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        }
    }

    /// <summary>
    /// Runs a config function from InvokeFunctionTemplate: a boxed double, a string, an XTable or null.
    /// </summary>
    public static dynamic InvokeFunction(string name, params object[] args)
    {
        return ClientConfigFunction.Invoke(name, args);
    }

    public void InitTemplateConfig()
    {
        string[] names =
        {
            "Attack", "Build", "Castle", "ClientItem", "Color", "Consumables", "DailyQuest", "ExpeditionaryReward",
            "ExtendFacility", "Facility", "GuildBanner", "GuildPosition", "GuildTech", "HeroAdventure", "InvokeFunction",
            "JimTreasure", "Level", "Magic", "MonsterExtend", "Monster", "MonthCard", "Shop", "Skill", "SocialShare",
            "Tech", "Technology", "User", "VIPPointProduct", "VIP", "Ornament", "PassiveSkill", "Pay", "PlayerBuff",
            "Welfare", "WorldBossCastle", "WorldBossRule",
        };
        IConfigTemplate[] templates =
        {
            AttackTemplate.msInstance, BuildTemplate.msInstance, CastleTemplate.msInstance, ClientItemTemplate.msInstance,
            ColorTemplate.msInstance, ConsumablesTemplate.msInstance, DailyQuestTemplate.msInstance,
            ExpeditionaryRewardTemplate.msInstance, ExtendFacilityTemplate.msInstance, FacilityTemplate.msInstance,
            GuildBannerTemplate.msInstance, GuildPositionTemplate.msInstance, GuildTechTemplate.msInstance,
            HeroAdventureTemplate.msInstance, InvokeFunctionTemplate.msInstance, JimTreasureTemplate.msInstance,
            LevelTemplate.msInstance, MagicTemplate.msInstance, MonsterExtendTemplate.msInstance, MonsterTemplate.msInstance,
            MonthCardTemplate.msInstance, ShopTemplate.msInstance, SkillTemplate.msInstance, SocialShareTemplate.msInstance,
            TechTemplate.msInstance, TechnologyTemplate.msInstance, UserTemplate.msInstance, VIPPointProductTemplate.msInstance,
            VIPTemplate.msInstance, OrnamentTemplate.msInstance, PassiveSkillTemplate.msInstance, PayTemplate.msInstance,
            PlayerBuffTemplate.msInstance, WelfareTemplate.msInstance, WorldBossCastleTemplate.msInstance,
            WorldBossRuleTemplate.msInstance,
        };
        for (int i = 0; i < names.Length; ++i)
        {
            templates[i].LoadDataSheet(ResLoader.GetLuaFile("GameConfig/" + names[i] + "Template.datasheet"));
        }
    }
}
