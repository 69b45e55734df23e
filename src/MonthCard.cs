/*
 * Tracks the player's month cards as a lazily created singleton keyed by card type, loaded from
 * server data with Init and added locally by OnPruchase. Every change, and every Update call, runs
 * RefreshTime. RefreshTime drops cards whose expiry has passed and then rebuilds the summed bonus
 * fields from each card's template. MonthCard holds expiry and last-reward timestamps in seconds
 * and derives day counts from GameApp.GameSystemTime. Its Receive grants the daily resources and
 * notifies the server.
 */
using SprotoType;
using System;
using System.Collections.Generic;

public class MonthCardManager
{
    static MonthCardManager _Ins;

    public static MonthCardManager Ins
    {
        get
        {
            if (_Ins == null)
            {
                _Ins = new MonthCardManager();
            }
            return _Ins;
        }
    }

    /// <summary>
    /// Keyed by card id, so at most one card per type is held; Init and OnPruchase both rely on
    /// this.
    /// </summary>
    Dictionary<int, MonthCard> m_month_cards = new Dictionary<int, MonthCard>();

    /// <summary>
    /// Fractional bonuses (template percent divided by 100) summed over all held cards;
    /// RefreshAddition rebuilds them from zero each time.
    /// </summary>
    public float BattleRewardAddition;
    public float MonsterTrainingAddition;
    public float MagicRecoverAddition;
    public float BuildingProduceRateAddition;

    public MonthCardManager()
    {
    }

    public MonthCard Get(int id)
    {
        if (m_month_cards.ContainsKey(id))
        {
            return m_month_cards[id];
        }
        return null;
    }

    public void Init(Dictionary<long, town.MonthCard> month_cards)
    {
        // Clearing first drops any card missing from the server snapshot; Add throws if two
        // entries share a type.
        m_month_cards.Clear();

        foreach (var card in month_cards.Values)
        {
            var month_card = new MonthCard(card);
            m_month_cards.Add(month_card.id, month_card);

            UnityEngine.Debug.Log(month_card);
        }

        RefreshTime();
    }

