// Stand-in for the game server's activities and chat: the daily state (shares, the 30-day and 7-day sign-ins), bulletins, activity progress, welfare and the chat channels, kept in memory from the "activities" part of town.json; the shares left of the day are kept with the player's state.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Sproto;
using SprotoType;

/// <summary>
/// The activities part of the stand-in. The activity load answers the shares left of the day (the
/// data file's allowance each day, less each share's reward, 1541, and a PVP share's from the PVP
/// count too) and the sign-in state: the 30-day days claimed and whether today's is, and the 7-day state only while today's
/// day can still be claimed. A 30-day claim (304) and a 7-day claim (308) count once a day. The
/// bulletins, activity progress and welfare come from the data file. A chat message (530) is
/// kept and pushed to every client; the catch-up (531) answers the kept messages after its time.
/// NewDay starts the next day and pushes the daily reset, with the day's quests anew. The day's
/// quests and the promotional package in the activity load are kept in GameServer.Keep.cs.
/// </summary>
public partial class GameServer
{
    public const int DAILY_SIGN_ID = 304;
    public const int CLAIM_CONTINUE_SIGN_ID = 308;
    public const int SPEAK_ID = 530;
    public const int LOAD_DELAYED_MSG_ID = 531;
    private const int DaySeconds = 24 * 60 * 60;

    private long mShare;
    private long mPvpShare;
    private long mSignDays;
    private long mSignedDay = -1;
    private long mSign7Got;
    private long mSign7Day = -1;
    private long mSign7Close;
    private readonly List<stat.Bulletin> mBulletins = new List<stat.Bulletin>();
    private readonly List<stat.TxActivityView> mProgress = new List<stat.TxActivityView>();
    private GetWelfareState.response mWelfare = new GetWelfareState.response();
    private readonly List<guild.MsgData> mChat = new List<guild.MsgData>();

    private static long Now
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    // Days the stand-in's calendar runs ahead of the clock (see NewDay).
    private long mDayOffset;

    private long Today
    {
        get { return Now / DaySeconds + mDayOffset; }
    }

    /// <summary>
    /// A new day starts on the server: the daily reset goes to every client, with the 7-day state
    /// when a day can be claimed.
    /// </summary>
    public void NewDay()
    {
        DailyTaskNotify.request reset = new DailyTaskNotify.request();
        lock (mLock)
        {
            mDayOffset++;
            reset.tid = Today;
            JsonArray left = SharesLeft();
            reset.share = (long)left[0];
            reset.pvp_share = (long)left[1];
            reset.continue_sign = ContinueSign();
            reset.daily_quests = NewDayQuests();
        }
        Push((int)EServerMsgId.SC_DAILY_TASK_NOTIFY, reset);
    }

    /// <summary>
    /// The 30-day sign-in days claimed so far.
    /// </summary>
    public long SignDays
    {
        get { lock (mLock) { return mSignDays; } }
    }

    /// <summary>
    /// The 7-day sign-in days claimed so far.
    /// </summary>
    public long Sign7Days
    {
        get { lock (mLock) { return mSign7Got; } }
    }

    /// <summary>
    /// The chat messages kept so far, oldest first.
    /// </summary>
    public List<guild.MsgData> Chat
    {
        get { lock (mLock) { return new List<guild.MsgData>(mChat); } }
    }

