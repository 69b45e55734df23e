// Stand-in for the game server's keeping of the player's daily and town extras: the day's quests and
// the promotional package (in the activity load), the month cards, the level package, the city
// factors, the purchase history, the formations and the town's techs (in the town message), from
// the "player" part of town.json and then from what the client reports, kept with the player's state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using Sproto;
using SprotoType;

/// <summary>
/// The kept extras. The daily quests' progress (306, 307) keeps its status; the promotional package
/// report (1543) and the level package (1508) keep the package and its start; a month card's reward
/// (2100) keeps its time; a saved formation (701) is kept by its id, and using one (703) makes it
/// the one in use and moves the town's buildings to its places; a collect (1232) keeps the
/// currencies of its checksum. NewDay gives the day's quests anew.
/// </summary>
public partial class GameServer
{
    public const int REFRESH_DAILY_QUEST_ID = 306;
    public const int CLAIM_DAILY_QUEST_ID = 307;
    public const int SAVE_LAYOUT_ID = 701;
    public const int USE_LAYOUT_ID = 703;
    public const int MONTH_CARD_REWARD_ID = 2100;

    /// <summary>
    /// Sets a part of the player's state as the server would hold it, by its name in the data
    /// file's "player" part (for example "month_cards" or "gift_package"), from its JSON text; an
    /// account created later starts with it too.
    /// </summary>
    public void SetState(string name, string json)
    {
        lock (mLock)
        {
            JsonNode data = JsonNode.Parse(mPlayerData);
            data[name] = JsonNode.Parse(json);
            mPlayerData = data.ToJsonString();
            mPlayer[name] = JsonNode.Parse(json);
            SavePlayer();
        }
    }

    /// <summary>
    /// A part of the player's state as JSON text (see SetState).
    /// </summary>
    public string State(string name)
    {
        lock (mLock)
        {
            return Kept(name).ToJsonString();
        }
    }

    // The kept part; a state saved before it was kept takes the data file's.
    private JsonNode Kept(string name)
    {
        if (mPlayer[name] == null)
        {
            mPlayer[name] = JsonNode.Parse(mPlayerData)[name].DeepClone();
        }
        return mPlayer[name];
    }

    partial void LoadKept(JsonElement root)
    {
        mChecksums[(int)EServerMsgId.LC_TOWN_COLLECT] = (d, o) => Decode<MultiCollect.request>(d, o).checksum;
        mAnswers[REFRESH_DAILY_QUEST_ID] = (d, o) => KeepQuests(Decode<RefeshDailyQuest.request>(d, o).status);
        mAnswers[CLAIM_DAILY_QUEST_ID] = (d, o) => KeepQuests(Decode<ClaimDailyQuest.request>(d, o).status);
        mAnswers[(int)ECaslteProtoID.PT_CR_REFESH_VP] = (d, o) =>
        {
            RefeshVp.request request = Decode<RefeshVp.request>(d, o);
            lock (mLock)
            {
                // Open, USL, UPC, effective, template, start, end of the pause.
                JsonArray package = Kept("gift_package").AsArray();
                package[3] = 1L;
                package[4] = request.pay_tid;
                package[5] = Now;
                SavePlayer();
            }
            return null;
        };
        mAnswers[(int)EServerMsgId.LC_REFRESH_LEVEL_VP] = (d, o) =>
        {
            RefeshVp.request request = Decode<RefeshVp.request>(d, o);
            lock (mLock)
            {
                JsonNode personal = Kept("personal");
                personal["pay_vp_level_id"] = request.pay_tid;
                personal["pay_vp_level_start"] = Now;
                personal["pay_vp_level_end"] = Now + (long)Kept("level_package_seconds");
                personal["pay_vp_level_vaild"] = 1L;
                SavePlayer();
            }
            return null;
        };
        mAnswers[MONTH_CARD_REWARD_ID] = (d, o) =>
        {
            GetMonthCardReward.request request = Decode<GetMonthCardReward.request>(d, o);
            lock (mLock)
            {
                JsonNode card = Kept("month_cards")[request.type.ToString()];
                if (card != null)
                {
                    card["reward_time"] = request.time;
                    SavePlayer();
                }
            }
            return null;
        };
        mAnswers[SAVE_LAYOUT_ID] = (d, o) =>
        {
            SaveLayout.request request = Decode<SaveLayout.request>(d, o);
            lock (mLock)
            {
                town.LayoutProfile profile = new town.LayoutProfile { id = request.layout_id, layout = request.layout ?? new Dictionary<long, town.BuildingProfile>() };
                Kept("layout_ext")["profiles"][request.layout_id.ToString()] = ToJson(profile);
                UseFormation();
                SavePlayer();
            }
            return null;
        };
        mAnswers[USE_LAYOUT_ID] = (d, o) =>
        {
            UseLayout.request request = Decode<UseLayout.request>(d, o);
            lock (mLock)
            {
                Kept("layout_ext")["current"] = request.layout_id;
                UseFormation();
                SavePlayer();
            }
            return null;
        };
        UseFormation();
    }