    /// <summary>
    /// True only if some card has at least one whole day left, so a card with under 24 hours
    /// remaining counts as 0 days here even though RefreshTime still keeps it.
    /// </summary>
    public bool IsEnableCards()
    {
        if (m_month_cards.Count > 0)
        {
            foreach (var card in m_month_cards.Values)
            {
                if (card.left_day > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void Update()
    {
        RefreshTime();
    }

    void RefreshAddition()
    {
        BattleRewardAddition = 0;
        MonsterTrainingAddition = 0;
        MagicRecoverAddition = 0;
        BuildingProduceRateAddition = 0;
        foreach (var card in m_month_cards.Values)
        {
            var template = MonthCardTemplate.GetTemplate(card.id);
            // Percent values become fractions and add up across cards: two cards giving 20 and 10
            // yield 0.3; non-positive values are skipped.
            if (template.MagicRecoverAddition > 0)
            {
                MagicRecoverAddition += (float)template.MagicRecoverAddition / 100f;
            }
            if (template.BattleRewardAddition > 0)
            {
                BattleRewardAddition += (float)template.BattleRewardAddition / 100f;
            }
            if (template.BuildingProduceRateAddition > 0)
            {
                BuildingProduceRateAddition += (float)template.BuildingProduceRateAddition / 100f;
            }
            if (template.MonsterTrainingAddition > 0)
            {
                MonsterTrainingAddition += (float)template.MonsterTrainingAddition / 100f;
            }
        }

        // Whenever any magic bonus is active, the magic room's PointRecoverTime is set to zero.
        if (MagicRecoverAddition > 0 && GameApp.GameWorld.PlayerTown.MagicRoom != null)
        {
            GameApp.GameWorld.PlayerTown.MagicRoom.PointRecoverTime = 0;
        }
    }

    public void OnPruchase(PayTemplate pay_template)
    {
        if (pay_template.MonthCardId > 0)
        {
            // A card already held is left unchanged, so its expiry does not move.
            if (!m_month_cards.ContainsKey(pay_template.MonthCardId))
            {
                var month_card = new MonthCard(pay_template.MonthCardId);
                m_month_cards.Add(month_card.id, month_card);
            }

            var template = MonthCardTemplate.GetTemplate(pay_template.MonthCardId);
            // Bonuses are recomputed with the new card before the month-card panel and the VIP
            // object are refreshed.
            RefreshTime();

            var ui_month_cards = (MonthCardsController)GameApp.GameGui.GetUI(EUiPanel.MonthCards);
            ui_month_cards.RefreshStatus();
            GameApp.GameWorld.PlayerTown.CreateVIPGameObject();
        }
    }

    public void RefreshTime()
    {
        // Removing an entry invalidates the enumerator, so after one removal the scan restarts
        // through recursion and returns; only the innermost call, which finds no expired card,
        // rebuilds the bonuses.
        foreach (var card in m_month_cards.Values)
        {
            if (card.expiry_time < GameApp.GameSystemTime)
            {
                m_month_cards.Remove(card.id);
                RefreshTime();
                return;
            }
        }
        RefreshAddition();
    }
}

public class MonthCard
{
    public int id;
    /// <summary>
    /// Seconds counted from a local-time epoch; reward_time holds the local midnight of the last
    /// claim.
    /// </summary>
    public int expiry_time;
    public int reward_time;

    public MonthCard(int _id)
    {
        id = _id;
        // Expiry falls on local midnight of the day 30 days ahead, so a new card lasts between 29
        // and 30 full days.
        expiry_time = zeroTsByTs(GameApp.GameSystemTime + 2592000);// 3600x24x30
        reward_time = zeroTsByTs(GameApp.GameSystemTime);
    }

    public MonthCard(town.MonthCard card)
    {
        id = (int)card.type;
        expiry_time = (int)card.expiry_time;
        reward_time = (int)card.reward_time;
    }

    public override string ToString()
    {
        return id + " " + expiry_time + "(" + TsToDateTime(expiry_time) + ") " + reward_time + "(" + TsToDateTime(reward_time) + ") " + GameApp.GameSystemTime + "(" + TsToDateTime(GameApp.GameSystemTime) + ")";
    }

    public int left_day
    {
        get
        {
            // Integer division truncates: 36 hours left gives 1, and anything under a day,
            // including a small negative remainder, gives 0.
            int day = (this.expiry_time - GameApp.GameSystemTime) / (3600 * 24);
            return day;
        }
    }

    public int next_time_left
    {
        get
        {
            // Seconds until one day after the last claim's midnight: 10 hours past that midnight
            // leaves 14 hours.
            return reward_time + 3600 * 24 - GameApp.GameSystemTime;
        }
    }

    public bool is_receive_today
    {
        get
        {
            // True from reward_time until exactly one day later, inclusive.
            return GameApp.GameSystemTime <= reward_time + 86400;
        }
    }

    public void Receive()
    {
        var template = MonthCardTemplate.GetTemplate(id);
        if (template.DailyRewardBlood > 0)
        {
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Blood1, template.DailyRewardBlood, true, "month_card");
        }
        if (template.DailyRewardCrystal > 0)
        {
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, template.DailyRewardCrystal, true, "month_card");
        }
        // Today's local midnight is stored, so the next window is measured from midnight rather
        // than from the claim moment.
        reward_time = zeroTsByTs(GameApp.GameSystemTime);

        GameApp.SendToServer(new SprotoType.GetMonthCardReward.request
        {
            type = id,
            time = GameApp.GameSystemTime,
        }, 2100);
    }

    /// <summary>
    /// Shifts the epoch into local time, adds ts seconds, drops the time of day and returns seconds
    /// from that local epoch; a timestamp 10 hours past local midnight returns a value 36000
    /// smaller.
    /// </summary>
    private int zeroTsByTs(long ts)
    {
        DateTime dateTime_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));//1970年
        TimeSpan toNow = new TimeSpan(ts * TimeSpan.TicksPerSecond);
        DateTime currentDateTime = dateTime_1970.Add(toNow);
        DateTime cnt_zero_date_time = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day);

        return Convert.ToInt32((cnt_zero_date_time - dateTime_1970).TotalSeconds);
    }

    /// <summary>
    /// The same local-epoch conversion without truncation, used only by ToString.
    /// </summary>
    private DateTime TsToDateTime(long ts)
    {
        DateTime dateTime_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));//1970年
        TimeSpan toNow = new TimeSpan(ts * TimeSpan.TicksPerSecond);
        DateTime currentDateTime = dateTime_1970.Add(toNow);
        return currentDateTime;
    }
}
