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
    /// Starts a campaign level: it becomes the current level. The campaign has no server request
    /// in this client, so the start is only logged.
    /// </summary>
    public void SendStartPve(int levelTemplateId, EBattleType battleType)
    {
        LevelTemplate level = LevelTemplate.GetTemplate(levelTemplateId);
        if (level != null)
        {
            mCurrentLevel = level;
        }
        UnityEngine.Debug.Log("StartPve " + levelTemplateId + " " + battleType);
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