    private SprotoTypeBase KeepQuests(string status)
    {
        lock (mLock)
        {
            Kept("daily_quests")["status"] = status ?? string.Empty;
            SavePlayer();
        }
        return null;
    }

    // The town's buildings stand where the formation in use places them.
    private void UseFormation()
    {
        JsonNode ext = Kept("layout_ext");
        JsonNode profile = ext["profiles"][((long)ext["current"]).ToString()];
        if (profile == null)
        {
            return;
        }
        foreach (KeyValuePair<string, JsonNode> b in profile["layout"].AsObject())
        {
            long[] building = LayoutOf(long.Parse(b.Key));
            if (building != null)
            {
                building[1] = (long)b.Value["x"];
                building[2] = (long)b.Value["y"];
            }
        }
        KeepTown();
    }

    // The day's quests, anew: none done, to refresh at the day's end.
    private stat.DailyQuests NewDayQuests()
    {
        Kept("daily_quests")["status"] = string.Empty;
        SavePlayer();
        return DailyQuests();
    }

    private stat.DailyQuests DailyQuests()
    {
        stat.DailyQuests quests = FromJson<stat.DailyQuests>(Kept("daily_quests"));
        quests.refresh_time = DaySeconds - Now % DaySeconds;
        quests.recv_time = Today;
        return quests;
    }

    partial void FillActivity(LoadActivity.response load)
    {
        List<long> package = new List<long>();
        foreach (JsonNode value in Kept("gift_package").AsArray())
        {
            package.Add((long)value);
        }
        load.gift_package = package;
        load.daily_quests = DailyQuests();
    }

    partial void FillKept(town.Town result)
    {
        lock (mLock)
        {
            result.month_cards = FromJson<Dictionary<long, town.MonthCard>>(Kept("month_cards"));
            result.personal = FromJson<town.Personal>(Kept("personal"));
            result.factors = FromJson<town.Factors>(Kept("factors"));
            result.purchase_payed = FromJson<Dictionary<long, town.Item>>(Kept("purchase_payed"));
            result.layout_ext = FromJson<town.LayoutExt>(Kept("layout_ext"));
            result.profile_ext = FromJson<town.TownProfileExt>(Kept("profile_ext"));
        }
    }

    private static T FromJson<T>(JsonNode node)
    {
        return (T)FromJson(node, typeof(T));
    }

    // A message from JSON named as its fields: numbers, texts, lists of numbers, messages and
    // maps of messages by number.
    private static object FromJson(JsonNode node, Type type)
    {
        if (type == typeof(long))
        {
            return (long)node;
        }
        if (type == typeof(string))
        {
            return (string)node;
        }
        if (type == typeof(List<long>))
        {
            return node.AsArray().GetValues<long>().ToList();
        }
        if (typeof(IDictionary).IsAssignableFrom(type))
        {
            IDictionary map = (IDictionary)Activator.CreateInstance(type);
            foreach (KeyValuePair<string, JsonNode> entry in node.AsObject())
            {
                map[long.Parse(entry.Key)] = FromJson(entry.Value, type.GetGenericArguments()[1]);
            }
            return map;
        }
        object message = Activator.CreateInstance(type);
        foreach (KeyValuePair<string, JsonNode> field in node.AsObject())
        {
            PropertyInfo property = type.GetProperty(field.Key);
            property.SetValue(message, FromJson(field.Value, property.PropertyType));
        }
        return message;
    }

    private static JsonNode ToJson(object value)
    {
        if (value is long number)
        {
            return number;
        }
        if (value is IDictionary map)
        {
            JsonObject entries = new JsonObject();
            foreach (DictionaryEntry entry in map)
            {
                entries[entry.Key.ToString()] = ToJson(entry.Value);
            }
            return entries;
        }
        JsonObject fields = new JsonObject();
        foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            object field = property.GetValue(value);
            if (property.PropertyType != typeof(bool) && field != null)
            {
                fields[property.Name] = ToJson(field);
            }
        }
        return fields;
    }
}
