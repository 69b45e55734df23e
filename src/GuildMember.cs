/// <summary>
/// One member of a guild. LastLoginTime is a server timestamp in seconds.
/// </summary>
public class GuildMember
{
    public int PlayerId;
    public string PlayerName = string.Empty;
    public int PlayerLevel;
    public int Medal;
    public int Contribute;
    public EGuildPostionType PositionType = EGuildPostionType.Commoner;
    public int LastLoginTime;
    public int CountryFlag;
    public int BossScore;

    /// <summary>
    /// Unlike GuildBase.FromInfo, this needs a non-null info. Every field is copied from it, and a
    /// null name becomes empty.
    /// </summary>
    public static GuildMember FromInfo(SprotoType.union.MemberInfo info)
    {
        GuildMember member = new GuildMember();
        member.PlayerId = (int)info.uid;
        member.PlayerName = info.name ?? string.Empty;
        member.PlayerLevel = (int)info.level;
        member.Medal = (int)info.medal;
        member.Contribute = (int)info.contribute;
        // A position the server did not send, or sent as 0, reads as Commoner; any other number is
        // cast as it stands.
        member.PositionType = info.HasPosition && info.position != 0 ? (EGuildPostionType)info.position : EGuildPostionType.Commoner;
        member.LastLoginTime = (int)info.last_login;
        member.CountryFlag = (int)info.country;
        member.BossScore = (int)info.boss_score;
        return member;
    }
}
