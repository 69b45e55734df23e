/*
 * Keeps the client's view of a timed world boss event: its activity, declare and cooldown
 * deadlines, the declare count, the boss's HP and the player's best scores. OnBossNotify rebuilds
 * the timers from server timestamps, SendDeclareBoss starts a war locally at once, and GetState
 * derives the current phase from those timers. An attack goes through Challenge and then
 * OnStartBoss, which reshapes the received town, stores its id and rule, fires the callback and
 * deducts the cost; SendEndBoss reports the score with that id. OnBossInfoEvent signals declare or
 * HP changes.
 */
using System;
using System.Collections.Generic;
using Sproto;
using SprotoType;
using UnityEngine;
using System.Linq;

/// <summary>
/// 世界Boss
/// </summary>
public class ChallengeWorldBoss
{
    public event Action OnBossInfoEvent;

    public double HpRewardAdd
    {
        get
        {
            // The config function gets the HP divided by 100 and must return a boxed double, since
            // the unboxing cast throws for any other type.
            return (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetBossRewardPercent.ToString(),
                new object[] { (BossHp / 100.0f) });
        }
    }

    public int Reward(int reward)
    {
        // Scales a base reward by that percentage and truncates: base 200 at 50 gives 100, and at
        // 33.3 gives 66.
        return (int)(reward * (HpRewardAdd / 100.0));
    }

    private int mTownID;            // 世界Boss的地形ID
    private int mActivityEndTime;   // 世界Boss结果时间
    private int mDeclareEndTime;    // 宣战截至时间
    private int mMaxDeclareCount;   // 每场宣战最大限制次数
    private int mDeclareCoolTimeLen;// 每次征战的时间（当出现结算的时候距离上一场战争的cd）
    private int mFightTimeLen;      // 征服世界Boss时间
    private int mScore;             // 得分
    private int mDeclareCount;      // 宣战次数
    /// <summary>
    /// Absolute deadlines compared with GameSystemTime; OnBossNotify leaves them at 0 when no war
    /// is running or no cooldown is pending.
    /// </summary>
    private int mWarEndTime;
    private int mDeclareCoolEndTime;
    private int mBossHp;
    private List<long> mScoreList;

    private System.Action<bool> mAction;

    public const int MaxRecordScore = 5;

    public bool IsInBossWar
    {
        get
        {
            // True in a world boss battle or in a replay of one, judged by the current settlement;
            // false when there is no settlement.
            return (null != GameApp.BattleSystem.Context.Settlement
                && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                    || (null != GameApp.BattleSystem.Context.Settlement
                        && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Replay
                        && GameApp.BattleSystem.ReplayBattleTpye == EBattleType.WorldBoss);
        }
    }

    public int BossHp { get { return mBossHp; } }
    public List<long> BossScoreList { get { return mScoreList; } }
    public int TotalScore
    {
        get
        {
            if (null == mScoreList) { return 0; }
            int totalScore = 0;
            foreach (var score in mScoreList)
            {
                // Each long score is narrowed to int before it is summed.
                totalScore += (int)score;
            }
            return totalScore;
        }
    }

    private fight.BossRule mBossRule;
    public fight.BossRule BossRule { get { return mBossRule; } }

    public int Score
    {
        get
        {
            return mScore;
        }
    }

    public int DeclareCount
    {
        get
        {
            return mDeclareCount;
        }
    }

    public int DeclareMaxCount
    {
        get
        {
            return mMaxDeclareCount;
        }
    }

    public int ActivityEndTimeLeft
    {
        get
        {
            return mActivityEndTime - GameApp.GameSystemTime;
        }
    }

    public int DeclareEndTimeLeft
    {
        get
        {
            return mDeclareEndTime - GameApp.GameSystemTime;
        }
    }

    public int WarEndTimeLeft
    {
        get
        {
            return mWarEndTime - GameApp.GameSystemTime;
        }
    }

    public int DeclareCoolEndTimeLeft
    {
        get
        {
            return mDeclareCoolEndTime - GameApp.GameSystemTime;
        }
    }

    public bool IsOpen
    {
        get
        {
            // The event counts as open only when the activity has not expired and the palace level
            // reaches the world boss icon's start level.
            var isValid = GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.WorldBoss);
            return (mActivityEndTime > GameApp.GameSystemTime && isValid);
        }
    }

    public bool IsInvalidWar
    {
        get
        {
            // Exceeds, not reaches: with a max of 3, a count of 3 is still valid, and only a
            // fourth declare marks the war invalid.
            return mDeclareCount > mMaxDeclareCount;
        }
    }

