// Stand-in for the game server's hero summons: the player's summon keys of each kind ("summon_keys" of town.json's player, kept with the player's state), a pool of heroes per key kind ("heroes"."summon_pools"), and the heroes summoned, sent with the town.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using SprotoType;

/// <summary>
/// A summon (EServerMsgId.LC_SUMMON_HERO) of kind 1 to 3 spends a key of that kind and gives the
/// first hero of its pool that the player does not own yet (else the pool's first); refused (code
/// 1) without a key. Kind 0 summons nothing. Each answer carries the keys left of each kind.
/// </summary>
public partial class GameServer
{
    private readonly List<List<long>> mSummonPools = new List<List<long>>();

    partial void LoadHeroes(JsonElement root);
    partial void AddHeroes(town.Town result);

    partial void LoadHeroes(JsonElement root)
    {
        JsonElement heroes;
        if (root.TryGetProperty("heroes", out heroes))
        {
            foreach (JsonElement pool in heroes.GetProperty("summon_pools").EnumerateArray())
            {
                List<long> types = new List<long>();
                foreach (JsonElement type in pool.EnumerateArray())
                {
                    types.Add(type.GetInt64());
                }
                mSummonPools.Add(types);
            }
        }
        mAnswers[(int)EServerMsgId.LC_SUMMON_HERO] = (d, o) =>
        {
            SummonHero.request request = Decode<SummonHero.request>(d, o);
            SummonHero.response summon = new SummonHero.response();
            lock (mLock)
            {
                JsonArray keys = SummonKeys();
                JsonArray owned = SummonedHeroes();
                int kind = (int)request.key_type;
                summon.errcode = kind == 0 ? 0 : 1;
                summon.hero_type = 0;
                if (kind >= 1 && kind <= 3 && kind <= mSummonPools.Count && mSummonPools[kind - 1].Count > 0 && (long)keys[kind - 1] > 0)
                {
                    List<long> pool = mSummonPools[kind - 1];
                    long hero = pool.Find(type => !Owns(owned, type));
                    hero = hero != 0 ? hero : pool[0];
                    keys[kind - 1] = (long)keys[kind - 1] - 1;
                    if (!Owns(owned, hero))
                    {
                        owned.Add(hero);
                    }
                    SavePlayer();
                    summon.errcode = 0;
                    summon.hero_type = hero;
                }
                summon.keys = new List<long>();
                foreach (JsonNode key in keys)
                {
                    summon.keys.Add((long)key);
                }
            }
            return summon;
        };
    }

    private JsonArray SummonKeys()
    {
        if (mPlayer["summon_keys"] == null)
        {
            mPlayer["summon_keys"] = new JsonArray(0L, 0L, 0L);
        }
        return mPlayer["summon_keys"].AsArray();
    }

    private JsonArray SummonedHeroes()
    {
        if (mPlayer["heroes"] == null)
        {
            mPlayer["heroes"] = new JsonArray();
        }
        return mPlayer["heroes"].AsArray();
    }

    private bool Owns(JsonArray owned, long type)
    {
        foreach (JsonNode hero in owned)
        {
            if ((long)hero == type)
            {
                return true;
            }
        }
        return mHeroes.Exists(hero => hero[0] == type);
    }

    /// <summary>
    /// The summon keys the player holds, of kinds 1 to 3.
    /// </summary>
    public long SummonKey(int kind)
    {
        lock (mLock)
        {
            return (long)SummonKeys()[kind - 1];
        }
    }

    // The heroes summoned, at their first level, as troops of their hero type.
    partial void AddHeroes(town.Town result)
    {
        lock (mLock)
        {
            foreach (JsonNode hero in SummonedHeroes())
            {
                if (result.training == null)
                {
                    result.training = new town.TrainingProduce();
                    result.training.troops = new List<common.Troop>();
                }
                if (result.troop_levels == null)
                {
                    result.troop_levels = new Dictionary<long, town.TroopLevel>();
                }
                result.training.troops.Add(new common.Troop { troop_type = (long)hero, count = 1 });
                result.troop_levels[(long)hero] = new town.TroopLevel { troop_type = (long)hero, level = 1 };
            }
        }
    }
}