    partial void LoadActivities(JsonElement root)
    {
        JsonElement data;
        if (!root.TryGetProperty("activities", out data))
        {
            return;
        }
        long now = Now;
        mShare = data.GetProperty("share").GetInt64();
        mPvpShare = data.GetProperty("pvp_share").GetInt64();
        JsonElement sign = data.GetProperty("sign");
        mSignDays = sign.GetProperty("days").GetInt64();
        mSignedDay = sign.GetProperty("today").GetBoolean() ? Today : -1;
        JsonElement sign7 = data.GetProperty("sign7");
        mSign7Got = sign7.GetProperty("days").GetInt64();
        mSign7Day = sign7.GetProperty("today").GetBoolean() ? Today : -1;
        mSign7Close = sign7.GetProperty("close").GetInt64();

        // Bulletins start and end relative to now, in days.
        foreach (JsonElement b in data.GetProperty("bulletins").EnumerateArray())
        {
            List<long> actids = new List<long>();
            foreach (JsonElement id in b.GetProperty("actids").EnumerateArray())
            {
                actids.Add(id.GetInt64());
            }
            mBulletins.Add(new stat.Bulletin
            {
                id = b.GetProperty("id").GetInt64(),
                title = b.GetProperty("title").GetString(),
                content = b.GetProperty("content").GetString(),
                img_big = b.GetProperty("img_big").GetString(),
                img_small = b.GetProperty("img_small").GetString(),
                link = b.GetProperty("link").GetString(),
                countdown_visible = b.GetProperty("countdown_visible").GetInt64(),
                start_time = now + b.GetProperty("start_day").GetInt64() * DaySeconds,
                end_time = now + b.GetProperty("end_day").GetInt64() * DaySeconds,
                actids = actids,
            });
        }
        // Each target is its values: achieved and claimed.
        foreach (JsonElement act in data.GetProperty("progress").EnumerateArray())
        {
            List<stat.TxActivityTargetView> targets = new List<stat.TxActivityTargetView>();
            foreach (JsonElement t in act.GetProperty("targets").EnumerateArray())
            {
                List<long> values = new List<long>();
                foreach (JsonElement v in t.EnumerateArray())
                {
                    values.Add(v.GetInt64());
                }
                targets.Add(new stat.TxActivityTargetView { values = values });
            }
            mProgress.Add(new stat.TxActivityView { actid = act.GetProperty("actid").GetInt64(), notice_key = act.GetProperty("notice_key").GetString(), targets = targets });
        }
        JsonElement welfare = data.GetProperty("welfare");
        mWelfare.welfare_1_payed = welfare.GetProperty("welfare_1_payed").GetString();
        mWelfare.welfare_2_payed = Strings(welfare.GetProperty("welfare_2_payed"));
        mWelfare.welfare_3_exp = welfare.GetProperty("welfare_3_exp").GetInt64();
        mWelfare.welfare_4_exp = welfare.GetProperty("welfare_4_exp").GetInt64();
        mWelfare.welfare_5_ids = Strings(welfare.GetProperty("welfare_5_ids"));
        mWelfare.welfare_5_payed = Strings(welfare.GetProperty("welfare_5_payed"));
        mWelfare.welfare_5_refresh_time = now + welfare.GetProperty("welfare_5_refresh_in").GetInt64();
        mWelfare.welfare_5_next_ids = Strings(welfare.GetProperty("welfare_5_next_ids"));
        // Messages said before the start, "ago" seconds back.
        foreach (JsonElement m in data.GetProperty("chat").EnumerateArray())
        {
            mChat.Add(new guild.MsgData
            {
                type = m.GetProperty("type").GetInt64(),
                uid = m.GetProperty("uid").GetInt64(),
                name = m.GetProperty("name").GetString(),
                msg = m.GetProperty("msg").GetString(),
                timestamp = now - m.GetProperty("ago").GetInt64(),
            });
        }

        mAnswers[(int)EServerMsgId.LC_LOAD_ACTIVITY] = (body, offset) => LoadActivityAnswer();
        mAnswers[(int)ProtoID.CS_QueryBulletin] = (body, offset) =>
        {
            lock (mLock) { return new QueryBulletin.response { bulletins = new List<stat.Bulletin>(mBulletins) }; }
        };
        mAnswers[(int)ECaslteProtoID.PT_CS_TXPROGRESS] = (body, offset) =>
        {
            lock (mLock) { return new QueryTxActivity.response { acts = new List<stat.TxActivityView>(mProgress) }; }
        };
        mAnswers[(int)GameApp.EGAME_SC_REQ_WARTAG.REQ_GET_PAYMENT_WELFARE_STATE] = (body, offset) =>
        {
            lock (mLock) { return mWelfare; }
        };
        mAnswers[DAILY_SIGN_ID] = (body, offset) =>
        {
            lock (mLock)
            {
                if (mSignedDay != Today)
                {
                    mSignedDay = Today;
                    mSignDays++;
                }
            }
            return null;
        };
        mAnswers[CLAIM_CONTINUE_SIGN_ID] = (body, offset) =>
        {
            lock (mLock)
            {
                if (mSign7Day != Today && mSign7Got < SignSystem.Sign7Days && mSign7Close == 0)
                {
                    mSign7Day = Today;
                    mSign7Got++;
                }
            }
            return null;
        };
        mAnswers[(int)ECaslteProtoID.PT_CS_REWARD_SHARE] = (body, offset) =>
        {
            bool pvp = Decode<Share.request>(body, offset).share_type == (long)EShareType.PVPBattle;
            lock (mLock)
            {
                JsonArray left = SharesLeft();
                left[0] = Math.Max(0, (long)left[0] - 1);
                left[1] = Math.Max(0, (long)left[1] - (pvp ? 1 : 0));
                SavePlayer();
            }
            return null;
        };
        mAnswers[SPEAK_ID] = Say;
        mAnswers[LOAD_DELAYED_MSG_ID] = (body, offset) =>
        {
            LoadDelayedMsg.request request = new LoadDelayedMsg.request();
            request.init(body, offset);
            lock (mLock)
            {
                return new LoadDelayedMsg.response { msgs = mChat.FindAll(m => m.timestamp > request.timestamp) };
            }
        };
    }

