// Stand-in for the game server's guild war: the war of town.json's "guild_war" part (its battle id, the four guilds, the towns on its map, the rewards, the players' results), with its times and whether its rewards were claimed kept with the player's state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using SprotoType;

/// <summary>
/// The war starts start_in seconds and ends end_in seconds after the player's state first holds it.
/// It is only for a player whose kept guild is one of its guilds (others get no notice, errcode 1
/// and no award); the rank is that guild's place by score. On its clock the server pushes
/// GC_LORDWAR_NOTIFY to the clients: state 1 with the guilds when the war starts, state 2 with the
/// rank, the rewards and the players' results when it ends; a client that loads its activities
/// hears of the war going on, or of the ended war while its rewards are unclaimed. GC_LORDWAR_INFO
/// (1708) answers the war's state, guilds and towns (errcode 1 before it or for another battle);
/// the award claim (PT_CS_GETLORDWARRESULT, 1740) adds the rewards to the kept currencies once,
/// after the end.
/// </summary>
public partial class GameServer
{
    private const string War = "guild_war";
    private JsonElement mWar;
    private int mWarPhase;
    private Timer mClock;

    partial void LoadWar(JsonElement root)
    {
        if (!root.TryGetProperty(War, out mWar))
        {
            return;
        }
        mWar = mWar.Clone();
        mWarPhase = WarPhase();

        Func<byte[], int, Sproto.SprotoTypeBase> load;
        mAnswers.TryGetValue((int)EServerMsgId.LC_LOAD_ACTIVITY, out load);
        mAnswers[(int)EServerMsgId.LC_LOAD_ACTIVITY] = (d, o) =>
        {
            int phase = WarPhase();
            if (WarRank() > 0 && (phase == 1 || (phase == 2 && !Claimed())))
            {
                Push((int)EServerMsgId.GC_LORDWAR_NOTIFY, WarNotice(phase));
            }
            return load != null ? load(d, o) : null;
        };
        mAnswers[(int)EServerMsgId.GC_LORDWAR_INFO] = (d, o) =>
        {
            int phase = WarPhase();
            if (phase == 0 || WarRank() == 0 || Decode<LordWarInfo.request>(d, o).battle_id != mWar.GetProperty("battle_id").GetInt64())
            {
                return new LordWarInfo.response { errcode = 1 };
            }
            return new LordWarInfo.response
            {
                errcode = 0,
                state = (long)(phase == 1 ? EDomainBattleState.Combating : EDomainBattleState.End),
                guilds = WarGuilds(),
                towns = mWar.GetProperty("towns").EnumerateArray().Select(t => new union.WarTown
                {
                    process_id = t.GetProperty("process_id").GetInt64(), orientation = t.GetProperty("orientation").GetInt64(),
                    uid = t.GetProperty("uid").GetInt64(), name = t.GetProperty("name").GetString(), level = t.GetProperty("level").GetInt64(),
                    country = t.GetProperty("country").GetInt64(), position = t.GetProperty("position").GetInt64(), attack_status = 0,
                }).ToList(),
            };
        };
        mAnswers[(int)ECaslteProtoID.PT_CS_GETLORDWARRESULT] = (d, o) =>
        {
            lock (mLock)
            {
                if (WarPhase() == 2 && !Claimed() && WarRank() > 0)
                {
                    foreach (JsonElement reward in mWar.GetProperty("rewards").EnumerateArray())
                    {
                        string name = CurrencyName((ECurrencyType)reward.GetProperty("type").GetInt64());
                        mPlayer["currencies"][name] = (long)mPlayer["currencies"][name] + reward.GetProperty("num").GetInt64();
                    }
                    WarState()["claimed"] = true;
                    SavePlayer();
                }
            }
            return null;
        };
    }

    partial void StartClock()
    {
        if (mWar.ValueKind == JsonValueKind.Object)
        {
            mClock = new Timer(_ => Tick(), null, 100, 100);
        }
    }

