/// <summary>
/// One row of the guild league ranking: the league score and how many league battles the guild
/// joined this week.
/// </summary>
public class RankGuildLeagueKid
{
    public int mRank;
    public int mGuildId;
    public string mGuildName = string.Empty;
    public int[] mBanner = new int[4];
    public int mLevel;
    public int mScore;
    public int mMedalTotal;
    public int mLeagueJoin;
    public int mCountryFlag;
}
