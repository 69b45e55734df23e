/*
 * Tracks a timed team-expedition stage ladder and runs one attack on it. OnSC_STARTCHALLENGE loads
 * the end time, level, max level and best star count from the server. Challenge stores a one-shot
 * callback and sends the start requests. OnSC_CHALLENGE builds the enemy town for the current
 * level and fires the callback with success or failure. After the battle, SendEndChallenge reports
 * the stars, and UpdateLevel grants rewards for newly earned stars and moves to the next level
 * once three stars are reached.
 */
using Sproto;
using System;
using System.Text;
using SprotoType;

// 组队远征
public class CastleIntrude
{
    public NpcReward mReward = new NpcReward();         // 打下来的奖励
    public NpcReward mStoneReward = new NpcReward();    // 三星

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
            // Reading the property also refreshes mIsOpen as a side effect; the value goes
            // negative after the end time and is returned as a float.
            int timeleft = mEndTime - GameApp.GameSystemTime;
            mIsOpen = timeleft > 0 ? true : false;
            return timeleft;
        }
    }

    public void OnSC_STARTCHALLENGE(SprotoTypeBase msg)
    {
        if (null == msg) { return; }
        ChallengeNotify.request param = (ChallengeNotify.request)msg;

        mEndTime = (int)param.end_time;
        mCurrentStar = (int)param.star;
        mCurrentLevel = (int)param.level;
        mMaxLevel = (int)param.max_level;
        mIsOpen = mEndTime - GameApp.GameSystemTime > 0 ? true : false;
    }

    /// <summary>
    /// 开始挑战
    /// </summary>
    public void Challenge(Action<bool> action)
    {
        // Only one callback is held, so a second call before the reply replaces the first, and the
        // earlier caller is never notified.
        mActionChallenge = action;

        CS_CHALLENGE send = new CS_CHALLENGE();
        GameApp.SendServerXtable(send, ECaslteProtoID.PT_CS_CHALLENGE);

        StartChallenge.request param = new StartChallenge.request();
        GameApp.SendToServer(param, (int)EServerMsgId.LC_CASTLE_CHALLENGEBACK);
    }

    /// <summary>
    /// 挑战成功
    /// </summary>
    public void OnSC_CHALLENGE(SprotoTypeBase msg)
    {
        if (null == msg) { return; }
        StartChallenge.response param = (StartChallenge.response)msg;

        // A refused start comes without a town: the waiting curtain hears of it.
        if (!param.HasTown)
        {
            if (mActionChallenge != null)
            {
                mActionChallenge(false);
                mActionChallenge = null;
            }
            return;
        }

        // 怪物奖励
        if (param.HasGifts)
        {
            // Replaces the three-star bonus that SetReward adds; a reply without gifts keeps the
            // earlier bonus.
            mStoneReward = new NpcReward(param.gifts, false);
        }

        Town town = new Town();

        var template = ExpeditionaryRewardTemplate.GetTemplate(mCurrentLevel);
        param.town.profile.castle_style = template.CastleStyle;

        // The localized castle name is used as a format string, and any {0} in it receives the
        // server's town name.
        string cs_name_text = Localization.Get(template.CastleName);
        StringBuilder cs_buider = new StringBuilder();
        param.town.profile.name = cs_buider.AppendFormat(cs_name_text,param.town.profile.name).ToString();

        town.LoadTownInfo(param.town);
        GameApp.GameWorld.mEnemyTown = town;

        // The callback runs only after mEnemyTown is set, so it already sees the new enemy town;
        // clearing it stops a later reply from firing it again.
        if(mActionChallenge!=null)
        {
            mActionChallenge(true);
            mActionChallenge = null;
        }
    }

    /// <summary>
    /// PVE第X关一共打了X星.
    /// </summary>
    public void SendEndChallenge(int star)
    {
        EndChallenge.request param = new EndChallenge.request()
        {
            star = star,
            checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
            op_id = GameWorld.NetOpId,
        };

        GameApp.SendToServer(param, (int)EServerMsgId.LC_CASTLE_CHALLENGERESULT);
    }

    /// <summary>
    /// 当前打下来后的奖励
    /// </summary>
    private void SetReward(int nowStar, int beforeStar)
    {
        mReward.Clear();
        // Nothing is earned unless the new result beats the stored one, so replays at or below the
        // best star count leave mReward empty.
        if (nowStar <= beforeStar) { return; }

        var template = ExpeditionaryRewardTemplate.GetTemplate(mCurrentLevel);

        // Each newly earned star adds its own tier: beforeStar 1 and nowStar 3 add GetReward(2)
        // and GetReward(3), and because i reaches 2 the three-star bonus is added too.
        for (var i = beforeStar; i < nowStar; i++)
        {
            mReward.AddReward(template.GetReward(i + 1));

            // 增加石头
            if (2 == i)
            {
                mReward.AddReward(mStoneReward);
            }
        }
    }

    /// <summary>
    /// 如果已开启,可以打开窗口
    /// </summary>
    public void OnEnterCastleIntrude()
    {
        GameApp.GameGui.OpenUI(EUiPanel.ActivityCastleIntrude);
    }

    /// <summary>
    /// 检查更新关卡信息
    /// </summary>
    public void UpdateLevel(int star)
    {
        GameApp.TaskSystem.AddPoint(ETaskType.PlaySPVE, star);

        // SetReward must run before mCurrentLevel and mCurrentStar change, since it reads both the
        // old star count and the level just played.
        SetReward(star, mCurrentStar);
        if (star > mCurrentStar)
        {
            GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_CASTLECHALLENGE,
                new int[] { mCurrentLevel, star });
            // 获得资源
            GameApp.GameWorld.PlayerTown.AddNpcResource(mReward, "castle_challenge");

            if (star == 3)    // 当前关卡打完以后
            {
                mCurrentLevel++;     // 新关卡
                mCurrentStar = 0;    // 新关卡的进度

                // Past the last level the counters stick at the max level with three stars, so
                // later results can never beat them and pay nothing more.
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
