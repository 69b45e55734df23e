// Stand-in for the game server's event battles: castle intrude, Jim's treasure, Hero Sam and the world boss from the "events" part of town.json (each level's castle is one of the data's "towns"), and the lord war search.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using MoonSharp.Interpreter;
using Sproto;
using SprotoType;

/// <summary>
/// The event battles. Each event runs until its end; the player's level and stars in it are kept
/// with the player. The activity load also sends each event's notice (its end, the player's level
/// and stars, its last level; the world boss's times and the player's score). A start answers the
/// town of the player's level (castle intrude with its gifts), or none once the event is over (the
/// world boss: ok 1). An end with more stars than kept keeps them; three stars open the next level,
/// the last level stays at three. The world boss answers its town with its id, its hp and the
/// player's five best scores, and keeps a score sent for its town; a fight's start takes its cost
/// from the kept currencies, refused (ok 1) when short. The lord war search answers the
/// town of the player asked for.
/// </summary>
public partial class GameServer
{
    private static readonly string[] msLevelEvents = { "castle_intrude", "jim", "hero_sam" };
    private const string Boss = "world_boss";
    private JsonElement mEvents;
    private readonly Dictionary<string, long> mEventEnds = new Dictionary<string, long>();

    partial void LoadEvents(JsonElement root)
    {
        JsonElement events;
        if (!root.TryGetProperty("events", out events))
        {
            return;
        }
        mEvents = events.Clone();
        foreach (JsonProperty e in mEvents.EnumerateObject())
        {
            mEventEnds[e.Name] = Now + e.Value.GetProperty("end_in").GetInt64();
        }

        Func<byte[], int, SprotoTypeBase> load;
        mAnswers.TryGetValue((int)EServerMsgId.LC_LOAD_ACTIVITY, out load);
        mAnswers[(int)EServerMsgId.LC_LOAD_ACTIVITY] = (d, o) =>
        {
            PushEvents();
            return load != null ? load(d, o) : null;
        };
        mAnswers[(int)EServerMsgId.LC_CASTLE_CHALLENGEBACK] = (d, o) =>
        {
            StartChallenge.response start = new StartChallenge.response();
            JsonElement level;
            town.Town t = EventTown("castle_intrude", out level);
            if (t != null)
            {
                start.town = t;
                start.gifts = level.GetProperty("gifts").EnumerateArray().Select(g => new common.GiftReward { type = g.GetProperty("type").GetInt64(), amount = g.GetProperty("amount").GetInt64() }).ToList();
            }
            return start;
        };
        mAnswers[(int)EServerMsgId.JC_STARTJIMBATTLETABLE] = (d, o) =>
        {
            JsonElement level;
            town.Town t = EventTown("jim", out level);
            return t != null ? new StartJim.response { town = t } : new StartJim.response();
        };
        mAnswers[(int)GameApp.EGAME_SC_REQ_WARTAG.REQ_START_HERO_SAM] = (d, o) =>
        {
            JsonElement level;
            town.Town t = EventTown("hero_sam", out level);
            return t != null ? new StartHeroSam.response { town = t } : new StartHeroSam.response();
        };
        mAnswers[(int)EServerMsgId.LC_CASTLE_CHALLENGERESULT] = (d, o) => EndLevel("castle_intrude", Decode<EndChallenge.request>(d, o).star);
        mAnswers[(int)EServerMsgId.JC_ENDJIMBATTLETABLE] = (d, o) => EndLevel("jim", Decode<EndJim.request>(d, o).star);
        mAnswers[(int)GameApp.EGAME_SC_REQ_WARTAG.REQ_END_HERO_SAM] = (d, o) => EndLevel("hero_sam", Decode<EndHeroSam.request>(d, o).star);

        JsonElement boss = mEvents.GetProperty(Boss);
        mAnswers[(int)EServerMsgId.LC_TOWN_STARTBOSS] = (d, o) =>
        {
            JsonElement? found = OtherTown(boss.GetProperty("town").GetInt64(), false);
            if (!IsOn(Boss) || !found.HasValue || !PayBossFight())
            {
                return new StartBoss.response { ok = 1 };
            }
            return new StartBoss.response { ok = 0, town_id = boss.GetProperty("town_id").GetInt64(), town = OtherTownMessage(found.Value), rule = new fight.BossRule() };
        };
        mAnswers[(int)EServerMsgId.LC_BOSS_HP_QUERY] = (d, o) =>
        {
            lock (mLock)
            {
                return new QueryBossHp.response { boss_hp = boss.GetProperty("hp").GetInt64(), scores = BossScores().Select(s => (long)s).ToList() };
            }
        };
        mAnswers[(int)EServerMsgId.LC_TOWN_ENDBOSS] = (d, o) =>
        {
            EndBoss.request end = Decode<EndBoss.request>(d, o);
            lock (mLock)
            {
                if (end.town_id == boss.GetProperty("town_id").GetInt64())
                {
                    // Only the five best scores count.
                    List<long> best = BossScores().Select(s => (long)s).Append(end.score).OrderByDescending(s => s).Take(5).ToList();
                    Events()["boss_scores"] = new JsonArray(best.Select(s => (JsonNode)s).ToArray());
                    SavePlayer();
                }
            }
            return null;
        };
        mAnswers[(int)EServerMsgId.GC_LORDWAR_SEARCH] = (d, o) =>
        {
            JsonElement? found = OtherTown(Decode<LordWarSearch.request>(d, o).uid, false);
            return found.HasValue ? new LordWarSearch.response { errcode = 0, town = OtherTownMessage(found.Value) } : new LordWarSearch.response { errcode = 1 };
        };
    }

