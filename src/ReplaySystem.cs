using System.Collections.Generic;

/// <summary>
/// Replays: the replay shown last (mCurrentReplay, set by the settlement of a battle or by a
/// request) and the one playing (mPlayReplay). Recordings of this session are kept by id, so a
/// replay asked for again plays without the server; RequestReplay plays a known recording through
/// the replay curtain and asks the server for any other. An ended battle's recording goes to the
/// server, which names the id it keeps it under (and the mail box's log of the battle with it).
/// </summary>
public class ReplaySystem : KernelSystem
{
    public Replay mCurrentReplay;
    public Replay mPlayReplay;

    /// <summary>Recordings of this session by id.</summary>
    Dictionary<string, Replay> mReplays = new Dictionary<string, Replay>();
    /// <summary>Recordings sent to the server and not yet named by its reply.</summary>
    List<Replay> mWaitReplays = new List<Replay>();
    int mNextLocalId = 1;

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
    /// Plays the recording with the id through the replay curtain; one not known here is asked for
    /// from the server and plays on its reply. Returns false for no id.
    /// </summary>
    public bool RequestReplay(string replayId)
    {
        if (string.IsNullOrEmpty(replayId))
        {
            return false;
        }
        Replay replay = GetReplay(replayId);
        if (replay == null || string.IsNullOrEmpty(replay.ReplayInfo))
        {
            SprotoType.QueryReplay.request request = new SprotoType.QueryReplay.request();
            request.replay_id = replayId;
            GameApp.SendToServer(request, (int)EServerMsgId.LC_QUERY_REPLAY);
            return true;
        }
        PlayReplay(replay);
        return true;
    }

    public void OnSC_QueryReplay(Sproto.SprotoTypeBase msg)
    {
        SprotoType.QueryReplay.response response = (SprotoType.QueryReplay.response)msg;
        if (response.errcode != 0 || string.IsNullOrEmpty(response.replay))
        {
            UnityEngine.Debug.Log("Replay not found: " + response.replay_id);
            return;
        }
        Replay replay = new Replay();
        replay.ReplayId = response.replay_id;
        replay.mBattleType = (EBattleType)response.battle_type;
        replay.ReplayInfo = response.replay;
        AddReplay(replay);
        PlayReplay(replay);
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

    /// <summary>
    /// Sends the ended battle's recording (mCurrentReplay) to the server; it waits for the id the
    /// reply names.
    /// </summary>
    public void SendWaitReplay()
    {
        if (mCurrentReplay == null || mWaitReplays.Contains(mCurrentReplay) || string.IsNullOrEmpty(mCurrentReplay.ReplayInfo))
        {
            return;
        }
        AddReplay(mCurrentReplay);
        mWaitReplays.Add(mCurrentReplay);
        SprotoType.SaveReplay.request request = new SprotoType.SaveReplay.request();
        request.battle_type = (int)mCurrentReplay.mBattleType;
        request.replay = mCurrentReplay.ReplayInfo;
        request.local_id = mCurrentReplay.ReplayId;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_SAVE_REPLAY);
    }

    /// <summary>True once the server has named the recording's id.</summary>
    public bool IsSaved(Replay replay)
    {
        return replay != null && !mWaitReplays.Contains(replay);
    }

    /// <summary>The waiting recording is kept under the id the server names.</summary>
    public void OnSC_SaveReplay(Sproto.SprotoTypeBase msg)
    {
        SprotoType.SaveReplay.response response = (SprotoType.SaveReplay.response)msg;
        Replay replay = mWaitReplays.Find(r => r.ReplayId == response.local_id);
        if (replay == null || string.IsNullOrEmpty(response.replay_id))
        {
            return;
        }
        mWaitReplays.Remove(replay);
        mReplays.Remove(replay.ReplayId);
        // The mail box's log of the battle follows its recording to the server's id.
        foreach (MailLog mail in GameApp.MailSystem.mMailLogs.Values)
        {
            if (mail.ReplayId == replay.ReplayId)
            {
                mail.ReplayId = response.replay_id;
                GameApp.MailSystem.SaveMails();
            }
        }
        replay.ReplayId = response.replay_id;
        mReplays[replay.ReplayId] = replay;
    }

    /// <summary>
    /// Sends the result of a battle against another player: the opponent, the stars and the medals
    /// of the player's settlement. The server keeps it with the recording sent last.
    /// </summary>
    public void SendBattleResult(Replay replay)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        if (replay == null || town == null || town.BattleSettlement == null)
        {
            return;
        }
        AddReplay(replay);
        SprotoType.BattleResult.request request = new SprotoType.BattleResult.request();
        request.uid = GameApp.GameWorld.mEnemyTown != null ? GameApp.GameWorld.mEnemyTown.PlayerId : 0;
        request.battle_type = (int)replay.mBattleType;
        request.star = town.BattleSettlement.StarGrade;
        request.medal = town.BattleSettlement.AttackMedal;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_BATTLE_RESULT);
    }
}
