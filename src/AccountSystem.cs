/*
 * Holds the player's account id and token, keeps them in step with the account file, and drives
 * each login path: guest create-then-login, logins through FBController and ThridManager, the
 * YiJieController login, and the device-bind and IMC replies. Every login sender sets
 * mIsStartLinsenlogin just before its request goes out. The matching reply handler (OnSC_Login,
 * OnLoginedSelf or OnIMC_Login) acts only while that flag is set and clears it. On success it
 * records server time and account id, starts mail and calls SendLoadTown. LoginAccountSelf stores
 * the callback that the self-login paths report 0 or 1 to, and each Bind method stores the
 * callback that OnBind reports to. Renaming, deactivation, welfare replies and a periodic delay
 * report are handled here as well.
 */
using System;
using System.Collections.Generic;
using Casual.RedDot;
using DataConfig;
using Google.Protobuf.WellKnownTypes;
using UnityEngine;

/// <summary>
/// Server replies come in through the public OnSC_ and On handlers. Each takes a Sproto message and
/// casts it to the response type it expects. Most of them return early on a null message.
/// </summary>
public class AccountSystem : KernelSystem
{
    //账户信息
    public int mAccountId;
    string mOpenId = string.Empty;
    /// <summary>
    /// Check string paired with mAccountId. IsRegistered treats any non-empty value as an existing
    /// guest account, so emptying it sends LoginAccountSelf down the create path.
    /// </summary>
    public string mToken;

    /// <summary>
    /// Static copy of the account id, shared by all instances. It is -1 after construction or
    /// Clear, while mAccountId is 0 at those times.
    /// </summary>
    public static int sAccountId = -1;

    // 5秒一次
    float mCurrentFrame = 0.0f;
    /// <summary>
    /// Set to -1 when a rename reply fails or guest creation returns -1. Nothing in this class sets
    /// it back.
    /// </summary>
    public int mNameUsedTips = 0;

    /// <summary>
    /// Raised by the 5-second check in Update and lowered in the same method once there is no stage
    /// and the client is connected.
    /// </summary>
    bool mIsHasBattleSave;

    float mLinsenLoginTimeLeft;
    int mLinsenReLoginCount;
    /// <summary>
    /// Name handed to SendChangeName. It is kept so that OnSC_CHANGENAME can apply it to the town
    /// only after the server accepts it.
    /// </summary>
    string mNewName;
    /// <summary>
    /// True when the last successful platform login reply had first_login equal to 1.
    /// </summary>
    public bool IsNewUser;

    /// <summary>
    /// Seconds between SaveGA calls, counted upward in mGATimeLeft.
    /// </summary>
    const float GA_INTERVAL = 300f;
    /// <summary>
    /// Seconds between DelayReport sends. mStayOnlineTime starts at this value, so the first report
    /// goes out after about 300 seconds online.
    /// </summary>
    const float STAY_ONLINE_TIME = 300f;
    float mGATimeLeft;
    float mStayOnlineTime = STAY_ONLINE_TIME;

    public OnPayed OnPayed;

    /// <summary>
    /// Starts with no account: id 0, static id -1 and an empty token. IsRegistered therefore stays
    /// false until LoadLocalAccountInfo or a server reply fills these values.
    /// </summary>
    public AccountSystem()
    {
        mAccountId = 0;
        sAccountId = -1;
        mToken = string.Empty;
    }

    /// <summary>
    /// Setting the open id writes it through to LocalSaved and saves that file at once, so every
    /// assignment triggers a save. SendMsdkFriendBind reads it back.
    /// </summary>
    public string OpenId
    {
        get { return mOpenId; }
        set
        {
            mOpenId = value;
            LocalSaved.Instance.OpenID = mOpenId;
            LocalSaved.Instance.SavedFile();
        }
    }

    public bool Init()
    {
        return true;
    }

    //是否开始监听登录返回
    public bool mIsStartLinsenlogin = false;

    /// <summary>
    /// Expects the frame's elapsed seconds and runs three independent timers: a 5-second
    /// battle/connection check, a 300-second SaveGA tick and a 300-second delay report.
    /// </summary>
    public void Update(float elapsed)
    {
        mCurrentFrame += elapsed;
        // Resetting to 0 instead of subtracting 5 drops the overshoot. For example, with
        // 0.016-second frames the check fires on the frame where the total first reaches 5.0, and
        // any excess is lost.
        if (mCurrentFrame >= 5.0f)
        {
            mCurrentFrame = 0.0f;
            //检查是战斗否异常 没在战斗 是否用连接 弹出返回游戏按钮失效
            if (GameApp.BattleSystem.CurrentStage == null ||
                GameApp.BattleSystem.CurrentStage.Context.Settlement.BattleType == EBattleType.NpcDefense)
            {
                // With no stage, or with an NpcDefense stage, the flag is raised only when the
                // client is missing or disconnected. Any other running stage raises it
                // unconditionally.
                if (GameApp.Client == null || !GameApp.Client.IsConnected())
                {
                    mIsHasBattleSave = true;
                }
            }
            else
            {
                mIsHasBattleSave = true;
            }
        }

        //游戏结束 弹出按钮存在 则隐藏返回游戏
        if (mIsHasBattleSave && GameApp.BattleSystem.CurrentStage == null && GameApp.Client != null &&
            GameApp.Client.IsConnected())
        {
            // This runs every frame, not on the 5-second tick, so the flag drops on the first
            // frame with no stage and a connected client.
            mIsHasBattleSave = false;
        }

        // Counts upward by the elapsed argument. When it reaches GA_INTERVAL (300) it resets to 0
        // and calls SaveGA once.
        mGATimeLeft += elapsed;
        if (mGATimeLeft >= GA_INTERVAL)
        {
            mGATimeLeft = 0;
            SaveGA();
        }

        // This countdown subtracts Unity's Time.deltaTime rather than the elapsed argument. When
        // it drops below zero it refills to 300 and sends a single DelayReport carrying
        // NetConnection.ReconnectTotal.
        mStayOnlineTime -= UnityEngine.Time.deltaTime;
        if (mStayOnlineTime < 0)
        {
            mStayOnlineTime = STAY_ONLINE_TIME;
            var req = new SprotoType.DelayReport.request();
            var delays = new List<SprotoType.debug.DelayInfo>();
            var delayInfo = new SprotoType.debug.DelayInfo();
            delayInfo.dtype = 3; // 3:TCP reconnect total
            delayInfo.dvalue = NetConnection.ReconnectTotal;
            delays.Add(delayInfo);
            req.delays = delays;
            GameApp.SendToServer(req, 1011);
        }
    }

