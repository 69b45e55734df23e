/// <summary>
/// One row of the player ranking (top 100 and the buckets beyond it).
/// </summary>
public class RankKid
{
    public int mRank;
    public int mPlayerId;
    public string mName = string.Empty;
    public int mMedal;
    public int mGrowNum;
    public int mLevel;
    public int mCountryFlag;
    public string mRegionName = string.Empty;
}
