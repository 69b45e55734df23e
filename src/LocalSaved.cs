/*
 * Keeps a player's locally stored settings and progress markers as public fields on one shared
 * instance, and moves them to and from text files through XTable and XDataExchange.Lua. Four files
 * are involved: a per-server main file, a per-server mail file, a per-server play-count file
 * tagged with the account id, and one global file holding the server choice, language, volumes and
 * screen options. The per-server paths are built from ServerId on each access. LoadServerList, or
 * another assignment of ServerId, therefore has to run before LoadFile, SavedFile or the mail and
 * count methods if they are to reach the chosen server's folder. Each loader only overwrites a
 * field when its key is present, and each saver rebuilds its whole file from the current fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Callers read and change the fields directly; nothing reaches disk until one of the save methods
/// runs.
/// </summary>
public class LocalSaved
{
    /// <summary>
    /// Backing field for Instance, created on first access.
    /// </summary>
    private static LocalSaved mInstance;

    public string Version = string.Empty;               // 游戏版本

    public int PlayerLevel;                         // 玩家等级

    /// <summary>
    /// Starts at 1 rather than 0, and Clear sets it back to 1, so a fresh or cleared profile
    /// reports palace level 1.
    /// </summary>
    public int PalaceLevel = 1;                     // 宫殿等级

    public string BuildNews = string.Empty;               // 建筑新状态

    public int LNG;                                 // 点击抽卡次数

    public int NG;                           // 付费点击抽卡次数


    public int MagicRoomClick;                      // 点击魔法屋引导次数

    public int LaboratoryClick;                     // 点击实验室引导次数

    public int GuidePve;                            // 剧情进度

    public int SetFlag;                             // 设置盾标记

    public int Flag;                                // 引导标记

    public string ShieldCD = string.Empty;                 // 住房护盾CD

    public string EveryDayCallBack = string.Empty;

    public string Birthday = string.Empty;

    public string UpgradeBuilding = string.Empty;           //升级魔法馆

    public int NeverRate;   //是否永久不提示好评

    public int IsPopFirstPay;                       // 是否弹出首消提示

    public int IsOpenPush;                          // 是否关闭推送

    public int IsNativeReplayEnable;                // 是否开启夜间回放

    public int IsStartBattleEffect;                 // 是否开启战斗开头动效

    public string FriendsSend = string.Empty;              // 每天赠送好友次数

    public string DailyQuest = string.Empty;                // 每日任务

    public int DailyQuestDate;                      // 每日任务刷新日期

    public string EvolutionHero = string.Empty;            // 进化界面红色圆圈，防止玩家不停的刷新、计算红圈

    public string TrainingMonster = string.Empty;          // 培养界面红色圆圈，防止玩家不停的刷新、计算红圈

    public string IP = string.Empty;                       // ip地址

    public string FBID = string.Empty;                     // FB登陆



    public int NoticeDay;                           // 点击确定

    public int LastReceiveTime;                     // 最后领取离线时间

    public int IsBinded;                            // 是否已绑定FB

    public int IsAgreeTerms;                        // 是否已同意FB

    public int TipsRename;                          // 系统升级公告改名提示

    public string ActivityAutomaticTime = string.Empty;    // 获得泡点活动时间

    public string SamHeroMonsters = string.Empty;          // 临时信息，用来保存选中的怪物或战争勇士

    /// <summary>
    /// These four counters live in the play-count file, not the main file, and are loaded only when
    /// that file carries the current account's marker.
    /// </summary>
    public int SummerHeroNum1;                      // 怪物名人堂1
    public int SummerHeroNum10;                     // 怪物名人堂10

    public int SummerGrowNum1;                      // 成长名人堂1
    public int SummerGrowNum10;                     // 成长名人堂10

    /// <summary>
    /// Selects the folder for all per-server files: 1 maps to the bare "Account" folder and any
    /// other value has its number appended. The value itself is stored in the global list file.
    /// </summary>
    public int ServerId;                            // 服务器ID

    public string OpenID = string.Empty;

    public int PlatformLoginChannel;        // 平台登陆渠道(0==PC,1==FB,2==GoogleP,3==GC,4==Steam,5==Twitter)

    public int LoginCountryCode;

    public int AccountType = -1;  // 是否为账号系统的小号-1为不存在，0为存在

    // 平台登录标记
    public int LoginFB;
    public int LoginGC;
    public int LoginGP;
    /// <summary>
    /// LoginST, STPayId and FBToken are not reset by Clear, so they survive a type 0 or 1 clear and
    /// are written back by SavedFile.
    /// </summary>
    public int LoginST;

    public int STPayId;

    public string FBToken = string.Empty;                  // Facebook token

    /// <summary>
    /// Stored in the play-count file rather than the main file, and written only under the channel
    /// condition in SaveLoadTimeLimitFile.
    /// </summary>
    public string ResetTimeString = string.Empty;         //保存重置时间，用于米大师安全机制

    /// <summary>
    /// Language, together with the fields from SetDefault_1 down, belongs to the global list file
    /// handled by SaveServerList and LoadServerList, not to the per-server main file.
    /// </summary>
    public int Language;                            // 语言类型

    public string MonsterTechTip = string.Empty;           // 怪物科技消除红点

    public string BuildingTechTip = string.Empty;          // 建筑科技消除红点

    public string Mails = string.Empty;                // 邮件信息

    public string MailLogs = string.Empty;                 // 邮件日志

    public int SetDefault_1;                        // 是否已经设置默认设置

    public int BangScreen;

    /// <summary>
    /// Volumes are kept as whole numbers: LoadServerList turns any stored value below 1 into 0 and
    /// otherwise reads it as an int, so 0.4 loads as 0 and 80 loads as 80.
    /// </summary>
    public int MusicVolume = 60;   // 背景音效

    public int SoundVolume = 100;  // 战斗音效

    public int FullScreen = 1;

    /// <summary>
    /// Taken from UnityEngine.Screen when the instance is constructed, that is, on the first
    /// Instance access. It is replaced by the stored value if the global file has one.
    /// </summary>
    public int ScreenWidth = Screen.width;      // 屏幕宽度

    public int ScreenHeight = Screen.height;    // 屏幕高度

    // 各个服务器的地址
    string mFullFileName
    {
        // With ServerId 1 the path is "Account/LocalSaved.data"; with ServerId 7 it is
        // "Account7/LocalSaved.data", and 0 gives "Account0/LocalSaved.data".
        get { return string.Format("Account{0}/LocalSaved.data", ServerId == 1 ? string.Empty : ServerId.ToString()); }
    }

    // 各个服务器的地址
    string mFullMailName
    {
        // Uses the same folder rule as the main file, so mails for ServerId 7 go to
        // "Account7/Mail.data".
        get { return string.Format("Account{0}/Mail.data", ServerId == 1 ? string.Empty : ServerId.ToString()); }
    }

    // 各个服务器的地址
    string mFullTimesLimit
    {
        // Same folder rule again. Any account playing on that server shares this path, which is
        // why its contents are tagged with the account id.
        get { return string.Format("Account{0}/TimesLimit.data", ServerId == 1 ? string.Empty : ServerId.ToString()); }
    }
    // 全局服务器列表地址
    string mFullServerName = "Server/List.data";

    /// <summary>
    /// Lazily created shared instance. The constructor is public, so other code can still build
    /// separate instances that do not share state with this one.
    /// </summary>
    public static LocalSaved Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LocalSaved();
            }
            return mInstance;
        }
    }

    public LocalSaved() { }

    /// <summary>
    /// 清理本地文件
    /// 0 全部
    /// 1 所有除开实验室数据之外的数据
    /// 2 所有实验室数据, 邮件
    /// </summary>
    public void Clear(int type)
    {
        // 1
        if (type == 0 || type == 1)
        {
            // Type 0 runs both blocks, 1 runs only this one and 2 runs only the mail block; any
            // other value changes and writes nothing. Fields not listed here keep their values and
            // are written back unchanged by SavedFile below. These include Version, LoginST,
            // STPayId, FBToken, ActivityAutomaticTime, ResetTimeString and the global settings.
            PalaceLevel = 1;                     // 宫殿等级

            PlayerLevel = 0;                     // 玩家等级

            BuildNews = string.Empty;                   // 建筑新状态

            LNG = 0;                             // 点击抽卡次数

            NG = 0;                              // 付费点击抽卡次数

            MagicRoomClick = 0;                  // 点击魔法屋

            GuidePve = 0;                        // 引导关卡号

            LaboratoryClick = 0;                 // 点击实验室

            SetFlag = 0;                         // 设置盾

            Flag = 0;

            NeverRate = 0;                       //永不提示

            // MusicVolume and SoundVolume are not part of the main file, so these two resets stay
            // in memory until SaveServerList is called.
            MusicVolume = 100;                    // 背景音效

            SoundVolume = 100;                   // 战斗音效

            ShieldCD = string.Empty;                    // 盾

            EveryDayCallBack = string.Empty;            // 回调
            Birthday = string.Empty; //生日

            UpgradeBuilding = string.Empty;    //升级魔法馆

            IsPopFirstPay = 0;                   // 是否弹出首消提示

            IsOpenPush = 0;                      // 是否关闭推送

            IsNativeReplayEnable = 0;            // 是否开启夜间回放

            IsStartBattleEffect = 0;             // 是否开启战斗开头动效

            FriendsSend = string.Empty;                 // 每天 赠送好友次数

            DailyQuest = string.Empty;                  // 每日任务
            DailyQuestDate = 0;                 // 每日任务刷新日期

            EvolutionHero = string.Empty;               // 进化界面

            TrainingMonster = string.Empty;             // 培养界面

            IP = string.Empty;

            FBID = string.Empty;

            NoticeDay = 0;                      // 公告最后查看时间

            LastReceiveTime = 0;                // 最后一次领取时间

            IsBinded = 0;                        // 是否已绑定FB

            IsAgreeTerms = 0;                    // 是否已同意FB

            TipsRename = 0;                      // 系统升级公告改名提示

            SamHeroMonsters = string.Empty;             // 怪物相同时的界面操作 选定

            PlatformLoginChannel = 0;

            LoginCountryCode = 0;

            OpenID = string.Empty;

            MonsterTechTip = string.Empty;               // 怪物科技消除红点

            BuildingTechTip = string.Empty;               // 建筑科技消除红点

            AccountType = -1;

            LoginFB = 0;

            LoginGC = 0;

            LoginGP = 0;

            // Persists the reset values at once, so a restart does not reload the old main file.
            SavedFile();
        }

        // 2
        if (type == 0 || type == 2)
        {
            Mails = string.Empty;

            MailLogs = string.Empty;

            // Rewrites this server's mail file with empty mail and log strings.
            SaveMail();
        }
    }

    // 加载次数限制文件
    public void LoadTimeLimitFile()
    {
        // Reads this server's play-count file. When no table can be built from it, no field
        // changes.
        string fileText = XFile.LoadPersisitentFile(mFullTimesLimit);

        Debug.Log("fileContent:" + fileText);

        XTable table = XDataExchange.Lua.GetTable(fileText);
        if (table != null)
        {
            // SaveLoadTimeLimitFile writes an "AccountId<id>" marker key. If the current account's
            // marker is missing, the file was written for another account or never written, and
            // every counter keeps its current value.
            if (table.Contains("AccountId" + GameApp.AccountSystem.mAccountId))           //是当前账号存的数据
            {
                if (table.Contains("ResetTimeString"))
                {
                    // ResetTimeString has no account suffix, but it is only read after the marker
                    // check passes.
                    ResetTimeString = table.String("ResetTimeString");
                }
                // The counter keys carry the account id as a suffix: for account 4021 this key is
                // "SummerGrowNum14021" and the next one is "SummerGrowNum104021".
                if (table.Contains("SummerGrowNum1" + GameApp.AccountSystem.mAccountId)) // 成长名人堂1
                {
                    SummerGrowNum1 = table.Int("SummerGrowNum1" + GameApp.AccountSystem.mAccountId);
                }
                if (table.Contains("SummerGrowNum10" + GameApp.AccountSystem.mAccountId)) // 成长名人堂10
                {
                    SummerGrowNum10 = table.Int("SummerGrowNum10" + GameApp.AccountSystem.mAccountId);
                }
                if (table.Contains("SummerHeroNum1" + GameApp.AccountSystem.mAccountId)) // 怪物名人堂1
                {
                    SummerHeroNum1 = table.Int("SummerHeroNum1" + GameApp.AccountSystem.mAccountId);
                }
                if (table.Contains("SummerHeroNum10" + GameApp.AccountSystem.mAccountId)) // 怪物名人堂10
                {
                    SummerHeroNum10 = table.Int("SummerHeroNum10" + GameApp.AccountSystem.mAccountId);
                }
            }
        }
    }
    //保存次数限制文件
    public void SaveLoadTimeLimitFile()
    {
        Debug.Log(CommonSettings.ServerType);
        // Only two cases write the file: the first listed channel type always, and the second only
        // when GameApp.msLanguage is Chinese. In every other case the method returns without
        // saving.
        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China || (CommonSettings.ServerType == EChannelType.IOS_Tencent && GameApp.msLanguage == LanguageType.Chinese))
        {
            // A fresh table replaces the whole file, so keys saved for a previous account are
            // dropped and only the current account's marker and counters remain.
            XTable table = new XTable();
            table["ResetTimeString"] = Instance.ResetTimeString;
            // The loader only checks that this marker key exists; the stored value is not
            // compared.
            table["AccountId" + GameApp.AccountSystem.mAccountId] = GameApp.AccountSystem.mAccountId.ToString();
            table["SummerGrowNum1" + GameApp.AccountSystem.mAccountId] = SummerGrowNum1; // 成长名人堂1
            table["SummerGrowNum10" + GameApp.AccountSystem.mAccountId] = SummerGrowNum10; // 成长名人堂10
            table["SummerHeroNum1" + GameApp.AccountSystem.mAccountId] = SummerHeroNum1; // 怪物名人堂1
            table["SummerHeroNum10" + GameApp.AccountSystem.mAccountId] = SummerHeroNum10; // 怪物名人堂10
            XFile.CreatePersisitentFile(mFullTimesLimit, XDataExchange.Lua.GetString(table));
        }
    }
    /// <summary>
    /// 加载保存文件
    /// </summary>
    public void LoadFile()
    {
        // The main file is loaded first because it sets Version, which the check below compares
        // with the running client version.
        LoadSaveFile();

        LoadMail();

        // When the stored version differs from CommonSettings.ClientVer, as after a client update,
        // cached mails and mail logs are discarded and the emptied mail file is saved. If the main
        // file had no version, LoadSaveFile already set Version to ClientVer, so this branch is
        // skipped.
        if (!Version.Equals(CommonSettings.ClientVer))
        {
            // Updated only in memory here; SavedFile always writes ClientVer rather than this
            // field.
            Version = CommonSettings.ClientVer;

            Mails = string.Empty;

            MailLogs = string.Empty;

            SaveMail();
        }
    }

    /// <summary>
    /// 读取本地保存文件
    /// </summary>
    public XTable LoadSaveFile()
    {
        string fileText = XFile.LoadPersisitentFile(mFullFileName);

        XTable table = XDataExchange.Lua.GetTable(fileText);
        // Each key is optional. An absent key leaves the field at its current value: the
        // initializer on first load, or whatever an earlier load or assignment put there.
        if (table != null)
        {
            if (table.Contains("PalaceLevel"))                   // 宫殿等级
            {
                PalaceLevel = table.Int("PalaceLevel");
            }

            if (table.Contains("PlayerLevel"))             // 等级
            {
                PlayerLevel = table.Int("PlayerLevel");
            }

            if (table.Contains("BuildNews"))           // 新建筑判定
            {
                BuildNews = table.String("BuildNews");
            }

            if (table.Contains("LNG"))                     // 普通点击抽卡次数
            {
                LNG = table.Int("LNG");
            }

            if (table.Contains("NG"))    //付费点击抽卡次数
            {
                NG = table.Int("NG");
            }

            if (table.Contains("NeverRate")) //永不提示好评
            {
                NeverRate = table.Int("NeverRate");
            }

            if (table.Contains("MagicRoomClick"))          // 点击魔法屋
            {
                MagicRoomClick = table.Int("MagicRoomClick");
            }

            if (table.Contains("GuidePve"))                // 引导关卡号
            {
                GuidePve = table.Int("GuidePve");
            }

            if (table.Contains("LaboratoryClick"))         // 点击实验室
            {
                LaboratoryClick = table.Int("LaboratoryClick");
            }

            if (table.Contains("SetFlag"))                 // 设置盾
            {
                SetFlag = table.Int("SetFlag");
            }

            if (table.Contains("Flag"))                    // 其他
            {
                Flag = table.Int("Flag");
            }

            if (table.Contains("ShieldCD"))                // 盾
            {
                ShieldCD = table.String("ShieldCD");
            }

            if (table.Contains("EveryDayCallBack"))        // 回调
            {
                EveryDayCallBack = table.String("EveryDayCallBack");
            }
            if (table.Contains("Birthday"))    //生日
            {
                Birthday = table.String("Birthday");
            }
            if (table.Contains("UpgradeBuilding"))    //升级魔法馆
            {
                UpgradeBuilding = table.String("UpgradeBuilding");
            }
            if (table.Contains("IsPopFirstPay"))           // 是否弹出首消提示
            {
                IsPopFirstPay = table.Int("IsPopFirstPay");
            }

            if (table.Contains("IsOpenPush"))              // 是否打开推送
            {
                IsOpenPush = table.Int("IsOpenPush");
            }

            if (table.Contains("IsNativeReplayEnable"))    // 是否开启夜间回放
            {
                IsNativeReplayEnable = table.Int("IsNativeReplayEnable");
            }

            if (table.Contains("IsStartBattleEffect"))     // 是否开启战斗开头动效
            {
                IsStartBattleEffect = table.Int("IsStartBattleEffect");
            }

            if (table.Contains("FriendsSend"))                 // 赠送好友次数
            {
                FriendsSend = table.String("FriendsSend");
            }

            if (table.Contains("DailyQuest"))                  // 每日任务
            {
                DailyQuest = table.String("DailyQuest");
            }

            if (table.Contains("DailyQuestDate"))                  // 每日任务
            {
                DailyQuestDate = table.Int("DailyQuestDate");
            }

            if (table.Contains("EvolutionHero"))           // 进化小红点
            {
                EvolutionHero = table.String("EvolutionHero");
            }

            if (table.Contains("TrainingMonster"))         // 培养小红点
            {
                TrainingMonster = table.String("TrainingMonster");
            }
            if (table.Contains("IP"))
            {
                IP = table.String("IP");
            }

            if (table.Contains("FBID"))
            {
                FBID = table.String("FBID");
            }

            if (table.Contains("NoticeDay"))               // 公告最后查看时间
            {
                NoticeDay = table.Int("NoticeDay");
            }

            if (table.Contains("LastReceiveTime"))         // 最后一次领取离线奖励时间
            {
                LastReceiveTime = table.Int("LastReceiveTime");
            }

            if (table.Contains("IsBinded"))                // 是否已绑定FB
            {
                IsBinded = table.Int("IsBinded");
            }

            if (table.Contains("IsAgreeTerms"))            // 是否已同意FB
            {
                IsAgreeTerms = table.Int("IsAgreeTerms");
            }

            if (table.Contains("TipsRename"))              // 系统升级公告改名提示
            {
                TipsRename = table.Int("TipsRename");
            }

            // A missing version key counts as the current client version, so LoadFile will not
            // wipe mail for a file that never stored one.
            if (table.Contains("Version"))                 // 客户端版本
            {
                Version = table.String("Version");
            }
            else
            {
                Version = CommonSettings.ClientVer;
            }

            if (table.Contains("ActivityAutomaticTime"))   // 自动活动时间
            {
                ActivityAutomaticTime = table.String("ActivityAutomaticTime");
            }

            if (table.Contains("SamHeroMonsters"))         // 相同怪物选珠
            {
                SamHeroMonsters = table.String("SamHeroMonsters");
            }
            if (table.Contains("PlatformLoginChannel"))
            {
                PlatformLoginChannel = table.Int("PlatformLoginChannel");
            }
            if (table.Contains("LoginCountryCode"))
            {
                LoginCountryCode = table.Int("LoginCountryCode");
            }
            if (table.Contains("OpenID"))
            {
                OpenID = table.String("OpenID");
            }

            if (table.Contains("MonsterTechTip"))          // 怪物科技消除红点
            {
                MonsterTechTip = table.String("MonsterTechTip");
            }

            if (table.Contains("BuildingTechTip"))          // 建筑科技消除红点
            {
                BuildingTechTip = table.String("BuildingTechTip");
            }

            if (table.Contains("AccountType"))             //是否为账号系统的小号-1为不存在，0为存在
            {
                AccountType = table.Int("AccountType");
            }

            if (table.Contains("LoginFB"))
            {
                LoginFB = table.Int("LoginFB");
            }

            if (table.Contains("LoginGC"))
            {
                LoginGC = table.Int("LoginGC");
            }

            if (table.Contains("LoginGP"))
            {
                LoginGP = table.Int("LoginGP");
            }

            if (table.Contains("LoginST"))
            {
                LoginST = table.Int("LoginST");
            }

            if (table.Contains("STPayId"))
            {
                STPayId = table.Int("STPayId");
            }

            if (table.Contains("FBToken"))                   // facebook token
            {
                FBToken = table.String("FBToken");
            }
        }
        else
        {
            // When no table could be built from the file, the version is also taken as current,
            // which again keeps LoadFile from clearing mail.
            Version = CommonSettings.ClientVer;
        }

        // The parsed table, or null, is returned so callers can read keys that are not mapped to
        // fields here.
        return table;
    }

    /// <summary>
    /// 本地保存数据
    /// </summary>
    public void SavedFile()
    {
        // Builds a new table from the main-file fields and replaces the whole file, so a key left
        // out here disappears on the next save.
        XTable table = new XTable();

        table["PalaceLevel"] = PalaceLevel;                     // 宫殿等级

        table["PlayerLevel"] = PlayerLevel;                     // 玩家等级

        table["BuildNews"] = BuildNews;                   // 建筑新状态

        table["LNG"] = LNG;                             // 普通点击抽卡次数

        table["NG"] = NG;                               // 付费点击抽卡次数

        table["MagicRoomClick"] = MagicRoomClick;                         // 点击魔法屋

        table["GuidePve"] = GuidePve;                      // 引导关卡号

        table["LaboratoryClick"] = LaboratoryClick;             // 点击实验室

        table["SetFlag"] = SetFlag;                             // 设置盾

        table["Flag"] = Flag;

        table["NeverRate"] = NeverRate;

        table["ShieldCD"] = ShieldCD;                    // 盾

        table["EveryDayCallBack"] = EveryDayCallBack;           // 回调

        table["Birthday"] = Birthday; //生日

        table["UpgradeBuilding"] = UpgradeBuilding; //升级魔法馆

        table["IsPopFirstPay"] = IsPopFirstPay;                 // 是否弹出首消提示

        table["IsOpenPush"] = IsOpenPush;                       // 是否关闭推送

        table["IsNativeReplayEnable"] = IsNativeReplayEnable;   // 是否开启夜间回放

        table["IsStartBattleEffect"] = IsStartBattleEffect;     // 是否开启战斗开头动效

        table["FriendsSend"] = FriendsSend;                    // 好友赠送次数

        table["DailyQuest"] = DailyQuest;                  // 每日任务

        table["DailyQuestDate"] = DailyQuestDate;           // 每日任务刷新日期

        table["EvolutionHero"] = EvolutionHero;                // 进化界面

        table["TrainingMonster"] = TrainingMonster;            // 培养界面

        table["IP"] = IP;

        table["FBID"] = FBID;

        table["NoticeDay"] = NoticeDay;                  // 公告最后查看时间

        table["LastReceiveTime"] = LastReceiveTime;            // 最后一次领取时间

        table["IsBinded"] = IsBinded;                   // 是否绑定FB

        table["IsAgreeTerms"] = IsAgreeTerms;                   // 是否同意FB

        table["TipsRename"] = TipsRename;                       // 系统升级公告改名提示

        // The running client version is written, not the Version field, so after any save the next
        // LoadFile finds a matching version.
        table["Version"] = CommonSettings.ClientVer;                               // 客户端版本

        table["ActivityAutomaticTime"] = ActivityAutomaticTime;       // 自动活动时间

        table["SamHeroMonsters"] = SamHeroMonsters;                   // 相同怪物选珠

        table["PlatformLoginChannel"] = PlatformLoginChannel;

        table["LoginCountryCode"] = LoginCountryCode;

        table["OpenID"] = OpenID;

        table["MonsterTechTip"] = MonsterTechTip;            // 怪物科技消除红点

        table["BuildingTechTip"] = BuildingTechTip;            // 建筑科技消除红点

        table["AccountType"] = AccountType;                    // 账号类型

        table["LoginFB"] = LoginFB;

        table["LoginGC"] = LoginGC;

        table["LoginGP"] = LoginGP;

        table["LoginST"] = LoginST;

        table["STPayId"] = STPayId;

        table["FBToken"] = FBToken;

        // Converted to text with the same XDataExchange.Lua converter that LoadSaveFile parses
        // with.
        XFile.CreatePersisitentFile(mFullFileName, XDataExchange.Lua.GetString(table));
        // Once the main file is written, GAController's SaveFile is called, so each main-file save
        // also triggers that save.
        GAController.Instance.SaveFile();
    }

    /// <summary>
    /// 读取本地邮件数据
    /// </summary>
    public XTable LoadMail()
    {
        // Same pattern as LoadSaveFile for the per-server mail file. Without a table, both mail
        // strings stay unchanged and null is returned.
        string fileText = XFile.LoadPersisitentFile(mFullMailName);

        XTable table = XDataExchange.Lua.GetTable(fileText);
        if (table != null)
        {
            if (table.Contains("Mails"))              // 邮件
            {
                Mails = table.String("Mails");
            }

            if (table.Contains("MailLogs"))                  // 邮件日志
            {
                MailLogs = table.String("MailLogs");
            }
        }

        return table;
    }

    /// <summary>
    /// 保存邮件
    /// </summary>
    public void SaveMail()
    {
        // Mails and MailLogs are always written together, overwriting the previous mail file.
        XTable table = new XTable();

        table["Mails"] = Mails;

        table["MailLogs"] = MailLogs;

        XFile.CreatePersisitentFile(mFullMailName, XDataExchange.Lua.GetString(table));
    }

    /// <summary>
    /// Returns one "o" per server number: ServerId 3 gives "ooo", and a ServerId of 0 or less gives
    /// an empty string.
    /// </summary>
    public string ServerIdString
    {
        get
        {
            string ret = string.Empty;

            for (int i = 0; i < ServerId; ++i)
            {
                ret += "o";
            }

            return ret;
        }
    }

    /// <summary>
    /// 保存公共的全局信息
    /// </summary>
    public void SaveServerList()
    {
        // Writes the global file at the fixed path "Server/List.data". That path does not depend
        // on ServerId, so the file can be read before a server is known.
        XTable table = new XTable();

        // Storing ServerId here lets LoadServerList restore the server choice, which in turn picks
        // the folder for the per-server files.
        table["ServerId"] = ServerId;

        table["Language"] = Language;

        table["MusicVolume"] = MusicVolume;

        table["SoundVolume"] = SoundVolume;

        table["SetDefault_1"] = SetDefault_1;

        table["BangScreen"] = BangScreen;

        table["FullScreen"] = FullScreen;

        table["ScreenWidth"] = ScreenWidth;

        table["ScreenHeight"] = ScreenHeight;

        XFile.CreatePersisitentFile(mFullServerName, XDataExchange.Lua.GetString(table));
    }

    /// <summary>
    /// 读取本地保存文件
    /// </summary>
    public XTable LoadServerList()
    {
        // Reads the global file. Without a table none of the fields change, and the notch check
        // below is skipped.
        string fileText = XFile.LoadPersisitentFile(mFullServerName);
        XTable table = XDataExchange.Lua.GetTable(fileText);
        if (table != null)
        {
            if (table.Contains("ServerId"))
            {
                ServerId = table.Int("ServerId");
            }

            if (table.Contains("Language"))
            {
                Language = table.Int("Language");
            }

            if (table.Contains("MusicVolume"))
            {
                // Checked as a float first: any stored value below 1, including fractions such as
                // 0.5 or negatives, becomes 0; otherwise the value is read with Int.
                if (table.Float("MusicVolume") < 1)
                    MusicVolume = 0;
                else
                    MusicVolume = table.Int("MusicVolume");
            }

            if (table.Contains("SoundVolume"))
            {
                if (table.Float("SoundVolume") < 1)
                    SoundVolume = 0;
                else
                    SoundVolume = table.Int("SoundVolume");
            }

            if (table.Contains("SetDefault_1"))
            {
                SetDefault_1 = table.Int("SetDefault_1");
            }

            if (table.Contains("BangScreen"))
            {
                BangScreen = table.Int("BangScreen");
            }

            if (table.Contains("FullScreen"))
            {
                FullScreen = table.Int("FullScreen");
            }

            if (table.Contains("ScreenWidth"))
            {
                ScreenWidth = table.Int("ScreenWidth");
            }

            if (table.Contains("ScreenHeight"))
            {
                ScreenHeight = table.Int("ScreenHeight");
            }
            // BangScreen is forced to 1 whatever the file stored when
            // DeviceManager.isIosNotchScreen reports a notched screen. This runs only when the
            // file produced a table, and the forced value is persisted only by a later
            // SaveServerList.
            if (DeviceManager.isIosNotchScreen())  // 刘海屏
            {
                BangScreen = 1;
            }
        }

        // Returned like the other loaders so callers can inspect keys themselves; it is null when
        // the file produced no table.
        return table;
    }
}
