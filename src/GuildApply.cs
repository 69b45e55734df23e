/// <summary>
/// A pending request to join the player's guild. ApplyTime is a server timestamp in seconds.
/// </summary>
public class GuildApply
{
    public int PlayerId;
    public string PlayerName = string.Empty;
    public int PlayerLevel;
    public int Medal;
    public int CountryFlag;
    public int ApplyTime;

    public static GuildApply FromInfo(SprotoType.union.ApplyInfo info)
    {
        GuildApply apply = new GuildApply();
        apply.PlayerId = (int)info.uid;
        apply.PlayerName = info.name ?? string.Empty;
        apply.PlayerLevel = (int)info.level;
        apply.Medal = (int)info.medal;
        apply.CountryFlag = (int)info.country;
        apply.ApplyTime = (int)info.apply_time;
        return apply;
    }
}