    public void OnBossNotify(SprotoTypeBase message)
    {
        if (null == message) { return; }
        BossNotify.request param = message as BossNotify.request;

        if (null == param || null == param.boss || null == param.user)
        {
            return;
        }

        mActivityEndTime = (int)param.boss.boss_end_ts;
        mDeclareEndTime = (int)param.boss.declare_end_ts;
        mMaxDeclareCount = (int)param.boss.declare_limit_num;
        mDeclareCoolTimeLen = (int)param.boss.declare_cd_time;
        mFightTimeLen = (int)param.boss.fight_cd_time;
        mScore = (int)param.user.score;
        mDeclareCount = (int)param.user.declare_num;

        // Both deadlines are reset first so that any branch not setting one leaves it at 0 rather
        // than a stale value.
        mWarEndTime = 0;
        mDeclareCoolEndTime = 0;

        // Status 0 takes the no-running-war path: the cooldown runs from the last fight's end, or
        // is absent when there was no fight.
        if (param.user.status == 0)
        {
            if (param.user.fight_last_end_ts == 0)
            {
                mDeclareCoolEndTime = 0;
            }
            else
            {
                mDeclareCoolEndTime = (int)(param.user.fight_last_end_ts + param.boss.declare_cd_time);
            }
        }
        else
        {
            // For a running war, a start of 1000, fight_cd_time 600 and declare_cd_time 300 give a
            // war end of 1600 and a cooldown end of 1900.
            mWarEndTime = (int)(param.user.fight_cur_start_ts + param.boss.fight_cd_time);
            mDeclareCoolEndTime = mWarEndTime + mDeclareCoolTimeLen;
            Debug.Log("WarEndTime: " + mWarEndTime);
            Debug.Log("fight_cur_start_ts: " + param.user.fight_cur_start_ts);
            Debug.Log("fight_cd_time: " + param.boss.fight_cd_time);
        }
    }

    public void SendDeclareBoss()
    {
        // Timers, count and score list change at once without waiting for the reply; OnDeclareBoss
        // only logs a refusal and leaves them as set here.
        GameApp.SendToServer(null, (int)EServerMsgId.LC_BOSS_DECLARE);
        mWarEndTime = GameApp.GameSystemTime + mFightTimeLen;
        mDeclareCoolEndTime = mWarEndTime + mDeclareCoolTimeLen;
        mDeclareCount++;
        // A new war starts from an empty score list, while mScore keeps its running total.
        if (null != mScoreList) { mScoreList.Clear(); }

        if (null != OnBossInfoEvent) { OnBossInfoEvent(); }
    }

    public void OnDeclareBoss(SprotoTypeBase message)
    {
        DeclareBoss.response param = message as DeclareBoss.response;

        if (null == param)
        {
            return;
        }

        if (param.ok == 1)
        {
            Debug.LogError("Time is error, cant declare boss");
            return;
        }
    }

    public void Challenge(Action<bool> action)
    {
        mAction = action;
        SendStartBoss();
    }

    public void SendStartBoss()
    {
        StartBoss.request param = new StartBoss.request();
        GameApp.SendToServer(param, (int)EServerMsgId.LC_TOWN_STARTBOSS);
    }

    private void ReplayBuilding(town.Town town)
    {
        foreach (var building in town.layout.Values)
        {
            // The low byte of the building id selects the config entry; a config level above 0
            // overrides the stored level, and 0 or less keeps it.
            var buildingId = (int)(building.bid % 256);
            var level = (double)GameApp.InvokeFunction(EClientConfig_FuncName.WorldBossBuildingLevel.ToString(), new object[] { buildingId, GameApp.GameWorld.PlayerTown.PalaceLevel });
            if (level > 0)
            {
                building.level = (int)level;
            }
        }
    }

    private void AddStairs(town.Town town)
    {
        long endId = 0;

        // Finds the largest id whose low byte is 121; if there is none, endId stays 0.
        foreach (var building in town.layout.Values)
        {
            if (building.bid % 256 == 121 && building.bid > endId)
            {
                endId = building.bid;
            }
        }

        SprotoType.town.BuildingProfile addfirst = new SprotoType.town.BuildingProfile();
        // Adding 256 and 512 keeps the low byte. Both new buildings therefore share it and, being
        // above the largest such id, cannot clash with one. With no match the ids are 256 and 512.
        addfirst.bid = endId + 256;
        addfirst.x = 5;
        addfirst.y = 5;
        addfirst.level = 1;
        town.layout.Add(addfirst.bid, addfirst);

        SprotoType.town.BuildingProfile addsecond = new SprotoType.town.BuildingProfile();
        addsecond.bid = endId + 512;
        addsecond.x = 6;
        addsecond.y = 5;
        addsecond.level = 1;
        town.layout.Add(addsecond.bid, addsecond);
    }

