/// <summary>
/// Replay playback speeds for BattlePlayer.ReplayPlaySpeed.
/// </summary>
public enum SpeedEnum
{
    Normal = 1,
    Double = 2,
    Trible = 3,
}
