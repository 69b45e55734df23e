// Stand-in for the game server's purchases: the goods of each pay row in town.json ("pay"), given to the account when a paid product is settled, the crystals the order query reports, the welfare packs bought, and the shop's buys; kept with the player's state.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Sproto;
using SprotoType;

/// <summary>
/// A product whose receipt was accepted (1901) is settled once by the settlement (1544): its pay
/// row's crystals join the player's currencies and wait for the order query (1902), which answers
/// them once; a row's worker puts a worker hut in the town; its payment score counts toward the
/// payment-score gifts; a month card's row starts or lengthens the card; every product's count of
/// purchases is kept; a row of a welfare pack (1 or 2) marks the pack bought in the welfare
/// state. A shop buy (1931) keeps the currencies it reports, and the summon keys of the bought
/// ShopTemplate row join the player's keys.
/// </summary>
public partial class GameServer
{
    private readonly Dictionary<long, JsonElement> mPayRows = new Dictionary<long, JsonElement>();
    private readonly List<long> mPaid = new List<long>();
    private long mCreditedCrystal;

    partial void LoadPay(JsonElement root)
    {
        foreach (JsonProperty row in root.GetProperty("pay").EnumerateObject())
        {
            mPayRows[long.Parse(row.Name)] = row.Value.Clone();
        }
        foreach (JsonNode tid in WelfarePayed())
        {
            MarkWelfare((long)tid);
        }
        if (mPlayer["payment_score"] != null)
        {
            AddScore((long)mPlayer["payment_score"]);
        }
        mChecksums[(int)EServerMsgId.LC_SHOP_BUY] = (d, o) => Decode<ShopBuy.request>(d, o).checksum;
        mAnswers[(int)EServerMsgId.LC_SHOP_BUY] = (d, o) =>
        {
            string item = ConfigCell("ShopTemplate", "TemplateID", Decode<ShopBuy.request>(d, o).template_id.ToString(), "Item");
            string[] parts = item != null ? item.Split(',') : new string[0];
            int kind = parts.Length == 2 ? CurrencyOf(long.Parse(parts[0])) - ECurrencyType.SummonKey_1 : -1;
            if (kind >= 0 && kind < 3)
            {
                lock (mLock)
                {
                    SummonKeys()[kind] = (long)SummonKeys()[kind] + long.Parse(parts[1]);
                    SavePlayer();
                }
            }
            return null;
        };
        mAnswers[(int)ECaslteProtoID.PT_CR_ADJUSTVP] = Settle;
        mAnswers[(int)EServerMsgId.LC_ORDER_QUERY] = (d, o) =>
        {
            lock (mLock)
            {
                OrderQuery.response query = new OrderQuery.response { crystal = mCreditedCrystal };
                mCreditedCrystal = 0;
                return query;
            }
        };
    }

    partial void Paid(string productId)
    {
        long tid;
        if (long.TryParse(productId, out tid))
        {
            mPaid.Add(tid);
        }
    }

    private SprotoTypeBase Settle(byte[] data, int offset)
    {
        AdjustVp.request request = Decode<AdjustVp.request>(data, offset);
        JsonElement row;
        lock (mLock)
        {
            if (!mPaid.Remove(request.pay_tid) || !mPayRows.TryGetValue(request.pay_tid, out row))
            {
                return null;
            }
            JsonElement value;
            if (row.TryGetProperty("crystal", out value))
            {
                mPlayer["currencies"]["crystal"] = (long)mPlayer["currencies"]["crystal"] + value.GetInt64();
                mCreditedCrystal += value.GetInt64();
            }
            if (row.TryGetProperty("worker", out value))
            {
                AddWorkerHut();
            }
            if (row.TryGetProperty("score", out value))
            {
                mPlayer["payment_score"] = (mPlayer["payment_score"] != null ? (long)mPlayer["payment_score"] : 0) + value.GetInt64();
                AddScore(value.GetInt64());
            }
            if (row.TryGetProperty("welfare", out value))
            {
                WelfarePayed().Add(request.pay_tid);
                MarkWelfare(request.pay_tid);
            }
            if (row.TryGetProperty("month_card", out value))
            {
                // A month card runs thirty days from now, or from the end of the one still running.
                JsonNode card = Kept("month_cards")[value.ToString()];
                long from = card != null && (long)card["expiry_time"] > Now ? (long)card["expiry_time"] : Now;
                Kept("month_cards")[value.ToString()] = new JsonObject { ["type"] = value.GetInt64(), ["expiry_time"] = from + 2592000, ["reward_time"] = card != null ? (long)card["reward_time"] : 0L };
            }
            JsonNode bought = Kept("purchase_payed")[request.pay_tid.ToString()];
            Kept("purchase_payed")[request.pay_tid.ToString()] = new JsonObject { ["id"] = request.pay_tid, ["count"] = (bought != null ? (long)bought["count"] : 0L) + 1 };
            SavePlayer();
        }
        return null;
    }

    // The welfare packs bought, kept with the player (a new player has none).
    private JsonArray WelfarePayed()
    {
        if (mPlayer["welfare_payed"] == null)
        {
            mPlayer["welfare_payed"] = new JsonArray();
        }
        return mPlayer["welfare_payed"].AsArray();
    }

    // A pack of the first-pay offers (welfare 1) or of the event offers (welfare 2) shows as bought.
    private void MarkWelfare(long tid)
    {
        JsonElement row;
        if (!mPayRows.TryGetValue(tid, out row))
        {
            return;
        }
        string id = tid.ToString();
        if (row.GetProperty("welfare").GetInt64() == 1)
        {
            mWelfare.welfare_1_payed = mWelfare.welfare_1_payed.Length > 0 ? mWelfare.welfare_1_payed + "," + id : id;
        }
        else
        {
            mWelfare.welfare_2_payed.Add(id);
        }
    }

    // The payment score counts for the time-limited and the lasting payment-score gifts.
    private void AddScore(long score)
    {
        mWelfare.welfare_3_exp += score;
        mWelfare.welfare_4_exp += score;
    }

    // A new worker hut (building type 6) on the next free place of the town's third column.
    private void AddWorkerHut()
    {
        long next = 0;
        long y = 0;
        foreach (long[] b in mLayout)
        {
            if (b[0] % 256 == (long)EBuildingType.Worker && b[0] / 256 > next)
            {
                next = b[0] / 256;
            }
            if (b[1] == 2 && b[2] >= y)
            {
                y = b[2] + 1;
            }
        }
        mLayout.Add(new long[] { (next + 1) * 256 + (long)EBuildingType.Worker, 2, y, 1 });
        KeepTown();
    }
}
