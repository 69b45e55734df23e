/// <summary>
/// One player's result in a guild battle: position, score and the kings and sentries killed.
/// </summary>
public class EachPlayInfo
{
    public int PlayerId;
    public string PlayerName = string.Empty;
    public int PlayerLevel;
    public int PlayerCountryFlag;
    /// <summary>
    /// The player's EGuildPostionType.
    /// </summary>
    public int Position;
    public int Score;
    public int KillKingNum;
    public int KillSentryNum;
}