    public void Quit()
    {
    }

    /// <summary>
    /// A registered guest here means only that a token is held. The token is not checked against
    /// the server.
    /// </summary>
    public bool IsRegistered()
    {
        return !string.IsNullOrEmpty(mToken);
    }

    /// <summary>
    /// Sends the given name as Identifer, along with the saved language, through the XTable
    /// channel.
    /// </summary>
    public void RegistAccount(string name)
    {
        GameApp.SendServerXtable(new CS_NewAccount()
        {
            Identifer = name,
            LanguageType = LocalSaved.Instance.Language
        }, ECaslteProtoID.PT_CS_NEWACCOUNT);
    }

    /// <summary>
    /// Clears the in-memory account and also overwrites the account file with AccountId 0 and an
    /// empty CheckString. A later LoadLocalAccountInfo therefore reads back the cleared state, not
    /// the old account.
    /// </summary>
    public void Clear()
    {
        mAccountId = 0;
        sAccountId = -1;
        mToken = string.Empty;

        XTable table = new XTable();
        table["AccountId"] = mAccountId;
        table["CheckString"] = mToken;

        XFile.CreatePersisitentFile(CommonSettings.AccountFile, XDataExchange.Lua.GetString(table));
    }

    /// <summary>
    /// Number of accepted renames. It is passed to the ChangeNameCosts config function to price the
    /// next rename and is incremented only in OnSC_CHANGENAME after the server reports OK.
    /// </summary>
    public int ChangeNameNum;

