/*
 * Runs a second star-ladder challenge that has an entry cost and a palace-level lock.
 * OnStartJimChallenge loads the server's end time and progress. Challenge keeps a one-shot
 * callback and sends the start request. OnSC_CHALLENGE sets up the enemy town for the current
 * level, reports success or failure to the callback, and deducts the level's cost on success.
 * SendEndChallenge reports the stars, and UpdateLevel pays out the tiers for newly earned stars
 * and advances the level at three stars.
 */
using Sproto;
using System;
using System.Text;
using SprotoType;

// jim挑战
public class ChallengeJim
{
    public NpcReward mReward = new NpcReward();         // 打下来的奖励

    private int mEndTime;                            // 结束时间
    public int mCurrentStar;                       // 当前星数 下一关这个值置0
    public int mCurrentLevel;                      // 当前的关卡
    public int mMaxLevel;                          // 最大关卡
    public bool mIsOpen;                          // 活动是否开启

    private Action<bool> mActionChallenge;

    public float mTimeLeft
    {
        get
        {
            int timeleft = mEndTime - GameApp.GameSystemTime;
            mIsOpen = timeleft > 0 ? true : false;
            return timeleft;
        }
    }

    public void OnStartJimChallenge(SprotoTypeBase msg)
    {
        if (null == msg) { return; }
        JimNotify.request param = (JimNotify.request)msg;

        mEndTime = (int)param.end_time;
        mCurrentStar = (int)param.star;
        mCurrentLevel = (int)param.level;
        mMaxLevel = (int)param.max_level;
        // mIsOpen is computed here once; after that, only reads of mTimeLeft refresh it.
        mIsOpen = mEndTime - GameApp.GameSystemTime > 0 ? true : false;
    }

    /// <summary>
    /// 开始挑战 h船长远征
    /// </summary>
    public void Challenge(Action<bool> action)
    {
        // A second call before the server answers replaces this callback, and the first caller
        // hears nothing.
        mActionChallenge = action;

        StartJim.request param = new StartJim.request();
        GameApp.SendToServer(param, (int)EServerMsgId.JC_STARTJIMBATTLETABLE);
    }

    /// <summary>
    /// 挑战成功
    /// </summary>
    public void OnSC_CHALLENGE(SprotoTypeBase msg)
    {
        if (null == msg) { return; }
        StartJim.response param = (StartJim.response)msg;

        // A refused start comes without a town: the waiting curtain hears of it and no cost is taken.
        if (!param.HasTown)
        {
            if (mActionChallenge != null)
            {
                mActionChallenge(false);
                mActionChallenge = null;
            }
            return;
        }

        Town town = new Town();

        var template = JimTreasureTemplate.GetTemplate(mCurrentLevel);
        param.town.profile.castle_style = template.CastleStyle;

        string cs_name_text = Localization.Get(template.CastleName);
        StringBuilder cs_buider = new StringBuilder();
        // The localized castle name acts as a format string, and any {0} in it receives the
        // server's town name.
        param.town.profile.name = cs_buider.AppendFormat(cs_name_text, param.town.profile.name).ToString();

        town.LoadTownInfo(param.town);
        GameApp.GameWorld.mEnemyTown = town;

        // Cost is taken only when a callback was waiting, and only after that callback runs; a
        // reply with no pending callback loads the town but charges nothing.
        if (mActionChallenge != null)
        {
            mActionChallenge(true);
            mActionChallenge = null;
            ReductCost();
        }
    }

    /// <summary>
    /// PVE第X关一共打了X星.
    /// </summary>
    public void SendEndChallenge(int star)
    {
        EndJim.request param = new EndJim.request()
        {
            star = star,
            checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
            op_id = GameWorld.NetOpId,
        };

        GameApp.SendToServer(param, (int)EServerMsgId.JC_ENDJIMBATTLETABLE);
    }

    /// <summary>
    /// 当前等级是否解锁
    /// </summary>
    public bool IsLocked()
    {
        var template = JimTreasureTemplate.GetTemplate(mCurrentLevel);
        // Locked while the player's palace level is below the template's requirement; since it
        // reads mCurrentLevel, after UpdateLevel advances it checks the next level.
        return GameApp.GameWorld.PlayerTown.PalaceLevel < template.PalaceLevel;
    }

    /// <summary>
    /// 消耗是否足够
    /// </summary>
    public bool IsEnoughCost()
    {
        var template = JimTreasureTemplate.GetTemplate(mCurrentLevel);
        // Checks the same template cost that ReductCost later deducts, so both depend on
        // mCurrentLevel being unchanged in between.
        return GameApp.GameWorld.PlayerTown.IsEnoughCurrency(template.GetCost());
    }

    /// <summary>
    /// 进攻时消耗
    /// </summary>
    public void ReductCost()
    {
        var template = JimTreasureTemplate.GetTemplate(mCurrentLevel);
        GameApp.GameWorld.PlayerTown.ReductResources(template.GetCost());
    }

    /// <summary>
    /// 当前打下来后的奖励
    /// </summary>
    private void SetReward(int nowStar, int beforeStar)
    {
        mReward.Clear();
        if (nowStar <= beforeStar) { return; }

        var template = JimTreasureTemplate.GetTemplate(mCurrentLevel);

        // No three-star bonus is added here: beforeStar 0 and nowStar 2 give GetReward(1) plus
        // GetReward(2).
        for (var i = beforeStar; i < nowStar; i++)
        {
            mReward.AddReward(template.GetReward(i + 1));
        }
    }

    /// <summary>
    /// 如果已开启,可以打开窗口
    /// </summary>
    public void OnEnterChallengeJim()
    {
        GameApp.GameGui.OpenUI(EUiPanel.ActivityCastleIntrude2);
    }

    /// <summary>
    /// 检查更新关卡信息
    /// </summary>
    public void UpdateLevel(int star)
    {
        // Rewards are computed from the old star count and level, before either is changed below.
        SetReward(star, mCurrentStar);
        if (star > mCurrentStar)
        {
            // 获得资源
            GameApp.GameWorld.PlayerTown.AddNpcResource(mReward, "castle_challenge_jim");

            if (star == 3)    // 当前关卡打完以后
            {
                mCurrentLevel++;     // 新关卡
                mCurrentStar = 0;    // 新关卡的进度

                // Beyond the last level the counters stay at the max level with three stars, so no
                // later result can pay again.
                if (mCurrentLevel > mMaxLevel)
                {
                    mCurrentLevel = mMaxLevel;
                    mCurrentStar = 3;
                }
            }
            else
            {
                mCurrentStar = star;
            }
        }
    }
}
