// Stand-in for the game server's training: the town's troops and the troops queued in its barracks, each with the second it is
// trained, kept with the player's state as the client tells them; at the town's load, queued troops whose time is up join the troops
// and each barracks' profile carries the rest of its queue.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using SprotoType;

public partial class GameServer
{
    partial void LoadTraining(JsonElement root)
    {
        mChecksums[(int)EServerMsgId.LC_TOWN_TRAINING] = (d, o) => Decode<Training.request>(d, o).checksum;
        mAnswers[(int)EServerMsgId.LC_TOWN_TRAINING] = (d, o) =>
        {
            Training.request request = Decode<Training.request>(d, o);
            lock (mLock)
            {
                JsonArray queue = Queue();
                foreach (common.Troop troop in request.training.troops)
                {
                    for (long i = 0; i < troop.count; i++)
                    {
                        if (!request.HasTroops)
                        {
                            queue.Add(new JsonArray(request.bid, troop.troop_type, request.training.timestamp));
                            continue;
                        }
                        // Trained: the earliest of the kind leaves the barracks' queue.
                        JsonNode first = null;
                        foreach (JsonNode q in queue)
                        {
                            if ((long)q[0] == request.bid && (long)q[1] == troop.troop_type && (first == null || (long)q[2] < (long)first[2]))
                            {
                                first = q;
                            }
                        }
                        queue.Remove(first);
                    }
                }
                if (request.HasTroops)
                {
                    JsonObject troops = new JsonObject();
                    foreach (common.Troop troop in request.troops)
                    {
                        troops[troop.troop_type.ToString()] = troop.count;
                    }
                    mPlayer["troops"] = troops;
                }
                SavePlayer();
            }
            return null;
        };
    }

    // Each barracks' queue on its profile: the troops in training order, a kind's run together, and
    // the second the first one is trained. The town's troops have taken those whose time is up.
    partial void AddTraining(town.Town result)
    {
        lock (mLock)
        {
            List<JsonNode> queue = new List<JsonNode>(Queue());
            foreach (JsonNode q in queue.OrderBy(q => (long)q[2]))
            {
                town.BuildingProfile profile;
                if (!result.layout.TryGetValue((long)q[0], out profile))
                {
                    continue;
                }
                if (profile.training == null)
                {
                    profile.training = new town.TrainingProduce { troops = new List<common.Troop>(), timestamp = (long)q[2] };
                }
                List<common.Troop> troops = profile.training.troops;
                if (troops.Count > 0 && troops[troops.Count - 1].troop_type == (long)q[1])
                {
                    troops[troops.Count - 1].count++;
                }
                else
                {
                    troops.Add(new common.Troop { troop_type = (long)q[1], count = 1 });
                }
            }
        }
    }

    private JsonArray Queue()
    {
        if (mPlayer["training"] == null)
        {
            mPlayer["training"] = new JsonArray();
        }
        return mPlayer["training"].AsArray();
    }

    /// <summary>
    /// The town's troops (type, count): the data file's until the client tells others, with the
    /// queued troops whose time is up.
    /// </summary>
    public List<long[]> Troops()
    {
        lock (mLock)
        {
            if (mPlayer["troops"] == null)
            {
                JsonObject data = new JsonObject();
                foreach (long[] troop in mTroops)
                {
                    data[troop[0].ToString()] = troop[1];
                }
                mPlayer["troops"] = data;
            }
            JsonObject troops = mPlayer["troops"].AsObject();
            JsonArray queue = Queue();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (JsonNode q in new List<JsonNode>(queue))
            {
                if ((long)q[2] <= now)
                {
                    string type = ((long)q[1]).ToString();
                    troops[type] = (troops[type] != null ? (long)troops[type] : 0) + 1;
                    queue.Remove(q);
                    SavePlayer();
                }
            }
            List<long[]> list = new List<long[]>();
            foreach (KeyValuePair<string, JsonNode> kv in troops)
            {
                list.Add(new long[] { long.Parse(kv.Key), (long)kv.Value });
            }
            return list;
        }
    }

    /// <summary>
    /// The troops queued (barracks, type, second trained).
    /// </summary>
    public List<long[]> Training
    {
        get
        {
            lock (mLock)
            {
                List<long[]> list = new List<long[]>();
                foreach (JsonNode q in Queue())
                {
                    list.Add(new long[] { (long)q[0], (long)q[1], (long)q[2] });
                }
                return list;
            }
        }
    }
}
