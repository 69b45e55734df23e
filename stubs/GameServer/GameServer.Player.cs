// Stand-in for the game server's player part: the player's level, experience, VIP and currencies
// (kept from each checksum the client reports), the other players' towns to search and visit, the
// campaign's rewards, the battle results and recordings (kept
// across restarts in a file beside the account's state), the account's lock and the connection
// reports the client sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using Sproto;
using SprotoType;

public partial class GameServer
{
    public const int UPDATE_COUNTRY_ID = 175;
    public const int DELAY_REPORT_ID = 1011;

    private static readonly string[] msCurrencies = { "crystal", "gold", "meat", "blood1", "blood2", "blood3", "blood4", "spirit", "hero_piece", "heart", "activity_point" };
    private static readonly ECurrencyType[] msCurrencyTypes = { ECurrencyType.Crystal, ECurrencyType.Gold, ECurrencyType.Meat, ECurrencyType.Blood1, ECurrencyType.Blood2, ECurrencyType.Blood3, ECurrencyType.Blood4, ECurrencyType.Spirit, ECurrencyType.HeroPiece, ECurrencyType.Heart, ECurrencyType.Activity_Point };

    // The player's state as saved: level, exp, vip_level, vip_point, flag_change_time,
    // the guild joined, currencies, replays (id to battle type and text), results and next_replay.
    private JsonObject mPlayer;
    private string mPlayerData;
    private readonly List<JsonElement> mOtherTowns = new List<JsonElement>();
    private readonly Dictionary<long, List<long[]>> mPveRewards = new Dictionary<long, List<long[]>>();
    private readonly List<long> mVipLevels = new List<long>();
    private readonly HashSet<string> mHeartsDone = new HashSet<string>();
    // The requests that carry the player's currencies, by id: how to read them.
    private readonly Dictionary<int, Func<byte[], int, common.Checksum>> mChecksums = new Dictionary<int, Func<byte[], int, common.Checksum>>();