    /// <summary>
    /// Prices the rename for the current ChangeNameNum. A zero cost sends immediately. Otherwise it
    /// checks the town's currency and either shows a shortfall prompt and stops, or opens
    /// WindowUseResources with a confirm callback that sends the rename. No currency is taken here;
    /// OnSC_CHANGENAME deducts it after the server accepts.
    /// </summary>
    public void ChangeName(string newName)
    {
        var renameCost = GetChangeNameCost();
        if (renameCost.Cost == 0)
        {
            SendChangeName(newName);
            return;
        }

        // 改名是否需要消费
        var costType = (ECurrencyType) renameCost.CostType;
        // Only Crystal, Blood1 and HeroPiece have a shortfall prompt. A shortfall in any other
        // currency type returns without showing anything.
        var isEnoughStone = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(costType, renameCost.Cost);
        if (!isEnoughStone)
        {
            if (costType == ECurrencyType.Crystal)
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
            else if (costType == ECurrencyType.Blood1)
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
            }

            if (costType == ECurrencyType.HeroPiece)
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreHeroPiece);
            }

            return;
        }

        // Arguments for the confirm window: a text key, the currency type as an int and the amount
        // to spend.
        XTable useResourcesArgs = new XTable();
        useResourcesArgs["Keys"] = "DragonUI_Rename_UseCrystal";
        useResourcesArgs["Type"] = (int) costType;
        useResourcesArgs["Number"] = renameCost.Cost;
        GameApp.GameGui.OpenUI(EUiPanel.WindowUseResources, useResourcesArgs, () => { SendChangeName(newName); });
    }

    /// <summary>
    /// Calls the config function named by EClientConfig_FuncName.ChangeNameCosts with the rename
    /// count, casts the result to XTable and maps it onto RenameCost.
    /// </summary>
    public RenameCost GetChangeNameCost()
    {
        var dataResult =
            (XTable) GameApp.InvokeFunction(EClientConfig_FuncName.ChangeNameCosts.ToString(), ChangeNameNum);
        return dataResult.ToObject<RenameCost>();
    }

    /// <summary>
    /// CostType holds an ECurrencyType value as an int. Cost is the amount, and 0 means the rename
    /// is free.
    /// </summary>
    public class RenameCost
    {
        public int CostType;
        public int Cost;
    }

    //提交修改名字的数据
    void SendChangeName(string newName)
    {
        // Sends the rename twice: as a CS_ChangeName XTable message and as a SetTownName request.
        // OnSC_CHANGENAME reads its reply as a SetTownName response.
        GameApp.SendServerXtable(new CS_ChangeName()
        {
            Name = newName
        }, ECaslteProtoID.PT_CS_CHANGENAME);


        // The waiting panel opened here stays open until OnSC_CHANGENAME closes it, on success or
        // on failure.
        mNewName = newName;
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);

        GameApp.SendToServer(new SprotoType.SetTownName.request()
        {
            name = mNewName
        }, 102);
    }

    /// <summary>
    /// On OK it applies mNewName to the town, closes the name and settings panels, adds one Rename
    /// task point and deducts the cost. Any other code only sets mNameUsedTips to -1.
    /// </summary>
    public void OnSC_CHANGENAME(Sproto.SprotoTypeBase msg)
    {
        if (msg == null)
        {
            return;
        }

        SprotoType.SetTownName.response data = (SprotoType.SetTownName.response) msg;
        var result = (int) data.code;
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        if (result == (int) EStatusCode.OK)
        {
            GameApp.GameWorld.PlayerTown.NickName = mNewName;
            GameApp.GameGui.CloseUI(EUiPanel.InputUserName);
            GameApp.GameGui.CloseUI(EUiPanel.Setting);
            GameApp.TaskSystem.AddPoint(ETaskType.Rename, 1);

            // The price is looked up again before ChangeNameNum is incremented, so it uses the
            // same rename count that ChangeName priced with. For a free rename the deduction is
            // ReductResources with 0.
            var renameCost = GetChangeNameCost();
            GameApp.GameWorld.PlayerTown.ReductResources((ECurrencyType) renameCost.CostType, renameCost.Cost,
                "changeName");
            ChangeNameNum++;
        }
        else
        {
            mNameUsedTips = -1;
        }
    }

    /// <summary>
    /// Parses the account file as a Lua table and copies AccountId and CheckString into memory when
    /// they are present. Missing keys leave the current values unchanged. If parsing yields null,
    /// nothing changes and null is returned. The -8 branch of OnLoginedSelf writes the returned
    /// table back to the file.
    /// </summary>
    public XTable LoadLocalAccountInfo()
    {
        // 读取账户
        string content = XFile.LoadPersisitentFile(CommonSettings.AccountFile);
        XTable xtable = XDataExchange.Lua.GetTable(content);
        if (xtable != null)
        {
            if (xtable.Contains("AccountId"))
            {
                mAccountId = xtable.Int("AccountId");
                sAccountId = mAccountId;
            }

            if (xtable.Contains("CheckString"))
            {
                mToken = xtable.String("CheckString");
            }
        }

        return xtable;
    }

    //统计玩家信息
    public void StatPlayerInfo()
    {
        // Works only when a town exists and GameWorld.EveryDayCallBack returns true. The values it
        // gathers are built in memory only.
        if (GameApp.GameWorld.PlayerTown != null && GameWorld.EveryDayCallBack())
        {
            var town = GameApp.GameWorld.PlayerTown;
            var heroNumberSplit = new Dictionary<string, string>();
            heroNumberSplit.Add("PalaceLevel", town.PalaceLevel.ToString("00"));
            heroNumberSplit.Add("PlayerLevel", town.PlayerLevel.ToString("00"));
            heroNumberSplit.Add("Medal", town.Medal.ToString());
            heroNumberSplit.Add("Crystals", town.CrystalNumber.ToString());
            heroNumberSplit.Add("Bloodstones", town.Blood1.ToString());

            //计算勋章区间
            int mainBegin;
            int mainEnd;
            // Medals 0–49 and 50–99 each form their own bracket. Above that, brackets are 100 wide
            // by integer division: for example, 347 / 100 * 100 = 300, which gives the bracket
            // 300–399.
            if (town.Medal <= 49)
            {
                mainBegin = 0;
                mainEnd = 49;
            }
            else if (town.Medal <= 99)
            {
                mainBegin = 50;
                mainEnd = 99;
            }
            else
            {
                mainBegin = town.Medal / 100 * 100;
                mainEnd = mainBegin + 99;
            }

            // A missing or unparsable Birthday is replaced with the current date and stored as a
            // short date string, so on that run ts comes out as almost zero.
            bool hasBirthday = DateTime.TryParse(LocalSaved.Instance.Birthday, out var date);
            if (!hasBirthday)
            {
                date = DateTime.Now;
                LocalSaved.Instance.Birthday = date.ToShortDateString();
            }

            TimeSpan ts = DateTime.Now.Subtract(date);
            foreach (var facilityItem in GameApp.GameWorld.PlayerTown.Facilities.Values)
            {
                if (facilityItem.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                    facilityItem.FacilityTemplate.BuildType != EBuildingType.Palace)
                {
                }
            }
        }
    }

    public void OnSC_TownSave(MSerialize body)
    {
    }


    void SaveGA()
    {
    }

    //发送创建帐号的请求
    public void CreateAccount()
    {
        // Sends message 1 with no body, the same call CreateGuestSelf makes. OnSC_CreateAccount
        // reads the reply as a Create response.
        GameApp.SendToServer(null, 1);
    }

    //发送登陆帐号的请求
    public void LoginAccount()
    {
        // Sends only when GameApp.mIsNewVersion is true; otherwise it does nothing, including
        // leaving the pending flag alone. OnSC_Login reads the reply as a Login response.
        if (GameApp.mIsNewVersion)
        {
            mIsStartLinsenlogin = true;

            SprotoType.Login.request req = new SprotoType.Login.request();
            req.uid = mAccountId;
            req.token = mToken;
            req.lang = LocalSaved.Instance.Language;
            GameApp.SendToServer(req, 2);
        }
    }

    public void DeviceLogin()
    {
    }

    public void SendMsdkFriendBind()
    {
        // Uses the OpenId property, so this depends on the open id having been set first.
        SprotoType.FriendBind.request req = new SprotoType.FriendBind.request();
        req.id = OpenId;
        req.frd_type = 1;
        GameApp.SendToServer(req, 11);
    }

    //创建帐号回包
    public void OnSC_CreateAccount(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }

        // Validation and saving happen in OnCreateGuestSelf, so both create paths share one reply
        // handler.
        OnCreateGuestSelf(body);
    }

    //登陆帐号回包
    public void OnSC_Login(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            Debug.Log("body0 is null ");
            return;
        }

        SprotoType.Login.response data = (SprotoType.Login.response) body;

        // A reply that arrives while no login is pending is dropped. A pending one ends the
        // loading state whatever errcode it carries.
        if (mIsStartLinsenlogin)
        {
            mIsStartLinsenlogin = false;

            //开始进入游戏
            GameApp.GameWorld.mLoadingState = ELodingState.Finished;

            if (data.errcode == 0)
            {
                GameApp.GameSystemTime = (int) data.timestamp;
                mWarTime = (int) data.war_time;

                GameApp.MailSystem.InitMail();

                //存盘
                XTable table = new XTable();
                // The id and token saved here are the in-memory values the request was sent with,
                // so a successful login leaves the file matching memory.
                table["AccountId"] = mAccountId;
                table["CheckString"] = mToken;

                XFile.CreatePersisitentFile(CommonSettings.AccountFile, XDataExchange.Lua.GetString(table));

                //请求拉去剩余玩家数据 进入游戏
                GameApp.GameWorld.SendLoadTown();

                // on_login_finish is private and assigned only in LoginAccountSelf, so it can
                // still be null here when that method never ran.
                on_login_finish?.Invoke(0);
            }
            else
            {
                XTable tableTrigger = new XTable();
                tableTrigger["Type"] = data.errcode;
                tableTrigger["OopsCode"] = 1004;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableTrigger);
                on_login_finish?.Invoke(1);
            }
        }
    }

    /// <summary>
    /// 设备绑定登陆回包
    /// </summary>
    /// <param name="obj"></param>
    public void OnSC_BindLogin(Sproto.SprotoTypeBase obj)
    {
        if (obj == null)
        {
            return;
        }

        // Only a reply with OK, a non-zero uid and a non-empty token is taken as the account. It
        // is saved to file and memory and then logged in through LoginAccount. Every other outcome
        // falls back to CreateAccount.
        SprotoType.DeviceLogin.response data = (SprotoType.DeviceLogin.response) obj;
        var result = (int) data.code;

        if (result == (int) EStatusCode.OK)
        {
            // 获取到登陆信息了
            if (data.uid != 0 && data.token.Length > 0)
            {
                //存盘
                XTable table = new XTable();
                table["AccountId"] = data.uid;
                table["CheckString"] = data.token;
                mAccountId = (int) data.uid;
                sAccountId = mAccountId;
                mToken = data.token;

                XFile.CreatePersisitentFile(CommonSettings.AccountFile, XDataExchange.Lua.GetString(table));

                LoginAccount();
            }
            else
            {
                // 本地还没有账号
                CreateAccount();
            }
        }
        else
        {
            CreateAccount();
        }
    }

    //帐号被封冻回包
    public void OnSC_AccountLock(Sproto.SprotoTypeBase body)
    {
        // Clearing the flag makes any later login reply be ignored. The AccountLock panel is
        // opened only when it is not already open.
        mIsStartLinsenlogin = false;
        if (!GameApp.GameGui.IsOpenUi(EUiPanel.AccountLock))
        {
            GameApp.GameGui.OpenUI(EUiPanel.AccountLock);
        }
    }

    public void OnSC_PlatformLogin(Sproto.SprotoTypeBase body)
    {
        // Self_Android, Self_Ios and PC builds go to OnLoginedSelf; every other channel goes to
        // OnIMC_Login. Both read a PlatformLogin response.
        if (CommonSettings.ServerType == EChannelType.Self_Android ||
            CommonSettings.ServerType == EChannelType.Self_Ios ||
            CommonSettings.ServerType == EChannelType.PC)
        {
            OnLoginedSelf(body);
        }
        else
        {
            OnIMC_Login(body);
        }
    }

    int mReLoginCount;

    public void LoginAccountIMC()
    {
        MCLog.ReportLoginBegin(EReportLogin.GetImsdkLogin);
        // Resets the relogin counter at the start of each IMC login attempt.
        mReLoginCount = 0;
        Debug.Log("LoginAccountIMC");
        GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_autoLogin, "start");
        AutoLogin();
    }

    bool IsBinded()
    {
        // The bind state is kept in LocalSaved as an int, where 1 means bound.
        return LocalSaved.Instance.IsBinded == 1;
    }

    public void SaveBinded(bool isBinded = true)
    {
        Debug.Log("SaveBinded: " + isBinded);
        // Stores the bool as 1 or 0 and saves the file immediately.
        LocalSaved.Instance.IsBinded = isBinded ? 1 : 0;
        LocalSaved.Instance.SavedFile();
    }

    #region QuickLogin channelLogin = oldGuestLogin; ChannelLogin newGuestLogin;

    private void AutoLogin()
    {
        Debug.Log("AutoLogin");
        // Acts only when strict login is requested and the saved bind flag is set. It then just
        // logs and clears isStrictLogin, so it fires once per request.
        if (GameApp.isStrictLogin && IsBinded())
        {
            Debug.Log("已经绑定，StrictLogin登陆");
            GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_quickLogin_bind, "IsBinded:true");
            GameApp.isStrictLogin = false;
        }
    }

    void OnQuickLogin()
    {
    }

    void OnChannelLogin()
    {
    }

    void OnStrictLogin()
    {
    }

    void OnGuestLogin()
    {
    }

    void OnLoginSuccess()
    {
    }

    void OnLateQuickLogin()
    {
    }

    #endregion QuickLogin channelLogin = oldGuestLogin; ChannelLogin newGuestLogin;

    public void OnIMC_Login(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }

        GameApp.PrintTime("结束协议平台登陆");
        SprotoType.PlatformLogin.response data = (SprotoType.PlatformLogin.response) body;
        GameApp.GameWorld.SetLoginLog(ELoginState.InitAccount, "Finish");
        MCLog.ReportLogin(EReportLogin.GetRoleLogin, 1, 1);

        // Unlike OnLoginedSelf, this handler does not call on_login_finish, ResetReloadPoint or
        // close the waiting panel.
        if (mIsStartLinsenlogin)
        {
            mIsStartLinsenlogin = false;

            // 开始进入游戏
            GameApp.GameWorld.mLoadingState = ELodingState.Finished;

            if (data.errcode == 0)
            {
                GameApp.GameSystemTime = (int) data.timestamp;
                mWarTime = (int) data.war_time;

                // 这个回包始终会有 uid
                mAccountId = (int) data.uid;
                sAccountId = mAccountId;

                // 此账号是否首次到此服务器
                IsNewUser = data.first_login == 1;

                GameApp.MailSystem.InitMail();

                MCLog.ReportLoginBegin(EReportLogin.LoginEnd);
                MCLog.ReportLogin(EReportLogin.LoginEnd, 1, 1);

                // 请求拉去剩余玩家数据 进入游戏
                GameApp.GameWorld.SendLoadTown();
            }
            else if (data.errcode == -1)
            {
                // For errcode -1 on a bound device, the choice window gets two callbacks. The
                // first logs the channel choice. The second clears the saved bind flag before
                // logging the guest choice.
                if (IsBinded())
                {
                    GameApp.GameGui.OpenUI(EUiPanel.WindowLoginChoise, () =>
                    {
                        Debug.Log("选择渠道登陆");
                        GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_loginChannel, "OnIMC_Login");
                    }, () =>
                    {
                        SaveBinded(false);
                        Debug.Log("选择游客登陆");
                        GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_loginGuest, "OnIMC_Login");
                    });
                }
                else
                {
                    Debug.Log("游客登陆");
                    GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_loginGuest, "OnIMC_Login_nobind");

                    Debug.Log("login error:" + data.errcode);
                    var tableTrigger = new XTable();
                    tableTrigger["Type"] = data.errcode;
                    tableTrigger["OopsCode"] = 1002;
                    GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableTrigger);
                }
            }
            else
            {
                // Any other nonzero errcode shows the one-button window with the code and OopsCode
                // 1002.
                Debug.Log("login error:" + data.errcode);
                var tableTrigger = new XTable();
                tableTrigger["Type"] = data.errcode;
                tableTrigger["OopsCode"] = 1002;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableTrigger);
            }
        }
    }

    string bindChannel;

    public void BindChannel(string channel)
    {
        Debug.Log("开始绑定");
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        // Opens the waiting panel and stores the channel name; nothing else is done with it in
        // this method.
        bindChannel = channel;
    }

    // 返回渠道id， 相当于登陆类型
    int GetChannelIdByName(string channelName)
    {
        int id = 0;
        return id;
    }

    void OnGetBindInfo()
    {
    }

    void OnIMCBind()
    {
    }

    void OnIMCBindOk()
    {
    }

    void OnIMCReLogin()
    {
    }

    /// <summary>
    /// Set from war_time on successful login replies. On the -8 path of OnLoginedSelf, war_time is
    /// used as a server id instead.
    /// </summary>
    private int mWarTime;

    public void LoginAccountMsdk()
    {
    }

    public void OnSC_Deactivate(Sproto.SprotoTypeBase msg)
    {
        // The waiting panel is closed before the null check, so it closes even when the message is
        // null.
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);

        if (msg == null)
        {
            return;
        }

        SprotoType.Deactivate.response data = msg as SprotoType.Deactivate.response;
        // On OK it clears LocalSaved with argument 1 and quits the application. Otherwise it shows
        // DeactivateAccoutFailed with an empty callback.
        if (data.result == (int) EStatusCode.OK)
        {
            LocalSaved.Instance.Clear(1);
            Application.Quit();
        }
        else
        {
            //失败
            XTable table = new XTable();
            table["Msg"] = "DeactivateAccoutFailed";

            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table, () => { });
        }
    }

    #region Login

    /// <summary>
    /// Receives 0 on success and 1 on failure. It is private and assigned only in LoginAccountSelf,
    /// so the self-login paths that invoke it directly expect LoginAccountSelf to have run first.
    /// </summary>
    Action<int> on_login_finish;
    /// <summary>
    /// Receives 0 on success, -1 when the channel returns an empty id, or the server errcode on a
    /// failed bind. Each Bind method replaces it before sending.
    /// </summary>
    Action<int> on_bind_finish;
    bool m_isGuest;
    public bool IsGuest { get { return m_isGuest; } }
    
    /// <summary>
    /// Chooses the path from LocalSaved.AccountType. Type 0 is a guest: it logs in when a token
    /// exists and creates an account otherwise. Types 1–4 use the FBController, GPLogin, GCLogin
    /// and STLogin paths. Any other value, including the -1 written after a failed session, reports
    /// 1 at once.
    /// </summary>
    public void LoginAccountSelf(Action<int> login_finish)
    {
        on_login_finish = login_finish;
        if (LocalSaved.Instance.AccountType == 0)
        {
            if (IsRegistered())
            {
                LoginGuestSelf();
            }
            else
            {
                CreateGuestSelf();
            }
        }
        else if (LocalSaved.Instance.AccountType == 1)
        {
            LoginFacebookSelf();
        }
        else if (LocalSaved.Instance.AccountType == 2)
        {
            LoginGooglePlaySelf();
        }
        else if (LocalSaved.Instance.AccountType == 3)
        {
            LoginGamecenterSelf();
        }
        else if (LocalSaved.Instance.AccountType == 4)
        {
            LoginSteamSelf();
        }
        else
        {
            on_login_finish(1);
        }
    }

    void OnLoginedSelf(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }

        GameApp.PrintTime("结束协议平台登陆");
        SprotoType.PlatformLogin.response data = (SprotoType.PlatformLogin.response) body;
        GameApp.GameWorld.SetLoginLog(ELoginState.InitAccount, "Finish");
        MCLog.ReportLogin(EReportLogin.GetRoleLogin, 1, 1);

        // Reset of the reload point and closing of the waiting panel happen for every non-null
        // reply, even when no login is pending.
        GameApp.ResetReloadPoint();
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);

        if (mIsStartLinsenlogin)
        {
            mIsStartLinsenlogin = false;

            // 开始进入游戏
            GameApp.GameWorld.mLoadingState = ELodingState.Finished;

            if (data.errcode == 0)
            {
                GameApp.GameSystemTime = (int) data.timestamp;
                mWarTime = (int) data.war_time;
                // 这个回包始终会有 uid
                mAccountId = (int) data.uid;
                sAccountId = mAccountId;

                // 此账号是否首次到此服务器
                IsNewUser = data.first_login == 1;

                GameApp.MailSystem.InitMail();

                MCLog.ReportLoginBegin(EReportLogin.LoginEnd);
                MCLog.ReportLogin(EReportLogin.LoginEnd, 1, 1);

                // 请求拉去剩余玩家数据 进入游戏
                GameApp.GameWorld.SendLoadTown();

                on_login_finish(0);

                // For AccountType 1, GameApp runs FBLogin. Otherwise a saved LoginFB flag logs
                // FBController in again; an empty id shows Bind_Tip_2, drops the flag and logs
                // out.
                if (LocalSaved.Instance.AccountType == 1)
                {
                    GameApp.msInstance.FBLogin();
                }
                else if (LocalSaved.Instance.LoginFB == 1)
                {
                    FBController.Login((fb_id) =>
                    {
                        if (fb_id.Length > 0)
                        {
                            FBController.LoadFriends();
                        }
                        else
                        {
                            var table = new XTable();
                            table["Msg"] = "Bind_Tip_2";
                            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
                            LocalSaved.Instance.LoginFB = 0;
                            LocalSaved.Instance.SavedFile();
                            FBController.Logout();
                        }
                    });
                }
            }
            else if (data.errcode == -1)
            {
                // A failed session reports 1, clears the saved flag for the current type and sets
                // AccountType to -1. The next LoginAccountSelf then reports failure immediately.
                var tableTrigger = new XTable();
                tableTrigger["Type"] = data.errcode;
                tableTrigger["OopsCode"] = 1003;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, tableTrigger);

                on_login_finish(1);

                // 登陆会话失败，退出登陆，清空login信息，到登陆界面重新快速登陆
                if (LocalSaved.Instance.AccountType == 1)
                {
                    LocalSaved.Instance.LoginFB = 0;
                }
                else if (LocalSaved.Instance.AccountType == 2)
                {
                    LocalSaved.Instance.LoginGP = 0;
                }
                else if (LocalSaved.Instance.AccountType == 3)
                {
                    LocalSaved.Instance.LoginGC = 0;
                }

                LocalSaved.Instance.AccountType = -1;
                LocalSaved.Instance.SavedFile();
            }
            else if (data.errcode == -8)
            {
                // errcode -8 treats war_time as the target server id: the server list, save file
                // and mail are saved with ServerId set to it. For guests the account file is also
                // written from the reloaded table. Example: old ServerId 3 and war_time 7 give
                // lists saved under 7, Clear(0) run while ServerId is 3, and ServerId left at 7.
                // on_login_finish is not called on this path.
                XTable serverListTable = null;
                int bak_serverId = LocalSaved.Instance.ServerId;
                if (LocalSaved.Instance.AccountType == 0)
                {
                    serverListTable = LoadLocalAccountInfo();
                }

                var cacheTable = LocalSaved.Instance.LoadSaveFile();
                var mailTable = LocalSaved.Instance.LoadMail();
                LocalSaved.Instance.ServerId = (int) data.war_time;
                LocalSaved.Instance.SaveServerList();

                if (LocalSaved.Instance.AccountType == 0)
                {
                    //存盘
                    XFile.CreatePersisitentFile(CommonSettings.AccountFile,
                        XDataExchange.Lua.GetString(serverListTable));
                }

                LocalSaved.Instance.SavedFile();
                //服务器缓存
                LocalSaved.Instance.SaveMail();

                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.ServerId = bak_serverId;
                    // Clear(0) runs while ServerId holds the previous server's id. Afterwards the
                    // account file is overwritten with AccountId 0 and an empty CheckString.
                    LocalSaved.Instance.Clear(0);

                    XTable table = new XTable();
                    table["AccountId"] = 0;
                    table["CheckString"] = string.Empty;
                    XFile.CreatePersisitentFile(CommonSettings.AccountFile, XDataExchange.Lua.GetString(table));
                    // Leaves the in-memory ServerId on the server named by the reply.
                    LocalSaved.Instance.ServerId = (int) data.war_time;
                }

                GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
                XTable wtableTrigger = new XTable();
                wtableTrigger["Type"] = data.errcode;
                wtableTrigger["Server"] = data.war_time;
                wtableTrigger["OopsCode"] = 1002;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, wtableTrigger);
            }
            else
            {
                Debug.Log("login error:" + data.errcode);
                var wtableTrigger = new XTable();
                wtableTrigger["Type"] = data.errcode;
                wtableTrigger["OopsCode"] = 1002;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, wtableTrigger);
                on_login_finish(1);
                
                // 登陆会话失败，退出登陆，清空login信息，到登陆界面重新快速登陆
                if (data.errcode == -1 || data.errcode == -3)
                {
                    if (LocalSaved.Instance.AccountType == 1)
                    {
                        LocalSaved.Instance.LoginFB = 0;
                    }
                    else if (LocalSaved.Instance.AccountType == 2)
                    {
                        LocalSaved.Instance.LoginGP = 0;
                    }
                    else if (LocalSaved.Instance.AccountType == 3)
                    {
                        LocalSaved.Instance.LoginGC = 0;
                    }

                    LocalSaved.Instance.AccountType = -1;
                    LocalSaved.Instance.SavedFile();
                }
            }
        }
    }

    public void OnBind(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }

        SprotoType.Bind.response data = (SprotoType.Bind.response) body;

        // On success it sets the bound channel's flag (1 LoginFB, 2 LoginGP, 3 LoginGC, 4
        // LoginST). A guest AccountType 0 is promoted to that type so later logins use it; a
        // non-guest type is kept. On failure it logs out of that channel and forwards the errcode.
        // The waiting panel is closed in both cases.
        if (data.errcode == 0)
        {
            if (data.account_type == 1)
            {
                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 1;
                }

                LocalSaved.Instance.LoginFB = 1;
                LocalSaved.Instance.SavedFile();

                // After a Facebook bind, the user info is loaded before FBLogin and the friend
                // list load run.
                FBController.LoadMeInfo((user_id) =>
                {
                    GameApp.msInstance.FBLogin();
                    FBController.LoadFriends();
                });
            }
            else if (data.account_type == 2)
            {
                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 2;
                }

                LocalSaved.Instance.LoginGP = 1;
                LocalSaved.Instance.SavedFile();
            }
            else if (data.account_type == 3)
            {
                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 3;
                }

                LocalSaved.Instance.LoginGC = 1;
                LocalSaved.Instance.SavedFile();
            }
            else if (data.account_type == 4)
            {
                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 4;
                }

                LocalSaved.Instance.LoginST = 1;
                LocalSaved.Instance.SavedFile();
            }

            on_bind_finish(0);
        }
        else
        {
            if (data.account_type == 1)
            {
                FBController.Logout();
            }
            else if (data.account_type == 2)
            {
                ThridManager.Ins.GPLogout();
            }
            else if (data.account_type == 3)
            {
                ThridManager.Ins.GCLogout();
            }
            else if (data.account_type == 4)
            {
                ThridManager.Ins.STLogout();
            }

            on_bind_finish((int) data.errcode);
        }

        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
    }

    public void ClearLoginInfo()
    {
        // Sets the type to -1 and logs out only of channels whose saved flag is non-zero.
        // WXHZ_Android and DTYX_Android builds also log out of YiJieController, and the file is
        // saved once at the end.
        LocalSaved.Instance.AccountType = -1;

        if (LocalSaved.Instance.LoginFB != 0)
        {
            LocalSaved.Instance.LoginFB = 0;
            FBController.Logout();
        }

        if (LocalSaved.Instance.LoginGP != 0)
        {
            LocalSaved.Instance.LoginGP = 0;
            ThridManager.Ins.GPLogout();
        }

        if (LocalSaved.Instance.LoginGC != 0)
        {
            LocalSaved.Instance.LoginGC = 0;
            ThridManager.Ins.GCLogout();
        }

        if (LocalSaved.Instance.LoginST != 0)
        {
            LocalSaved.Instance.LoginST = 0;
            ThridManager.Ins.STLogout();
        }

        if (CommonSettings.ServerType == EChannelType.WXHZ_Android
            || CommonSettings.ServerType == EChannelType.DTYX_Android)
        {
            YiJieController.logout();
        }

        LocalSaved.Instance.SavedFile();
    }

    /// <summary>
    /// Builds a PlatformLogin request with account_type 0, the id as a string and the stored token,
    /// so mAccountId and mToken must already be loaded or created. The pending flag is set just
    /// before sending so that OnLoginedSelf accepts the reply.
    /// </summary>
    void LoginGuestSelf()
    {
        SprotoType.PlatformLogin.request req = new SprotoType.PlatformLogin.request();
        req.platform = CommonSettings.PlatFormChannel;
        req.account_type = 0;
        // Appending string.Empty turns the int into its decimal text; for example, 12345 becomes
        // "12345".
        req.account_id = mAccountId + string.Empty;
        req.token = mToken;
        req.lang = LocalSaved.Instance.Language;
        req.ud = new SprotoType.common.PlatformCommon();
        req.ud.client_ip = GameApp.ClientAddress;
        req.ud.client_version = CommonSettings.ClientVer;
        req.ud.lang = Application.systemLanguage.ToString();
        req.client_type = (int) CommonSettings.ServerType;

        mIsStartLinsenlogin = true;
        GameApp.SendToServer(req, 6);
    }

    void CreateGuestSelf()
    {
        // Shares its message with CreateAccount, and the reply reaches OnCreateGuestSelf through
        // OnSC_CreateAccount.
        GameApp.SendToServer(null, 1);
    }

    void OnCreateGuestSelf(Sproto.SprotoTypeBase body)
    {
        SprotoType.Create.response data = (SprotoType.Create.response) body;
        // A reply missing any of result, token or uid is logged and ignored without touching
        // stored state.
        if (!data.HasResult || !data.HasToken || !data.HasUid)
        {
            Debug.LogError("Invalid SC create msg.");
            return;
        }

        // On OK the uid and token are saved to file and memory, and a guest login starts at once.
        // Result -1 only sets mNameUsedTips; any other result does nothing.
        if (data.result == (int) EStatusCode.OK)
        {
            //存盘
            XTable table = new XTable();
            table["AccountId"] = data.uid;
            table["CheckString"] = data.token;
            mAccountId = (int) data.uid;
            sAccountId = mAccountId;
            mToken = data.token;

            XFile.CreatePersisitentFile(CommonSettings.AccountFile, XDataExchange.Lua.GetString(table));

            LoginGuestSelf();

            if (!GAController.Instance.IsEndMakeName)
            {
                GAController.Instance.IsEndMakeName = true;
            }
        }
        else if (data.result == -1)
        {
            mNameUsedTips = -1;
        }
    }

    void LoginFacebookSelf()
    {
        // A non-empty id sends a type 1 login with an empty token and saves AccountType 1 and
        // LoginFB 1 before the reply arrives. An empty id reports 1. The waiting panel is opened
        // after Login is started.
        FBController.Login((fb_id) =>
        {
            if (fb_id.Length > 0)
            {
                SprotoType.PlatformLogin.request req = new SprotoType.PlatformLogin.request();
                req.platform = CommonSettings.PlatFormChannel;
                req.account_type = 1;
                req.account_id = fb_id;
                req.token = string.Empty;
                req.lang = LocalSaved.Instance.Language;
                req.ud = new SprotoType.common.PlatformCommon();
                req.ud.client_ip = GameApp.ClientAddress;
                req.ud.client_version = CommonSettings.ClientVer;
                req.ud.lang = Application.systemLanguage.ToString();
                req.client_type = (int) CommonSettings.ServerType;

                mIsStartLinsenlogin = true;
                GameApp.SendToServer(req, 6);

                LocalSaved.Instance.AccountType = 1;
                LocalSaved.Instance.LoginFB = 1;
                LocalSaved.Instance.SavedFile();

                FBController.LoadFriends();
            }
            else
            {
                on_login_finish(1);
            }
        });

        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
    }

    public void BindFackBook(Action<int> bind_finish)
    {
        // Stores the callback, then sends a type 1 Bind request that OnBind handles. An empty id
        // reports -1 without contacting the server.
        on_bind_finish = bind_finish;
        FBController.Bind((fb_id) =>
        {
            if (fb_id.Length > 0)
            {
                GameApp.SendToServer(new SprotoType.Bind.request()
                {
                    channel_type = CommonSettings.PlatFormChannel,
                    account_type = 1,
                    account_id = fb_id,
                    token = string.Empty,
                }, 21);
            }
            else
            {
                on_bind_finish(-1);
            }
        });
    }
    
    void LoginGooglePlaySelf()
    {
        // Same request shape as the Facebook path but with account_type 2. It saves AccountType 2
        // and LoginGP 1 right after sending and opens no waiting panel.
        ThridManager.Ins.GPLogin((g_id) =>
        {
            if (g_id.Length > 0)
            {
                SprotoType.PlatformLogin.request req = new SprotoType.PlatformLogin.request();
                req.platform = CommonSettings.PlatFormChannel;
                req.account_type = 2;
                req.account_id = g_id;
                req.token = string.Empty;
                req.lang = LocalSaved.Instance.Language;
                req.ud = new SprotoType.common.PlatformCommon();
                req.ud.client_ip = GameApp.ClientAddress;
                req.ud.client_version = CommonSettings.ClientVer;
                req.ud.lang = Application.systemLanguage.ToString();
                req.client_type = (int) CommonSettings.ServerType;

                mIsStartLinsenlogin = true;
                GameApp.SendToServer(req, 6);

                LocalSaved.Instance.AccountType = 2;
                LocalSaved.Instance.LoginGP = 1;
                LocalSaved.Instance.SavedFile();
            }
            else
            {
                on_login_finish(1);
            }
        });
    }

    public void BindGooglePlay(Action<int> bind_finish)
    {
        on_bind_finish = bind_finish;

        // Uses GPLogin to get the id, then sends a type 2 Bind request. An empty id reports -1.
        ThridManager.Ins.GPLogin((g_id) =>
        {
            if (g_id.Length > 0)
            {
                GameApp.SendToServer(new SprotoType.Bind.request()
                {
                    channel_type = CommonSettings.PlatFormChannel,
                    account_type = 2,
                    account_id = g_id,
                    token = string.Empty,
                }, 21);
            }
            else
            {
                on_bind_finish(-1);
            }
        });
    }

    void LoginGamecenterSelf()
    {
        // Sends account_type 3. Unlike types 1 and 2, it does not write AccountType or LoginGC
        // here; OnBind and earlier saves set them.
        ThridManager.Ins.GCLogin((gc_id) =>
        {
            if (gc_id.Length > 0)
            {
                SprotoType.PlatformLogin.request req = new SprotoType.PlatformLogin.request();
                req.platform = CommonSettings.PlatFormChannel;
                req.account_type = 3;
                req.account_id = gc_id;
                req.token = string.Empty;
                req.lang = LocalSaved.Instance.Language;
                req.ud = new SprotoType.common.PlatformCommon();
                req.ud.client_ip = GameApp.ClientAddress;
                req.ud.client_version = CommonSettings.ClientVer;
                req.ud.lang = Application.systemLanguage.ToString();
                req.client_type = (int) CommonSettings.ServerType;

                mIsStartLinsenlogin = true;
                GameApp.SendToServer(req, 6);
            }
            else
            {
                on_login_finish(1);
            }
        });
    }

    public void BindGameCenter(Action<int> bind_finish)
    {
        on_bind_finish = bind_finish;

        // Uses GCLogin to get the id and sends a type 3 Bind request. An empty id reports -1.
        ThridManager.Ins.GCLogin((g_id) =>
        {
            if (g_id.Length > 0)
            {
                GameApp.SendToServer(new SprotoType.Bind.request()
                {
                    channel_type = CommonSettings.PlatFormChannel,
                    account_type = 3,
                    account_id = g_id,
                    token = string.Empty,
                }, 21);
            }
            else
            {
                on_bind_finish(-1);
            }
        });
    }

    void LoginSteamSelf()
    {
        // Sends account_type 4 and, like the type 3 path, leaves AccountType and LoginST
        // unchanged.
        ThridManager.Ins.STLogin((st_id) =>
        {
            if (st_id.Length > 0)
            {
                SprotoType.PlatformLogin.request req = new SprotoType.PlatformLogin.request();
                req.platform = CommonSettings.PlatFormChannel;
                req.account_type = 4;
                req.account_id = st_id;
                req.token = string.Empty;
                req.lang = LocalSaved.Instance.Language;
                req.ud = new SprotoType.common.PlatformCommon();
                req.ud.client_ip = GameApp.ClientAddress;
                req.ud.client_version = CommonSettings.ClientVer;
                req.ud.lang = Application.systemLanguage.ToString();
                req.client_type = (int) CommonSettings.ServerType;

                mIsStartLinsenlogin = true;
                GameApp.SendToServer(req, 6);
            }
            else
            {
                on_login_finish(1);
            }
        });
    }

    public void BindST(Action<int> bind_finish)
    {
        on_bind_finish = bind_finish;

        // Uses STLogin to get the id and sends a type 4 Bind request. An empty id reports -1.
        ThridManager.Ins.STLogin((st_id) =>
        {
            if (st_id.Length > 0)
            {
                GameApp.SendToServer(new SprotoType.Bind.request()
                {
                    channel_type = CommonSettings.PlatFormChannel,
                    account_type = 4,
                    account_id = st_id,
                    token = string.Empty,
                }, 21);
            }
            else
            {
                on_bind_finish(-1);
            }
        });
    }

    public void LoginWXHZ(System.Action<int> login_finish)
    {
        // A non-empty id sends a type 5 PlatformLogin. An empty or null id calls this method again
        // after 0.1 seconds through LateExcute, repeating for as long as ids come back empty. The
        // second callback reloads the level. login_finish is only forwarded to the retry.
        YiJieController.login((id) =>
        {
            UnityEngine.Debug.Log("playerId id = " + id);
            if (!string.IsNullOrEmpty(id))
            {
                SendPlatformLoginByYijie(id);
            }
            else
            {
                GameApp.msInstance.LateExcute(0.1f, () =>
                {
                    LoginWXHZ(login_finish);
                });
            }
        }, () =>
         {
             GameApp.ReloadLevel();
         });
    }

    void SendPlatformLoginByYijie(string id)
    {
        SprotoType.PlatformLogin.request req = new SprotoType.PlatformLogin.request();
        req.platform = CommonSettings.PlatFormChannel;
        req.account_type = 5;
        req.account_id = id;
        req.token = string.Empty;
        req.lang = LocalSaved.Instance.Language;
        req.ud = new SprotoType.common.PlatformCommon();
        req.ud.client_ip = GameApp.ClientAddress;
        req.ud.client_version = CommonSettings.ClientVer;
        req.ud.lang = Application.systemLanguage.ToString();
        req.client_type = (int)CommonSettings.ServerType;
        // client_channel is filled only on this path, from YiJieController's channel id.
        req.client_channel = YiJieController.getChannelId();
        mIsStartLinsenlogin = true;
        GameApp.SendToServer(req, 6);
    }

    #endregion Login
    public void OnGetWelfareState(Sproto.SprotoTypeBase body)
    {
        if(body == null)
        {
            return;
        }

        SprotoType.GetWelfareState.response data = (SprotoType.GetWelfareState.response)body;

        // The welfare state is handed straight to WelfareManager; this class keeps none of it.
        WelfareManager.Ins.ResponseWelfare(data);
    }
}
