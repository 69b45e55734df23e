/// <summary>
/// One town on the guild battle map, keyed by its process id. AttackStatus is 0 while it can be
/// attacked, 1 once taken and 2 while under attack; OrientationId 0 is the player's own side.
/// </summary>
public class EachTownInfo
{
    public int ProcessId;
    public int OrientationId;
    public int PlayerId;
    public string PlayerName = string.Empty;
    public int PlayerLevel;
    public int CountryFlag;
    /// <summary>
    /// The town owner's EGuildPostionType; 1 is the king.
    /// </summary>
    public int PlayerPosition;
    public int AttackStatus;
}
