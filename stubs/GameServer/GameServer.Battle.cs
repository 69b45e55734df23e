// Stand-in for the game server's battle part: the troops and heroes of the player's town, from the "battle" key of town.json, sent with the town
// (a hero as a troop of its hero type, its level among the troop levels).
using System.Collections.Generic;
using System.Text.Json;
using SprotoType;

public partial class GameServer
{
    private readonly List<long[]> mTroops = new List<long[]>();
    private readonly List<long[]> mHeroes = new List<long[]>();

    partial void LoadBattle(JsonElement root)
    {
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
}
