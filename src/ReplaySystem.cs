using System.Collections.Generic;

/// <summary>
/// Replays: the replay shown last (mCurrentReplay, set by the settlement of a battle or by a
/// request) and the one playing (mPlayReplay). Recordings of this session are kept by id, so a
/// replay asked for again plays without the server; RequestReplay plays a known recording through
/// the replay curtain.
/// </summary>
public class ReplaySystem : KernelSystem
{
    public Replay mCurrentReplay;
    public Replay mPlayReplay;

    /// <summary>Recordings of this session by id.</summary>
    Dictionary<string, Replay> mReplays = new Dictionary<string, Replay>();
    /// <summary>Recordings of ended battles not yet sent with their results.</summary>
    List<Replay> mWaitReplays = new List<Replay>();
    int mNextLocalId = 1;

    public List<Replay> WaitReplays
    {
        get { return mWaitReplays; }
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    /// <summary>Keeps a recording under its id (a local id when it has none yet).</summary>
    public void AddReplay(Replay replay)
    {
        if (replay == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(replay.ReplayId))
        {
            replay.ReplayId = "local" + mNextLocalId++;
        }
        mReplays[replay.ReplayId] = replay;
    }

    public Replay GetReplay(string replayId)
    {
        Replay replay;
        mReplays.TryGetValue(replayId, out replay);
        return replay;
    }

    /// <summary>
    /// Plays the recording with the id through the replay curtain. Returns false when the id is
    /// unknown here.
    /// </summary>
    public bool RequestReplay(string replayId)
    {
        Replay replay = GetReplay(replayId);
        if (replay == null || string.IsNullOrEmpty(replay.ReplayInfo))
        {
            UnityEngine.Debug.Log("Replay not found: " + replayId);
            return false;
        }
        PlayReplay(replay);
        return true;
    }

    /// <summary>Opens the replay curtain on a recording.</summary>
    public void PlayReplay(Replay replay)
    {
        mCurrentReplay = replay;
        mPlayReplay = replay;
        XTable table = new XTable();
        table["BattleType"] = (int)ECurtainType.Replay;
        table["BackType"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
    }

    /// <summary>The ended battle's recording (mCurrentReplay) waits to go with its result.</summary>
    public void SendWaitReplay()
    {
        if (mCurrentReplay == null)
        {
            return;
        }
        AddReplay(mCurrentReplay);
        if (!mWaitReplays.Contains(mCurrentReplay))
        {
            mWaitReplays.Add(mCurrentReplay);
        }
    }

    /// <summary>The result of a battle went to the server with its recording, which stops waiting.</summary>
    public void SendBattleResult(Replay replay)
    {
        if (replay == null)
        {
            return;
        }
        AddReplay(replay);
        mWaitReplays.Remove(replay);
    }
}
