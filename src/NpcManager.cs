using System.Collections.Generic;

/// <summary>
/// The campaign: the level being fought (mCurrentLevel), its reward (mReward) and the best star
/// grade reached on each level.
/// </summary>
public class NpcManager
{
    private static NpcManager msInstance;

    public LevelTemplate mCurrentLevel;

    public NpcReward mReward = new NpcReward();

    // Best star grade per level template id.
    private Dictionary<int, int> mProcess = new Dictionary<int, int>();

    public static NpcManager Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new NpcManager();
            }
            return msInstance;
        }
    }

    public NpcManager()
    {
        if (msInstance == null)
        {
            msInstance = this;
        }
    }

    /// <summary>
    /// Starts a campaign level: it becomes the current level, and the server's reply names the
    /// reward a won level pays (mReward).
    /// </summary>
    public void SendStartPve(int levelTemplateId, EBattleType battleType)
    {
        LevelTemplate level = LevelTemplate.GetTemplate(levelTemplateId);
        if (level != null)
        {
            mCurrentLevel = level;
        }
        mReward = new NpcReward();
        SprotoType.StartPve.request request = new SprotoType.StartPve.request();
        request.level_id = levelTemplateId;
        request.battle_type = (int)battleType;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_START_PVE);
    }

    public void OnSC_StartPve(Sproto.SprotoTypeBase msg)
    {
        SprotoType.StartPve.response response = (SprotoType.StartPve.response)msg;
        mReward = new NpcReward(response.errcode == 0 ? response.gifts : null, false);
    }

    public int GetStar(int levelTemplateId)
    {
        int star = 0;
        mProcess.TryGetValue(levelTemplateId, out star);
        return star;
    }

    /// <summary>
    /// True when the current level has never been won.
    /// </summary>
    public bool IsFistPassCurrentLevel()
    {
        return mCurrentLevel != null && GetStar(mCurrentLevel.TemplateID) <= 0;
    }

    /// <summary>
    /// Records the star grade of the current level, keeping the best one.
    /// </summary>
    public void UpdateProcess(int star)
    {
        if (mCurrentLevel != null)
        {
            UpdateProcess(mCurrentLevel.TemplateID, star);
        }
    }

    public void UpdateProcess(int levelTemplateId, int star)
    {
        if (!mProcess.ContainsKey(levelTemplateId) || mProcess[levelTemplateId] < star)
        {
            mProcess[levelTemplateId] = star;
        }
    }
}
