/// <summary>
/// One row of the world boss score ranking, with the replay of the scoring fight.
/// </summary>
public class RankBossScoreKid
{
    public int Rank;
    public int PlayerID;
    public string PlayerName = string.Empty;
    public int Level;
    public int Flag;
    public int Scores;
    public string ReplayId = string.Empty;
}
