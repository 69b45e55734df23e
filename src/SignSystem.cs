using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 30-day and the 7-day sign-in. 30-day: ProcessID is the 1-based day to claim next (it keeps
/// growing past 30 and maps to a day by ProcessID % 30), CountDownTime the seconds until the next
/// claim (negative when one is due). 7-day: ProcessSignID7Day counts the days signed,
/// ProcessGetID7Day the days claimed (0 to 7), CountDown7DayTime the seconds until the next claim.
/// </summary>
public class SignSystem : KernelSystem
{
    public const int SignDays = 30;
    public const int Sign7Days = 7;
    private const int DaySeconds = 60 * 60 * 24;

    // ---- 30-day sign-in
    public int ProcessID = 1;
    public Dictionary<int, SignInfo> SignInfoDic = new Dictionary<int, SignInfo>();
    public float CountDownTime = 0;
    public bool CanSign = false;
    public bool StopCountDown = false;
    public int TownPalaceLevel = 0;
    private int mSignInfoTime;

    // ---- 7-day sign-in
    public int ProcessSignID7Day = 0;
    public int ProcessGetID7Day = 0;
    public Dictionary<int, Sign7Info> SignInfo7DayDic = new Dictionary<int, Sign7Info>();
    public float CountDown7DayTime = 0;
    public bool CanSign7Day = false;
    public bool IsCloseSign7Day = false;
    /// <summary>
    /// Start of the current sign-in day; the next day starts 86400 seconds later.
    /// </summary>
    public int RefreshTime = 0;

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        if (!StopCountDown)
        {
            CountDownTime -= elapsed;
            // The countdown running out makes the next day claimable.
            if (CountDownTime < 0 && !CanSign && SignInfoDic.Count > 0)
            {
                CanSign = true;
            }
        }

        if (CountDown7DayTime > 0)
        {
            CountDown7DayTime -= elapsed;
            if (CountDown7DayTime <= 0 && ProcessGetID7Day < Sign7Days && !IsCloseSign7Day)
            {
                CanSign7Day = true;
            }
        }
    }

    public void Quit()
    {
    }

    /// <summary>
    /// Seconds from now to the start of the next sign-in day.
    /// </summary>
    public int NextSignTime
    {
        get
        {
            long next = (long)RefreshTime + DaySeconds;
            if (next <= GameApp.GameSystemTime)
            {
                next += ((GameApp.GameSystemTime - next) / DaySeconds + 1) * (long)DaySeconds;
            }
            return (int)(next - GameApp.GameSystemTime);
        }
    }

    /// <summary>
    /// The 30-day state from the server: days signed so far and whether today is signed already.
    /// </summary>
    public void InitDailySign(int signedDays, bool signedToday, int palaceLevel)
    {
        ProcessID = signedDays + 1;
        InitSignInfo(signedDays, GameApp.GameSystemTime, palaceLevel);
        if (signedToday)
        {
            CountDownTime = NextSignTime;
            CanSign = false;
        }
        else
        {
            CountDownTime = -1;
            CanSign = true;
        }

        // The calendar is built from the new state; it opens itself when a claim is due.
        DailyCheckInController calendar = GameApp.GameGui.GetUI(EUiPanel.DailyCheckIn) as DailyCheckInController;
        if (calendar != null)
        {
            calendar.InitShowRewardInfo();
        }
    }

    /// <summary>
    /// Rebuilds the calendar of the cycle that follows signedDays days: the days of the cycle
    /// already signed are claimed and the next one is claimable. Example: 30 (a cycle just
    /// finished) gives a fresh calendar with day 1 claimable; 47 claims days 1 to 17. ProcessID is
    /// left alone.
    /// </summary>
    public void InitSignInfo(int signedDays, int time, int palaceLevel)
    {
        if (DailySignTemplate.msTemplates.Count == 0)
        {
            DailySignTemplate.msInstance.LoadDataSheet(GameApp.ResLoader.GetLuaFile("GameConfig/DailySignTemplate.datasheet"));
        }

        mSignInfoTime = time;
        TownPalaceLevel = palaceLevel;

        int claimed = signedDays % SignDays;
        SignInfoDic.Clear();
        for (int day = 1; day <= SignDays; day++)
        {
            DailySignTemplate template = DailySignTemplate.GetTemplate(day);
            if (template == null)
            {
                Debug.LogError("Can NOT find DailySignTemplate of day " + day);
                continue;
            }

            IconState state = IconState.UnGetAble;
            if (day <= claimed)
            {
                state = IconState.Geted;
            }
            else if (day == claimed + 1)
            {
                state = IconState.GetAble;
            }
            SignInfoDic.Add(day, new SignInfo(template, state));
        }
    }

    /// <summary>
    /// Shows a message window with the localized text of key.
    /// </summary>
    public void Tips(string key)
    {
        XTable param = new XTable();
        param["Msg"] = key;
        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, param);
    }

    /// <summary>
    /// The 7-day state sent by the server on the daily reset: a new day has started, so one more
    /// day can be claimed unless all seven are or the sign-in is closed.
    /// </summary>
    public void Reset7DayInfo(SprotoType.stat.ContinueSign info)
    {
        if (info == null)
        {
            return;
        }

        ProcessSignID7Day = (int)info.sign_id;
        ProcessGetID7Day = (int)info.get_id;
        RefreshTime = (int)info.refresh_time;
        IsCloseSign7Day = info.close == 1;

        CanSign7Day = ProcessGetID7Day < Sign7Days && !IsCloseSign7Day;
        CountDown7DayTime = CanSign7Day ? 0 : RefreshTime + DaySeconds - GameApp.GameSystemTime;

        // The 30-day calendar shares the day: its claim, if not made yet, is due now.
        if (SignInfoDic.Count > 0 && CountDownTime > 0)
        {
            CountDownTime = -1;
            CanSign = true;
        }

        // A day to claim opens the 7-day panel, once the palace shows it.
        DailyCheckIn7Controller panel = GameApp.GameGui.GetUI(EUiPanel.DailyCheckIn7) as DailyCheckIn7Controller;
        if (CanSign7Day && panel != null
            && GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Sign7Day))
        {
            panel.UpdateShowInfo();
            panel.ButtonGet.gameObject.SetActive(true);
            GameApp.GameGui.OpenUI(EUiPanel.DailyCheckIn7);
        }
    }
}