    private string PlayerFile
    {
        get { return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(mStateFile)), "player.state.json"); }
    }

    partial void LoadPlayer(JsonElement root)
    {
        JsonElement data = root.GetProperty("player");
        mPlayerData = data.GetRawText();
        NewPlayer(File.Exists(PlayerFile) ? File.ReadAllText(PlayerFile) : mPlayerData);
        foreach (JsonElement town in data.GetProperty("towns").EnumerateArray())
        {
            mOtherTowns.Add(town.Clone());
        }
        foreach (JsonProperty level in data.GetProperty("pve_rewards").EnumerateObject())
        {
            List<long[]> gifts = new List<long[]>();
            foreach (JsonElement gift in level.Value.EnumerateArray())
            {
                gifts.Add(new long[] { gift.GetProperty("type").GetInt64(), gift.GetProperty("amount").GetInt64() });
            }
            mPveRewards[long.Parse(level.Name)] = gifts;
        }
        foreach (JsonElement points in data.GetProperty("vip_levels").EnumerateArray())
        {
            mVipLevels.Add(points.GetInt64());
        }

        mChecksums[(int)EServerMsgId.LC_TOWN_SEARCH_ENEMY] = (d, o) => Decode<TownSearch.request>(d, o).checksum;
        mChecksums[(int)EServerMsgId.LC_TOWN_END_WAR] = (d, o) => Decode<EndWar.request>(d, o).checksum;
        mChecksums[(int)EServerMsgId.LC_CASTLE_CHALLENGERESULT] = (d, o) => Decode<EndChallenge.request>(d, o).checksum;
        mChecksums[(int)EServerMsgId.JC_ENDJIMBATTLETABLE] = (d, o) => Decode<EndJim.request>(d, o).checksum;
        mChecksums[(int)GameApp.EGAME_SC_REQ_WARTAG.REQ_END_HERO_SAM] = (d, o) => Decode<EndHeroSam.request>(d, o).checksum;
        mChecksums[(int)ECaslteProtoID.PT_CS_REWARD_SHARE] = (d, o) => Decode<Share.request>(d, o).checksum;
        mChecksums[DAILY_SIGN_ID] = (d, o) => Decode<DailySign.request>(d, o).checksum;
        mChecksums[CLAIM_DAILY_QUEST_ID] = (d, o) => Decode<ClaimDailyQuest.request>(d, o).checksum;
        mChecksums[CLAIM_CONTINUE_SIGN_ID] = (d, o) => Decode<ClaimContinueSign.request>(d, o).checksum;

        mAnswers[(int)EServerMsgId.LC_TOWN_SEARCH_ENEMY] = (d, o) =>
        {
            TownSearch.request request = Decode<TownSearch.request>(d, o);
            TownSearch.response search = new TownSearch.response();
            JsonElement? found = OtherTown(request.uid, request.uid == 0);
            search.errcode = found.HasValue ? 0 : 1;
            if (found.HasValue)
            {
                search.uid = found.Value.GetProperty("uid").GetInt64();
                search.town = OtherTownMessage(found.Value);
            }
            return search;
        };
        mAnswers[(int)EServerMsgId.LC_TOWN_VISIT] = (d, o) =>
        {
            TownVisit.request request = Decode<TownVisit.request>(d, o);
            TownVisit.response visit = new TownVisit.response();
            JsonElement? found = OtherTown(request.uid, false);
            visit.errcode = found.HasValue || request.uid == mUid ? 0 : 1;
            visit.uid = request.uid;
            if (visit.errcode == 0)
            {
                visit.town = found.HasValue ? OtherTownMessage(found.Value) : BuildTown();
            }
            return visit;
        };
        mAnswers[(int)EServerMsgId.LC_SAVE_REPLAY] = (d, o) =>
        {
            SaveReplay.request request = Decode<SaveReplay.request>(d, o);
            SaveReplay.response save = new SaveReplay.response();
            save.local_id = request.HasLocal_id ? request.local_id : string.Empty;
            lock (mLock)
            {
                int next = (int)mPlayer["next_replay"];
                save.replay_id = mUid + "-" + next;
                mPlayer["next_replay"] = next + 1;
                mPlayer["replays"][save.replay_id] = new JsonObject { ["battle_type"] = request.battle_type, ["replay"] = request.replay };
                SavePlayer();
            }
            return save;
        };
        mAnswers[(int)EServerMsgId.LC_QUERY_REPLAY] = (d, o) =>
        {
            QueryReplay.request request = Decode<QueryReplay.request>(d, o);
            QueryReplay.response query = new QueryReplay.response();
            query.replay_id = request.HasReplay_id ? request.replay_id : string.Empty;
            lock (mLock)
            {
                JsonNode replay = mPlayer["replays"][query.replay_id];
                query.errcode = replay != null ? 0 : 1;
                if (replay != null)
                {
                    query.battle_type = (long)replay["battle_type"];
                    query.replay = (string)replay["replay"];
                }
            }
            return query;
        };
        mAnswers[(int)EServerMsgId.LC_BATTLE_RESULT] = (d, o) =>
        {
            BattleResult.request request = Decode<BattleResult.request>(d, o);
            lock (mLock)
            {
                // The result goes with the recording saved last.
                mPlayer["results"].AsArray().Add(new JsonObject
                {
                    ["uid"] = request.uid, ["battle_type"] = request.battle_type, ["star"] = request.star,
                    ["medal"] = request.medal, ["replay_id"] = mUid + "-" + ((int)mPlayer["next_replay"] - 1),
                });
                SavePlayer();
            }
            return null;
        };
        mAnswers[(int)EServerMsgId.LC_START_PVE] = (d, o) =>
        {
            StartPve.request request = Decode<StartPve.request>(d, o);
            StartPve.response start = new StartPve.response();
            List<long[]> gifts;
            start.errcode = mPveRewards.TryGetValue(request.level_id, out gifts) ? 0 : 1;
            start.gifts = new List<common.GiftReward>();
            foreach (long[] gift in gifts ?? new List<long[]>())
            {
                start.gifts.Add(new common.GiftReward { type = gift[0], amount = gift[1] });
            }
            return start;
        };
        mAnswers[(int)EServerMsgId.LC_BUY_VIP_POINT] = (d, o) =>
        {
            BuyVipPoint.request request = Decode<BuyVipPoint.request>(d, o);
            BuyVipPoint.response buy = new BuyVipPoint.response();
            lock (mLock)
            {
                JsonNode currencies = mPlayer["currencies"];
                long crystal = (long)currencies["crystal"];
                buy.errcode = request.point > 0 && request.crystal >= 0 && crystal >= request.crystal ? 0 : 1;
                if (buy.errcode == 0)
                {
                    currencies["crystal"] = crystal - request.crystal;
                    long points = (long)mPlayer["vip_point"] + request.point;
                    mPlayer["vip_point"] = points;
                    long level = 0;
                    while (level + 1 < mVipLevels.Count && points >= mVipLevels[(int)level + 1])
                    {
                        ++level;
                    }
                    mPlayer["vip_level"] = Math.Max(level, (long)mPlayer["vip_level"]);
                    SavePlayer();
                }
                buy.vip_level = (long)mPlayer["vip_level"];
                buy.vip_point = (long)mPlayer["vip_point"];
            }
            return buy;
        };
        mAnswers[(int)EServerMsgId.GC_FRIEND_HEART] = (d, o) =>
        {
            // A friend gets one heart from the player and gives one, once.
            FriendHeart.request request = Decode<FriendHeart.request>(d, o);
            FriendHeart.response heart = new FriendHeart.response();
            lock (mLock)
            {
                heart.errcode = mHeartsDone.Add(request.op + ":" + request.fb_id) ? 0 : 1;
            }
            return heart;
        };
        mAnswers[UPDATE_COUNTRY_ID] = (d, o) =>
        {
            // The flag changes once.
            UpdateCountry.request request = Decode<UpdateCountry.request>(d, o);
            lock (mLock)
            {
                if (request.update_type == 2)
                {
                    mPlayer["flag_change_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    SavePlayer();
                }
            }
            return null;
        };
    }

    // The player's state from its saved text, or from the data file's for a new player.
    private void NewPlayer(string text)
    {
        mPlayer = JsonNode.Parse(text).AsObject();
        mPlayer.Remove("towns");
        mPlayer.Remove("pve_rewards");
        mPlayer.Remove("vip_levels");
        if (mPlayer["replays"] == null)
        {
            mPlayer["replays"] = new JsonObject();
            mPlayer["results"] = new JsonArray();
            mPlayer["next_replay"] = 1;
        }
    }

    // A cell of the game's config sheet (Resources/GameConfig/<sheet>.datasheet, which the server
    // shares with the game): the column's cell of the row whose keyColumn is key, or null.
    private static string ConfigCell(string sheet, string keyColumn, string key, string column)
    {
        string[] lines = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "GameConfig", sheet + ".datasheet")).Replace("\r", string.Empty).Split('\n');
        List<string> header = new List<string>(lines[0].Split('\t'));
        int k = header.IndexOf(keyColumn);
        int c = header.IndexOf(column);
        foreach (string line in lines)
        {
            string[] cells = line.Split('\t');
            if (cells.Length > Math.Max(k, c) && cells[k] == key)
            {
                return cells[c];
            }
        }
        return null;
    }

    // The currency kind of a reward's id: up to 10000 the kind itself, else the item's kind.
    private static ECurrencyType CurrencyOf(long id)
    {
        return (ECurrencyType)(id <= 10000 ? id : long.Parse(ConfigCell("ClientItemTemplate", "TemplateID", id.ToString(), "CSubTypeID")));
    }

    // The name of a currency kind among the kept currencies, or null for a kind not kept there.
    private static string CurrencyName(ECurrencyType type)
    {
        int i = Array.IndexOf(msCurrencyTypes, type);
        return i < 0 ? null : msCurrencies[i];
    }

    private static T Decode<T>(byte[] data, int offset) where T : SprotoTypeBase, new()
    {
        T request = new T();
        request.init(data, offset);
        return request;
    }

    // Written whole and then moved in place, so a reader never sees half of it.
    private void SavePlayer()
    {
        string temp = PlayerFile + "." + Guid.NewGuid().ToString("N");
        File.WriteAllText(temp, mPlayer.ToJsonString());
        File.Move(temp, PlayerFile, true);
    }

    /// <summary>
    /// The player's currencies as the server keeps them: the data file's, then what the client
    /// reported last.
    /// </summary>
    public long Currency(string name)
    {
        lock (mLock)
        {
            return (long)mPlayer["currencies"][name];
        }
    }

    /// <summary>
    /// The battle results received, oldest first, each with the id of its recording.
    /// </summary>
    public List<string> Results
    {
        get
        {
            lock (mLock)
            {
                List<string> results = new List<string>();
                foreach (JsonNode result in mPlayer["results"].AsArray())
                {
                    results.Add(result.ToJsonString());
                }
                return results;
            }
        }
    }

    private bool mLocked;
    private readonly List<DelayReport.request> mDelayReports = new List<DelayReport.request>();

    /// <summary>
    /// The connection reports the client sent, oldest first.
    /// </summary>
    public List<DelayReport.request> DelayReports
    {
        get { lock (mLock) { return new List<DelayReport.request>(mDelayReports); } }
    }

    /// <summary>
    /// Whether the account is locked: each of its logins is told so first.
    /// </summary>
    public bool Locked
    {
        get { lock (mLock) { return mLocked; } }
        set { lock (mLock) { mLocked = value; } }
    }

    // A created account starts as the data file's player; the other requests keep the currencies
    // that they report with their checksum.
    partial void Received(int id, byte[] data, int offset)
    {
        if (id == PLATFORM_LOGIN_ID && Locked)
        {
            Push((int)EServerMsgId.LC_ACCOUNT_LOCK, new AccountLock.request());
        }
        if (id == DELAY_REPORT_ID)
        {
            lock (mLock)
            {
                mDelayReports.Add(Decode<DelayReport.request>(data, offset));
            }
            return;
        }
        if (id == CREATE_ID)
        {
            lock (mLock)
            {
                NewPlayer(mPlayerData);
                SavePlayer();
            }
            return;
        }
        Func<byte[], int, common.Checksum> read;
        if (!mChecksums.TryGetValue(id, out read))
        {
            return;
        }
        common.Checksum checksum = read(data, offset);
        if (checksum == null)
        {
            return;
        }
        long[] values = { checksum.crystal, checksum.gold, checksum.meat, checksum.blood1, checksum.blood2, checksum.blood3, checksum.blood4, checksum.spirit, checksum.hero_piece, checksum.heart, checksum.activity_point };
        lock (mLock)
        {
            for (int i = 0; i < msCurrencies.Length; i++)
            {
                mPlayer["currencies"][msCurrencies[i]] = values[i];
            }
            SavePlayer();
        }
    }

    // The player's part of the town message.
    partial void FillPlayer(town.Town result)
    {
        lock (mLock)
        {
            result.profile.level = (long)mPlayer["level"];
            result.profile.exp = (long)mPlayer["exp"];
            result.profile.vip_level = (long)mPlayer["vip_level"];
            result.profile.vip_point = (long)mPlayer["vip_point"];
            result.profile.flag_change_time = (long)mPlayer["flag_change_time"];
            result.profile.guild_id = mGuildId;
            result.checksum = Checksum(mPlayer["currencies"]);
        }
    }

    private static common.Checksum Checksum(JsonNode currencies)
    {
        common.Checksum checksum = new common.Checksum();
        Func<string, long> get = name => currencies[name] != null ? (long)currencies[name] : 0;
        checksum.crystal = get("crystal");
        checksum.gold = get("gold");
        checksum.meat = get("meat");
        checksum.blood1 = get("blood1");
        checksum.blood2 = get("blood2");
        checksum.blood3 = get("blood3");
        checksum.blood4 = get("blood4");
        checksum.spirit = get("spirit");
        checksum.hero_piece = get("hero_piece");
        checksum.heart = get("heart");
        checksum.activity_point = get("activity_point");
        return checksum;
    }

    // The other player's town with the uid; with anyone, the first one.
    private JsonElement? OtherTown(long uid, bool anyone)
    {
        foreach (JsonElement town in mOtherTowns)
        {
            if (anyone || town.GetProperty("uid").GetInt64() == uid)
            {
                return town;
            }
        }
        return null;
    }

    private static town.Town OtherTownMessage(JsonElement data)
    {
        town.Town result = new town.Town();
        result.profile = new town.TownProfile();
        result.profile.name = data.GetProperty("name").GetString();
        result.profile.level = data.GetProperty("level").GetInt64();
        result.profile.castle_level = data.GetProperty("castle_level").GetInt64();
        result.profile.castle_style = data.GetProperty("castle_style").GetInt64();
        result.profile.medal = data.TryGetProperty("medal", out JsonElement medal) ? medal.GetInt64() : 0;
        result.profile.castle_theme = new town.TownTheme();
        result.layout = new Dictionary<long, town.BuildingProfile>();
        foreach (JsonElement b in data.GetProperty("layout").EnumerateArray())
        {
            town.BuildingProfile bp = new town.BuildingProfile();
            bp.bid = b.GetProperty("bid").GetInt64();
            bp.x = b.GetProperty("x").GetInt64();
            bp.y = b.GetProperty("y").GetInt64();
            bp.level = b.GetProperty("level").GetInt64();
            result.layout[bp.bid] = bp;
        }
        result.checksum = Checksum(JsonNode.Parse(data.GetProperty("currencies").GetRawText()));
        return result;
    }
}
