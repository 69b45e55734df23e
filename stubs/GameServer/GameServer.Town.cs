// Stand-in for the game server, the town's part: it keeps the buildings placed, moved and upgraded in the layout, with the worker huts at work, from the upgrade time in town.json ("building"); the layout, the upgrades under way and the town's name are kept with the player's state.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Sproto;
using SprotoType;

public partial class GameServer
{
    // Seconds an upgrade takes.
    private int mUpgradeSeconds;
    // Upgrades under way: the building's id to its worker hut and end time (Unix seconds).
    private readonly Dictionary<long, long[]> mUpgrades = new Dictionary<long, long[]>();

    partial void LoadTown(JsonElement root)
    {
        JsonElement building;
        mUpgradeSeconds = root.TryGetProperty("building", out building) ? building.GetProperty("upgrade_seconds").GetInt32() : 0;
        mAnswers[(int)EServerMsgId.LC_TOWN_BUILD] = AnswerBuild;
        mAnswers[(int)EServerMsgId.LC_TOWN_MOVE] = AnswerMove;
        mAnswers[(int)EServerMsgId.LC_TOWN_UPGRADE] = AnswerUpgrade;
        // A kept town stands as the player left it, under the name the player gave it.
        mTownName = (string)mPlayer["name"] ?? mTownName;
        if (mPlayer["layout"] != null)
        {
            mLayout.Clear();
            foreach (JsonNode b in mPlayer["layout"].AsArray())
            {
                mLayout.Add(new long[] { (long)b[0], (long)b[1], (long)b[2], (long)b[3] });
            }
            foreach (KeyValuePair<string, JsonNode> upgrade in mPlayer["upgrades"].AsObject())
            {
                mUpgrades[long.Parse(upgrade.Key)] = new long[] { (long)upgrade.Value[0], (long)upgrade.Value[1] };
            }
        }
    }

    // The layout and the upgrades under way go with the player's state at its next save.
    private void KeepTown()
    {
        JsonArray layout = new JsonArray();
        foreach (long[] b in mLayout)
        {
            layout.Add(new JsonArray(b[0], b[1], b[2], b[3]));
        }
        JsonObject upgrades = new JsonObject();
        foreach (KeyValuePair<long, long[]> upgrade in mUpgrades)
        {
            upgrades[upgrade.Key.ToString()] = new JsonArray(upgrade.Value[0], upgrade.Value[1]);
        }
        mPlayer["layout"] = layout;
        mPlayer["upgrades"] = upgrades;
    }

    private void SaveTown()
    {
        KeepTown();
        SavePlayer();
    }

    private long[] LayoutOf(long bid)
    {
        return mLayout.Find(b => b[0] == bid);
    }

    // A new building: it joins the layout unless its id is taken.
    private SprotoTypeBase AnswerBuild(byte[] data, int offset)
    {
        BuildBuilding.request request = new BuildBuilding.request();
        request.init(data, offset);
        lock (mLock)
        {
            if (LayoutOf(request.bid) == null)
            {
                mLayout.Add(new long[] { request.bid, request.x, request.y, request.level });
                SaveTown();
            }
        }
        return null;
    }

    private SprotoTypeBase AnswerMove(byte[] data, int offset)
    {
        Move.request request = new Move.request();
        request.init(data, offset);
        lock (mLock)
        {
            long[] b = LayoutOf(request.ubid);
            if (b != null)
            {
                b[1] = request.x;
                b[2] = request.y;
                SaveTown();
            }
        }
        return null;
    }

    // An upgrade starts when the building and the hut are the town's and neither is at work.
    private SprotoTypeBase AnswerUpgrade(byte[] data, int offset)
    {
        UpgradeBuilding.request request = new UpgradeBuilding.request();
        request.init(data, offset);
        UpgradeBuilding.response response = new UpgradeBuilding.response();
        response.bid = request.bid;
        lock (mLock)
        {
            FinishUpgrades();
            long[] hut = LayoutOf(request.worker_bid);
            bool hutBusy = false;
            foreach (long[] upgrade in mUpgrades.Values)
            {
                hutBusy |= upgrade[0] == request.worker_bid;
            }
            if (LayoutOf(request.bid) == null || hut == null || hut[0] % 256 != (long)EBuildingType.Worker || hutBusy || mUpgrades.ContainsKey(request.bid))
            {
                response.code = 1;
                return response;
            }
            long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + mUpgradeSeconds;
            mUpgrades[request.bid] = new long[] { request.worker_bid, end };
            SaveTown();
            response.code = 0;
            response.timestamp = end;
        }
        return response;
    }

    // Upgrades whose time is up raise their building's level.
    private void FinishUpgrades()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        foreach (long bid in new List<long>(mUpgrades.Keys))
        {
            if (mUpgrades[bid][1] <= now)
            {
                long[] b = LayoutOf(bid);
                if (b != null)
                {
                    b[3]++;
                }
                mUpgrades.Remove(bid);
                SaveTown();
            }
        }
    }

    // The huts at work, as the town load sends them.
    private Dictionary<long, town.WorkerDorm> WorkerDorms()
    {
        Dictionary<long, town.WorkerDorm> dorms = new Dictionary<long, town.WorkerDorm>();
        foreach (KeyValuePair<long, long[]> upgrade in mUpgrades)
        {
            town.WorkerDorm dorm = new town.WorkerDorm();
            dorm.bid = upgrade.Value[0];
            dorm.working_bid = upgrade.Key;
            dorm.timestamp = upgrade.Value[1];
            dorms[dorm.bid] = dorm;
        }
        return dorms;
    }
}
