/// <summary>
/// One row of the guild ranking. mBanner: background image, its colour, emblem image, its colour.
/// </summary>
public class RankGuildKid
{
    public int mRank;
    public int mGuildId;
    public string mGuildName = string.Empty;
    public string mDescription = string.Empty;
    public int[] mBanner = new int[4];
    public int mLevel;
    public string mMembers = string.Empty;
    public string mKingName = string.Empty;
    public int mMedalTotal;
    public int mDomainBattleWon;
    public int mCountryFlag;
}
