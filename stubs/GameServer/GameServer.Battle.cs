// Stand-in for the game server's battle part: the troops and heroes of the player's town, from the "battle" key of town.json, sent with the town
// (a hero as a troop of its hero type, its level among the troop levels); the dungeon: each attack level's town from "pve_towns", served by the
// visit answer under the level's id, a heart spent on each level started (refused with none), and the best star of each level settled.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Sproto;
using SprotoType;

public partial class GameServer
{
    private readonly List<long[]> mTroops = new List<long[]>();
    private readonly List<long[]> mHeroes = new List<long[]>();

    private readonly List<JsonElement> mPveTowns = new List<JsonElement>();

    partial void LoadBattle(JsonElement root)
    {
        LoadPve(root);
        JsonElement battle;
        if (!root.TryGetProperty("battle", out battle))
        {
            return;
        }
        foreach (JsonElement troop in battle.GetProperty("troops").EnumerateArray())
        {
            mTroops.Add(new long[] { troop.GetProperty("type").GetInt64(), troop.GetProperty("count").GetInt64() });
        }
        JsonElement heroes;
        if (battle.TryGetProperty("heroes", out heroes))
        {
            foreach (JsonElement hero in heroes.EnumerateArray())
            {
                mHeroes.Add(new long[] { hero.GetProperty("type").GetInt64(), hero.GetProperty("level").GetInt64() });
            }
        }
    }

    // The town's trained troops (kept as trained, see GameServer.Training.cs), as the town load carries them.
    partial void AddBattleTown(town.Town result)
    {
        lock (mLock)
        {
            List<long[]> troops = Troops();
            if (troops.Count == 0 && mHeroes.Count == 0)
            {
                return;
            }
            result.training = new town.TrainingProduce();
            result.training.troops = new List<common.Troop>();
            foreach (long[] troop in troops)
            {
                result.training.troops.Add(new common.Troop { troop_type = troop[0], count = troop[1] });
            }
            result.troop_levels = new Dictionary<long, town.TroopLevel>();
            foreach (long[] hero in mHeroes)
            {
                result.training.troops.Add(new common.Troop { troop_type = hero[0], count = 1 });
                result.troop_levels[hero[0]] = new town.TroopLevel { troop_type = hero[0], level = hero[1] };
            }
        }
    }

    private void LoadPve(JsonElement root)
    {
        JsonElement towns;
        if (root.TryGetProperty("pve_towns", out towns))
        {
            foreach (JsonElement town in towns.EnumerateArray())
            {
                mPveTowns.Add(town.Clone());
            }
        }
        Func<byte[], int, SprotoTypeBase> visit = mAnswers[(int)EServerMsgId.LC_TOWN_VISIT];
        mAnswers[(int)EServerMsgId.LC_TOWN_VISIT] = (d, o) =>
        {
            TownVisit.request request = Decode<TownVisit.request>(d, o);
            JsonElement level = mPveTowns.Find(t => t.GetProperty("level_id").GetInt64() == request.uid);
            if (level.ValueKind == JsonValueKind.Undefined)
            {
                return visit(d, o);
            }
            return new TownVisit.response { errcode = 0, uid = request.uid, town = OtherTownMessage(level) };
        };
        Func<byte[], int, SprotoTypeBase> start = mAnswers[(int)EServerMsgId.LC_START_PVE];
        mAnswers[(int)EServerMsgId.LC_START_PVE] = (d, o) =>
        {
            lock (mLock)
            {
                JsonNode currencies = mPlayer["currencies"];
                long hearts = (long)currencies["heart"];
                if (hearts <= 0)
                {
                    return new StartPve.response { errcode = 1, gifts = new List<common.GiftReward>() };
                }
                currencies["heart"] = hearts - 1;
                SavePlayer();
            }
            return start(d, o);
        };
        mAnswers[(int)EServerMsgId.LC_RECORD_ACTION] = (d, o) =>
        {
            RecordAction.request request = Decode<RecordAction.request>(d, o);
            if (request.action == (long)ERecordAction.PVEBattle && request.values != null && request.values.Count >= 2)
            {
                lock (mLock)
                {
                    JsonObject stars = mPlayer["pve"] as JsonObject;
                    if (stars == null)
                    {
                        mPlayer["pve"] = stars = new JsonObject();
                    }
                    string level = request.values[0].ToString();
                    stars[level] = Math.Max(request.values[1], stars[level] != null ? (long)stars[level] : -1);
                    SavePlayer();
                }
            }
            return null;
        };
    }

    /// <summary>
    /// The best star grade settled on a dungeon level, or -1 when none was.
    /// </summary>
    public long PveStar(long level)
    {
        lock (mLock)
        {
            JsonNode star = mPlayer["pve"] != null ? mPlayer["pve"][level.ToString()] : null;
            return star != null ? (long)star : -1;
        }
    }
}