    // A world boss fight costs what the config's GetWorldBossSingleBattleCost names ("id,count"
    // pairs), taken from the kept currencies; false, taking nothing, when the player is short.
    private bool PayBossFight()
    {
        Script lua = new Script();
        lua.DoString(ConfigCell("InvokeFunctionTemplate", "FuncName", "GetWorldBossSingleBattleCost", "Content"));
        string[] pairs = lua.Call(lua.Globals.Get("GetWorldBossSingleBattleCost")).String.Split(';', StringSplitOptions.RemoveEmptyEntries);
        lock (mLock)
        {
            JsonNode currencies = mPlayer["currencies"];
            List<KeyValuePair<string, long>> cost = new List<KeyValuePair<string, long>>();
            foreach (string pair in pairs)
            {
                string[] parts = pair.Split(',');
                string name = CurrencyName(CurrencyOf(long.Parse(parts[0])));
                long amount = long.Parse(parts[1]);
                if (name == null || (long)currencies[name] < amount)
                {
                    return false;
                }
                cost.Add(new KeyValuePair<string, long>(name, amount));
            }
            foreach (KeyValuePair<string, long> c in cost)
            {
                currencies[c.Key] = (long)currencies[c.Key] - c.Value;
            }
            SavePlayer();
            return true;
        }
    }

    /// <summary>
    /// The event's time is up on the server (castle_intrude, jim, hero_sam, world_boss or
    /// guild_war).
    /// </summary>
    public void EndEvent(string name)
    {
        if (name == War)
        {
            EndWar();
            return;
        }
        lock (mLock)
        {
            mEventEnds[name] = Now;
        }
    }

    private bool IsOn(string name)
    {
        lock (mLock)
        {
            return mEventEnds[name] > Now;
        }
    }

    // The player's events as kept with the player.
    private JsonObject Events()
    {
        if (mPlayer["events"] == null)
        {
            mPlayer["events"] = new JsonObject();
        }
        return mPlayer["events"].AsObject();
    }

    private JsonArray BossScores()
    {
        if (Events()["boss_scores"] == null)
        {
            Events()["boss_scores"] = new JsonArray();
        }
        return Events()["boss_scores"].AsArray();
    }

    // The player's level and stars in an event.
    private JsonNode Progress(string name)
    {
        if (Events()[name] == null)
        {
            Events()[name] = new JsonObject { ["level"] = 1L, ["star"] = 0L };
        }
        return Events()[name];
    }

    private List<JsonElement> Levels(string name)
    {
        return mEvents.GetProperty(name).GetProperty("levels").EnumerateArray().ToList();
    }

    // The town of the player's level while the event is on, else null.
    private town.Town EventTown(string name, out JsonElement level)
    {
        level = default(JsonElement);
        JsonElement? found = null;
        if (IsOn(name))
        {
            lock (mLock)
            {
                level = Levels(name)[(int)(long)Progress(name)["level"] - 1];
            }
            found = OtherTown(level.GetProperty("town").GetInt64(), false);
        }
        return found.HasValue ? OtherTownMessage(found.Value) : null;
    }

    private SprotoTypeBase EndLevel(string name, long star)
    {
        lock (mLock)
        {
            JsonNode progress = Progress(name);
            if (star > (long)progress["star"])
            {
                progress["star"] = star;
                if (star == 3 && (long)progress["level"] < Levels(name).Count)
                {
                    progress["level"] = (long)progress["level"] + 1;
                    progress["star"] = 0L;
                }
                SavePlayer();
            }
        }
        return null;
    }

    private void PushEvents()
    {
        long now = Now;
        long[][] states = new long[msLevelEvents.Length][];
        BossNotify.request boss = new BossNotify.request();
        lock (mLock)
        {
            for (int i = 0; i < msLevelEvents.Length; i++)
            {
                JsonNode progress = Progress(msLevelEvents[i]);
                states[i] = new long[] { mEventEnds[msLevelEvents[i]], (long)progress["star"], (long)progress["level"], Levels(msLevelEvents[i]).Count };
            }
            JsonElement data = mEvents.GetProperty(Boss);
            boss.boss = new BossNotify.Boss
            {
                boss_end_ts = mEventEnds[Boss],
                declare_end_ts = now + data.GetProperty("declare_end_in").GetInt64(),
                declare_limit_num = data.GetProperty("declare_limit").GetInt64(),
                declare_cd_time = data.GetProperty("declare_cd").GetInt64(),
                fight_cd_time = data.GetProperty("fight_cd").GetInt64(),
            };
            boss.user = new BossNotify.BossUser { score = BossScores().Sum(s => (long)s), declare_num = 0, status = 0, fight_last_end_ts = 0 };
        }
        Push((int)EServerMsgId.SC_CHALLENGE_NOTIFY, new ChallengeNotify.request { end_time = states[0][0], star = states[0][1], level = states[0][2], max_level = states[0][3] });
        Push((int)EServerMsgId.SC_JIM_NOTIFY, new JimNotify.request { end_time = states[1][0], star = states[1][1], level = states[1][2], max_level = states[1][3] });
        Push((int)EServerMsgId.SC_HERO_SAM_NOTIFY, new HeroSamNotify.request { end_time = states[2][0], star = states[2][1], level = states[2][2], max_level = states[2][3] });
        Push((int)EServerMsgId.SC_BOSS_NOTIFY, boss);
    }
}
