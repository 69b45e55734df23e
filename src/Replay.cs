/// <summary>
/// The recording of one battle: its type and its keyframe text.
/// </summary>
public class Replay
{
    public EBattleType mBattleType;

    public string mKeyframes = string.Empty;

    /// <summary>The server's id of the recording ("" until it is known).</summary>
    public string ReplayId = string.Empty;

    /// <summary>The recording text BattlePlayer.Begin plays.</summary>
    public string ReplayInfo
    {
        get { return mKeyframes; }
        set { mKeyframes = value; }
    }
}