    partial void FillActivity(LoadActivity.response load);

    private SprotoTypeBase LoadActivityAnswer()
    {
        LoadActivity.response load = new LoadActivity.response();
        lock (mLock)
        {
            JsonArray left = SharesLeft();
            load.share = (long)left[0];
            load.pvp_share = (long)left[1];
            load.sign_days = mSignDays;
            load.sign_today = mSignedDay == Today ? 1 : 0;
            load.continue_sign = ContinueSign();
            FillActivity(load);
        }
        return load;
    }

    // The shares left of today, all and PVP; a new day starts with the day's allowance.
    private JsonArray SharesLeft()
    {
        if (mPlayer["shares"] == null || (long)mPlayer["shares"][2] != Today)
        {
            mPlayer["shares"] = new JsonArray(mShare, mPvpShare, Today);
        }
        return mPlayer["shares"].AsArray();
    }

    // The 7-day state goes out while today's day is still to claim, else none.
    private stat.ContinueSign ContinueSign()
    {
        if (mSign7Day == Today || mSign7Got >= SignSystem.Sign7Days || mSign7Close != 0)
        {
            return null;
        }
        return new stat.ContinueSign { sign_id = mSign7Got, get_id = mSign7Got, refresh_time = Today * DaySeconds, close = 0 };
    }

    // A message said by the player, kept and pushed to every client on its channel.
    private SprotoTypeBase Say(byte[] body, int offset)
    {
        Speak.request request = new Speak.request();
        request.init(body, offset);
        guild.MsgData said = new guild.MsgData { type = request.type, timestamp = Now };
        if (request.HasMsg)
        {
            said.msg = request.msg;
        }
        if (request.HasOp)
        {
            said.op = request.op;
            said.op_data = request.op_data;
        }
        lock (mLock)
        {
            said.uid = mUid;
            said.name = mTownName;
            mChat.Add(said);
        }
        Push((int)EServerMsgId.LC_CHAT_MESSAGE, new MsgNotify.request { msgs = new List<guild.MsgData> { said } });
        return null;
    }

    private static List<string> Strings(JsonElement array)
    {
        List<string> result = new List<string>();
        foreach (JsonElement s in array.EnumerateArray())
        {
            result.Add(s.GetString());
        }
        return result;
    }
}