    partial void StopClock()
    {
        if (mClock != null)
        {
            mClock.Dispose();
            mClock = null;
        }
    }

    // The war's start and its end go to the connected clients as their time comes.
    private void Tick()
    {
        int phase = WarPhase();
        lock (mLock)
        {
            if (phase == mWarPhase)
            {
                return;
            }
            mWarPhase = phase;
        }
        if (phase > 0 && WarRank() > 0)
        {
            Push((int)EServerMsgId.GC_LORDWAR_NOTIFY, WarNotice(phase));
        }
    }

    // The war's time is up on the server.
    private void EndWar()
    {
        lock (mLock)
        {
            WarState()["end"] = Now;
            SavePlayer();
        }
    }

    // The war as kept with the player; a player without it, or with another battle than the
    // data's, starts the data's war anew.
    private JsonNode WarState()
    {
        if (mPlayer[War] == null || (long)mPlayer[War]["battle_id"] != mWar.GetProperty("battle_id").GetInt64())
        {
            mPlayer[War] = new JsonObject
            {
                ["battle_id"] = mWar.GetProperty("battle_id").GetInt64(),
                ["start"] = Now + mWar.GetProperty("start_in").GetInt64(),
                ["end"] = Now + mWar.GetProperty("end_in").GetInt64(),
            };
            SavePlayer();
        }
        return mPlayer[War];
    }

    // 0 before the war, 1 while it is fought, 2 after it.
    private int WarPhase()
    {
        lock (mLock)
        {
            long now = Now;
            return now < (long)WarState()["start"] ? 0 : now < (long)WarState()["end"] ? 1 : 2;
        }
    }

    private bool Claimed()
    {
        lock (mLock)
        {
            return WarState()["claimed"] != null && (bool)WarState()["claimed"];
        }
    }

    // The place by score of the player's guild, as kept with the player's state, among the war's
    // guilds; 0 for a player in none of them.
    private long WarRank()
    {
        lock (mLock)
        {
            JsonNode kept = mPlayer["guild"];
            List<union.WarGuild> guilds = WarGuilds();
            union.WarGuild mine = kept == null ? null : guilds.FirstOrDefault(g => g.guild_id == (long)kept["guild_id"]);
            return mine == null ? 0 : 1 + guilds.Count(g => g.score > mine.score);
        }
    }

    private List<union.WarGuild> WarGuilds()
    {
        return mWar.GetProperty("guilds").EnumerateArray().Select(g => new union.WarGuild
        {
            guild_id = g.GetProperty("guild_id").GetInt64(), name = g.GetProperty("name").GetString(), score = g.GetProperty("score").GetInt64(),
            orientation = g.GetProperty("orientation").GetInt64(), banner = g.GetProperty("banner").EnumerateArray().Select(b => b.GetInt64()).ToList(),
            country = g.GetProperty("country").GetInt64(),
        }).ToList();
    }

    private LordWarNotify.request WarNotice(int phase)
    {
        LordWarNotify.request notice = new LordWarNotify.request { state = phase, battle_id = mWar.GetProperty("battle_id").GetInt64(), guilds = WarGuilds() };
        if (phase == 2)
        {
            notice.rank = WarRank();
            notice.rewards = mWar.GetProperty("rewards").EnumerateArray().Select(r => new union.Reward { type = r.GetProperty("type").GetInt64(), num = r.GetProperty("num").GetInt64() }).ToList();
            notice.players = mWar.GetProperty("players").EnumerateArray().Select(p => new union.WarPlayer
            {
                uid = p.GetProperty("uid").GetInt64(), name = p.GetProperty("name").GetString(), level = p.GetProperty("level").GetInt64(),
                country = p.GetProperty("country").GetInt64(), position = p.GetProperty("position").GetInt64(), score = p.GetProperty("score").GetInt64(),
                kill_king = p.GetProperty("kill_king").GetInt64(), kill_sentry = p.GetProperty("kill_sentry").GetInt64(),
            }).ToList();
        }
        return notice;
    }
}
