using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The world: the player's town, the town on screen (the player's, a visited one or a battle
/// town), the enemy town of the next battle, and the helpers around them.
/// </summary>
public class GameWorld : KernelSystem
{
    private Town mPlayerTown;
    private Town mCurrentTown;
    private bool mIsVisitingTown;

    public Town mEnemyTown;

    public ELodingState mLoadingState;

    public ELoginState mLoginState;

    public string mLoginLogs = string.Empty;

    public string m_loginDate = string.Empty;

    public string m_loginTime = string.Empty;

    public bool mIsPaying;

    // The game-clock second of the player's last touch.
    public int mLastHandleTime;

    public DailyMedalGift mDaily = new DailyMedalGift();

    public EBattlePrepareType mBattlePrepareType;

    private static int msNetOpId;

    // The callers waiting for the reply to a search and to a visit.
    private Action<bool> mSearchCallback;
    private Action mVisitCallback;
    private int mSearchCost;

    private const string EveryDayKey = "EveryDayCallBack";

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        // Upgrades and trained troops of the player's town finish when the game clock reaches their end.
        if (mPlayerTown != null && mPlayerTown.mIsInitOver)
        {
            foreach (Facility facility in mPlayerTown.Facilities.Values)
            {
                Building building = facility as Building;
                if (building != null && building.BuildingState == EBuildingState.Upgrade && !building.IsUpgradingNow())
                {
                    building.FinishUpgrade();
                }
            }
            mPlayerTown.UpdateTraining();
        }
    }

    public void Quit()
    {
    }

    public Town PlayerTown
    {
        get { return mPlayerTown; }
        set { mPlayerTown = value; }
    }

    public Town CurrentTown
    {
        get { return mCurrentTown; }
    }

    /// <summary>
    /// True when the town on screen is the player's own.
    /// </summary>
    public bool IsPlayersTown
    {
        get { return mPlayerTown != null && mCurrentTown == mPlayerTown; }
    }

    public bool IsVisitingTown
    {
        get { return mIsVisitingTown; }
        set { mIsVisitingTown = value; }
    }

    /// <summary>
    /// Puts a town on screen; isVisiting marks another player's town being visited. The town it
    /// replaces leaves the field: the player's own is hidden, another (an enemy or replay town)
    /// is removed; coming home also removes what the battle left on the field.
    /// </summary>
    public void SetCurrentTown(Town town, bool isVisiting = false)
    {
        if (mCurrentTown != town && mCurrentTown != null && mCurrentTown.mTownObject != null)
        {
            mCurrentTown.mTownObject.SetActive(false);
            if (mCurrentTown != mPlayerTown)
            {
                UnityEngine.Object.Destroy(mCurrentTown.mTownObject);
            }
        }
        if (town != null && town.mTownObject != null)
        {
            town.mTownObject.SetActive(true);
        }
        if (town != null && town == mPlayerTown && mCurrentTown != town)
        {
            Monster.DestroyAll();
            GameApp.BattleSystem.ClearAttackObjects();
        }
        mCurrentTown = town;
        mIsVisitingTown = isVisiting && town != mPlayerTown;
    }

    public void SetLoginLog(ELoginState state, string log)
    {
        mLoginState = state;
        mLoginLogs = log;
        if (string.IsNullOrEmpty(m_loginDate))
        {
            DateTime now = DateTime.Now;
            m_loginDate = now.ToString("yyyyMMdd");
            m_loginTime = now.ToString("HHmmss");
        }
        Debug.Log("Login " + state + " : " + log);
    }

    /// <summary>
    /// Sends one action of the player's behaviour log and its values.
    /// </summary>
    public void AddRecordAction(ERecordAction action, params int[] values)
    {
        SprotoType.RecordAction.request request = new SprotoType.RecordAction.request();
        request.action = (int)action;
        request.values = new List<long>();
        foreach (int value in values)
        {
            request.values.Add(value);
        }
        GameApp.SendToServer(request, (int)EServerMsgId.LC_RECORD_ACTION);
    }

    /// <summary>
    /// Saves the player's troops as "type,count;type,count" (no trailing ';'), which the daily
    /// quests compare with after training.
    /// </summary>
    public void SaveTrainingMonster()
    {
        if (mPlayerTown == null)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<EMonsterType, int> kv in mPlayerTown.Monsters)
        {
            if (sb.Length > 0)
            {
                sb.Append(';');
            }
            sb.Append((int)kv.Key).Append(',').Append(kv.Value);
        }
        LocalSaved.Instance.TrainingMonster = sb.ToString();
        LocalSaved.Instance.SavedFile();
    }

    public void InitDailyMedalGift(long medal)
    {
        mDaily.mMedal = (int)medal;
        mDaily.mIsGet = medal <= 0;
    }

    public void OpenBattlePrepare(EBattlePrepareType type, int param = 0)
    {
        mBattlePrepareType = type;
        XTable table = new XTable();
        table["Type"] = (int)type;
        table["Param"] = param;
        GameApp.GameGui.OpenUI(EUiPanel.BattlePrepare, table);
    }

    public void CloseBattlePrepare()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BattlePrepare);
    }

    /// <summary>
    /// The palace level from which a main-menu feature is shown.
    /// </summary>
    public int GetViewStartPalaceLevel(EIconShowState state)
    {
        switch (state)
        {
            case EIconShowState.Sign7Day:
                return 1;
            case EIconShowState.GuildIcon:
                return 2;
            case EIconShowState.WorldBoss:
                return 3;
        }
        return 1;
    }

    /// <summary>
    /// Asks the server for the player's town; OnSC_LoadTown builds it.
    /// </summary>
    public void SendLoadTown()
    {
        GameApp.SendToServer(new SprotoType.LoadTown.request(), (int)EServerMsgId.LC_LOAD_TOWN);
    }

    public void OnSC_LoadTown(Sproto.SprotoTypeBase msg)
    {
        SprotoType.LoadTown.response response = (SprotoType.LoadTown.response)msg;
        if (response.town == null)
        {
            Debug.LogError("LoadTown: no town");
            return;
        }
        LoadPlayerTown(response.town);
        // The town camera starts at the view of the palace's level.
        GameGui.SetDefaultCameraPosition(mPlayerTown.PalaceLevel);
        GameApp.LoadActivities(response.town);
        GameApp.InitPayment(response.town);
        // The town comes on screen under its main menu, with the panels over its buildings.
        GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
        GameApp.GameGui.OpenDynamicPanel();
    }

    /// <summary>
    /// The server's answer to an upgrade of a building of the player's town.
    /// </summary>
    public void OnSC_UpgradeBuilding(Sproto.SprotoTypeBase msg)
    {
        SprotoType.UpgradeBuilding.response response = (SprotoType.UpgradeBuilding.response)msg;
        if (mPlayerTown != null)
        {
            mPlayerTown.OnUpgradeStarted((int)response.bid, response.code == 0, (int)response.timestamp);
        }
    }

    /// <summary>
    /// Builds the player's town from the message, puts it on screen and loads its formations.
    /// </summary>
    public Town LoadPlayerTown(SprotoType.town.Town townInfo)
    {
        Town town = new Town();
        town.PlayerId = GameApp.AccountSystem.mAccountId;
        town.LoadTownInfo(townInfo);
        town.PlayerId = GameApp.AccountSystem.mAccountId;
        mPlayerTown = town;
        GameApp.MagicBeanSystem.SetBuilding(town.MagicBeanBuilding);
        // The bean stands only in the player's own town: no other town (a battle's, a visit's)
        // shows it, so it is nobody's target and takes no tap meant for the field. There it keeps
        // the room it stands in, so no building is put or dragged over it.
        if (town.MagicBeanBuilding != null)
        {
            town.MagicBeanBuilding.CreateGameObject(town.mTownObject.transform);
            town.MagicBeanBuilding.FillRoomId();
        }
        town.CreateVIPGameObject();
        SetCurrentTown(town);
        GameApp.FormationSystem.Init(town, townInfo);
        return town;
    }

    /// <summary>
    /// Asks the server for another player's town; the callback runs on the reply, with mEnemyTown
    /// the visited town, or null when there is none.
    /// </summary>
    public void RequestVisit(int playerId, Action callback)
    {
        mEnemyTown = null;
        mVisitCallback = callback;
        SprotoType.TownVisit.request request = new SprotoType.TownVisit.request();
        request.uid = playerId;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_TOWN_VISIT);
    }

    public void OnSC_TownVisit(Sproto.SprotoTypeBase msg)
    {
        SprotoType.TownVisit.response response = (SprotoType.TownVisit.response)msg;
        mEnemyTown = response.errcode == 0 ? OtherTown(response.uid, response.town) : null;
        Action callback = mVisitCallback;
        mVisitCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>The gold the last search took: what a failed search gives back.</summary>
    public int SearchCost
    {
        get { return mSearchCost; }
    }

    /// <summary>
    /// Searches an opponent (any, or the player with this id) for its search cost in gold; the
    /// callback runs on the reply, true with the opponent's town in mEnemyTown. Without the gold
    /// nothing is searched and the callback runs at once with false.
    /// </summary>
    public void SearchEnemy(Action<bool> callback, int playerId = 0)
    {
        int cost = FindMachCost(mPlayerTown.PalaceLevel);
        mSearchCost = mPlayerTown.ReductResources(ECurrencyType.Gold, cost, "search_enemy") ? cost : 0;
        if (mSearchCost == 0)
        {
            callback(false);
            return;
        }
        mSearchCallback = callback;
        SprotoType.TownSearch.request request = new SprotoType.TownSearch.request();
        request.uid = playerId;
        request.checksum = mPlayerTown.GenResourceCheckSum();
        GameApp.SendToServer(request, (int)EServerMsgId.LC_TOWN_SEARCH_ENEMY);
    }

    public void OnSC_TownSearch(Sproto.SprotoTypeBase msg)
    {
        SprotoType.TownSearch.response response = (SprotoType.TownSearch.response)msg;
        bool found = response.errcode == 0 && response.town != null;
        if (found)
        {
            mEnemyTown = OtherTown(response.uid, response.town);
        }
        Action<bool> callback = mSearchCallback;
        mSearchCallback = null;
        if (callback != null)
        {
            callback(found);
        }
    }

    /// <summary>
    /// The VIP level and points that the server counts after a purchase of VIP points; an open VIP
    /// window shows them.
    /// </summary>
    public void OnSC_BuyVipPoint(Sproto.SprotoTypeBase msg)
    {
        SprotoType.BuyVipPoint.response response = (SprotoType.BuyVipPoint.response)msg;
        if (mPlayerTown != null && response.errcode == 0)
        {
            mPlayerTown.VIPLevel = (int)response.vip_level;
            mPlayerTown.VipPointShow = (int)response.vip_point;
            VIPController vip = GameApp.GameGui.GetUI(EUiPanel.VIP) as VIPController;
            if (vip != null && vip.gameObject.activeSelf)
            {
                vip.UpdateBuyPointIcon();
            }
        }
    }

    // Another player's town from its message; null for none.
    private static Town OtherTown(long uid, SprotoType.town.Town townInfo)
    {
        if (townInfo == null)
        {
            return null;
        }
        Town town = new Town();
        town.PlayerId = (int)uid;
        town.LoadTownInfo(townInfo);
        return town;
    }

    /// <summary>
    /// Ends the war on this side: the player's army is home, and the server gets the currencies
    /// the battle left.
    /// </summary>
    public void SendEndWar()
    {
        if (mPlayerTown != null)
        {
            mPlayerTown.IsExpeditions = false;
            SprotoType.EndWar.request request = new SprotoType.EndWar.request();
            request.checksum = mPlayerTown.GenResourceCheckSum();
            GameApp.SendToServer(request, (int)EServerMsgId.LC_TOWN_END_WAR);
        }
    }

    /// <summary>
    /// Experience needed to leave a player level (UserTemplate); at the level cap, the last
    /// level's, so it stays positive.
    /// </summary>
    public static int GetExpMaxByLevelUp(int level)
    {
        UserTemplate last = null;
        foreach (UserTemplate template in UserTemplate.msTemplates.Values)
        {
            if (template.Level == level)
            {
                return template.Exp;
            }
            if (last == null || template.Level > last.Level)
            {
                last = template;
            }
        }
        return last != null && last.Exp > 0 ? last.Exp : 1;
    }

    /// <summary>
    /// Crystals to skip a wait: one a minute begun, at least one for any wait; nothing for no
    /// wait. Building waits get the player's time-cost discount (a fraction) when isBuild is set.
    /// </summary>
    public static int TimeCostCrystal(int seconds, bool isBuild = true, int type = 0)
    {
        if (seconds <= 0)
        {
            return 0;
        }
        int crystal = (seconds + 59) / 60;
        if (isBuild && GameApp.ActivitiesSystem != null && GameApp.ActivitiesSystem.ActivityBuff != null)
        {
            float discount = GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.TimeCistDiscount);
            crystal = Mathf.CeilToInt(crystal * (1f - Mathf.Clamp01(discount)));
        }
        return Math.Max(1, crystal);
    }

    /// <summary>
    /// Gold to search an opponent: 50 per palace level.
    /// </summary>
    public static int FindMachCost(int palaceLevel)
    {
        return Math.Max(1, palaceLevel) * 50;
    }

    /// <summary>
    /// "1d 2h", "2h 3m", "3m 4s" or "4s"; with showSecond false, seconds are left out once the
    /// time is a minute or more. Negative times show as 0s.
    /// </summary>
    public static string GetTimeString(int seconds, bool showSecond = true)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        int day = seconds / 86400;
        int hour = seconds % 86400 / 3600;
        int minute = seconds % 3600 / 60;
        int second = seconds % 60;
        if (day > 0)
        {
            return day + "d " + hour + "h";
        }
        if (hour > 0)
        {
            return hour + "h " + minute + "m";
        }
        if (minute > 0)
        {
            return showSecond ? minute + "m " + second + "s" : minute + "m";
        }
        return second + "s";
    }

    /// <summary>
    /// A new operation id for each request that needs one.
    /// </summary>
    public static int NetOpId
    {
        get { return ++msNetOpId; }
    }

    public static string Base64Decode(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        try
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
        catch (FormatException)
        {
            return text;
        }
    }

    /// <summary>
    /// True the first time it is asked on a game day.
    /// </summary>
    public static bool EveryDayCallBack()
    {
        int today = GameApp.GameSystemTime / 86400;
        if (PlayerPrefs.GetInt(EveryDayKey, -1) == today)
        {
            return false;
        }
        PlayerPrefs.SetInt(EveryDayKey, today);
        PlayerPrefs.Save();
        return true;
    }

    /// <summary>
    /// Free crystals come from watching an ad, and ads are never ready here.
    /// </summary>
    public static bool CouldGetFreeCrystal()
    {
        return ADController.isReady();
    }

    public static bool PlayAd(int type)
    {
        if (!ADController.isReady())
        {
            return false;
        }
        bool played = false;
        ADController.showRewardAd(type.ToString(), delegate(bool result) { played = result; });
        return played;
    }
}
