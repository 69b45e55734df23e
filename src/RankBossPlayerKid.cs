/// <summary>
/// One row of the world boss player ranking: declarations used, score, battles and plunder.
/// </summary>
public class RankBossPlayerKid
{
    public int Rank;
    public int PlayerID;
    public string PlayerName = string.Empty;
    public string RegionName = string.Empty;
    public int Level;
    public int Flag;
    public int DeclareTimes;
    public int MaxDeclareTimes;
    public int Scores;
    public int BattleTimes;
    public int PlunderGoldNum;
    public int PlunderMineNum;
}