    private NpcReward GetCost()
    {
        // cost
        var costString = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetWorldBossSingleBattleCost.ToString(), new object[] { });
        // The cost is read from a config string on every call, so IsEnoughCost and ReductCost
        // check and charge the same value.
        var npcResource = new NpcReward(costString);
        return npcResource;
    }
    
    private void ReductCost()
    {
        GameApp.GameWorld.PlayerTown.ReductResources(GetCost());
    }

    public bool IsEnoughCost()
    {
        return GameApp.GameWorld.PlayerTown.IsEnoughCurrency(GetCost());
    }

    public void OnStartBoss(SprotoTypeBase message)
    {
        StartBoss.response param = message as StartBoss.response;

        if (null == param)
        {
            return;
        }

        // ok == 1 means the start failed: the waiting curtain hears of it and no cost is taken.
        if (param.ok == 1)
        {
            Debug.LogError("cant start boss");
            if (null != mAction)
            {
                mAction(false);
                mAction = null;
            }
            return;
        }

        // Kept for SendEndBoss, which reports the score against this town.
        mTownID = (int)param.town_id;

        // repalce
        ReplayBuilding(param.town);
        // Levels are rewritten before the two extra buildings are added, so the added ones keep
        // level 1 whatever the config says.
        AddStairs(param.town);

        // These theme values are overwritten on every boss town, whatever the server sent.
        param.town.profile.castle_theme.castle_bg = 101;
        param.town.profile.castle_theme.castle_skin = 101;
        param.town.profile.castle_theme.castle_skin_on = 0;
        param.town.profile.castle_theme.castle_bg_on = 0;

        Town town = new Town();
        town.LoadTownInfo(param.town);
        GameApp.GameWorld.mEnemyTown = town;
        mBossRule = param.rule;

        // Cost is charged only when a callback was waiting, and after that callback runs.
        if (null != mAction)
        {
            mAction(true);
            mAction = null;

            ReductCost();
        }
    }

    /// <summary>
    /// 完成Boss挑战
    /// </summary>
    public void SendEndBoss(int score)
    {
        EndBoss.request param = new EndBoss.request()
        {
            town_id = mTownID,
            score = score
        };

        GameApp.SendToServer(param, (int)EServerMsgId.LC_TOWN_ENDBOSS);
    }

    public void AddBossScore(int score)
    {
        if (null == mScoreList) { mScoreList = new List<long>(); }
        // At most five scores are kept; until the list is full, every score is stored and added to
        // mScore.
        if (mScoreList.Count < MaxRecordScore)
        {
            mScoreList.Add(score);
            mScore += score;
            return;
        }

        // 去除最少的分数
        var minScore = int.MaxValue;
        foreach (var bossScore in mScoreList)
        {
            if (bossScore < minScore)
            {
                minScore = (int)bossScore;
            }
        }

        // A full list swaps its lowest score for a higher one: [10,20,30,40,50] with 35 becomes
        // [20,30,40,50,35] and mScore rises by 25. A score equal to the lowest is dropped.
        if (score > minScore)
        {
            mScoreList.Remove(minScore);
            mScoreList.Add(score);
            mScore += score - minScore;
        }
    }

    /// <summary>
    /// 结束战争
    /// </summary>
    public void EndWar()
    {
    }

    public enum State
    {
        Unkown = 0,
        UnDeclare = 1,
        Declared = 2,
        DeclareCD = 3,
        CalcResult = 4,
        ActivityEnd = 5,
    }

    public State GetState()
    {
        var now = GameApp.GameSystemTime;

        // Checks run in this order, so an ended activity outranks everything and a running war
        // outranks the declare deadline. Example: now 1700, war end 1600, declare end 5000 and
        // cooldown end 1900 give DeclareCD. Unkown is never returned.
        if (now > mActivityEndTime)
        {
            return State.ActivityEnd;
        }
        else if (now < mWarEndTime)
        {
            return State.Declared;
        }
        else if (now > mDeclareEndTime)
        {
            return State.CalcResult;
        }
        else if (now < mDeclareCoolEndTime)
        {
            return State.DeclareCD;
        }
        else
        {
            return State.UnDeclare;
        }
    }

    public void SendQueryBossHp()
    {
        GameApp.SendToServer(null, (int)EServerMsgId.LC_BOSS_HP_QUERY);
    }

    public void OnQueryBossHp(SprotoTypeBase message)
    {
        QueryBossHp.response param = message as QueryBossHp.response;

        if (null == param)
        {
            return;
        }

        mBossHp = (int)param.boss_hp;
        // The response's list is adopted by reference, so later AddBossScore calls modify that
        // same list.
        mScoreList = param.scores;

        if (null != OnBossInfoEvent) { OnBossInfoEvent(); }
    }
}
