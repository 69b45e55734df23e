/// <summary>
/// One battle log in the mail box: an attack the player made or a defence of the player's town.
/// Result 1 is a win and 0 a loss; Revenge and Share are 1 while that button is still offered.
/// FrdID is the platform id of the opponent when the opponent is a friend, else empty.
/// </summary>
public class MailLog
{
    public int Id;
    public EMailType Type = EMailType.Attack;
    public int Result;
    public int BattleTime;
    public int Revenge;
    public int Share = 1;
    public int Star;
    public int DestroyPartion;
    public int EnemyId;
    public int EnemyLevel;
    public string EnemyName = string.Empty;
    public string FrdID = string.Empty;
    public int AwardMedal;
    public string ReplayId = string.Empty;

    public XTable ToXTable()
    {
        XTable table = new XTable();
        table["Id"] = Id;
        table["Type"] = (int)Type;
        table["Result"] = Result;
        table["BattleTime"] = BattleTime;
        table["Revenge"] = Revenge;
        table["Share"] = Share;
        table["Star"] = Star;
        table["DestroyPartion"] = DestroyPartion;
        table["EnemyId"] = EnemyId;
        table["EnemyLevel"] = EnemyLevel;
        table["EnemyName"] = EnemyName;
        table["FrdID"] = FrdID;
        table["AwardMedal"] = AwardMedal;
        table["ReplayId"] = ReplayId;
        return table;
    }

    public static MailLog FromXTable(XTable table)
    {
        MailLog mail = new MailLog();
        mail.Id = table.Int("Id");
        mail.Type = (EMailType)table.Int("Type");
        mail.Result = table.Int("Result");
        mail.BattleTime = table.Int("BattleTime");
        mail.Revenge = table.Int("Revenge");
        mail.Share = table.Int("Share");
        mail.Star = table.Int("Star");
        mail.DestroyPartion = table.Int("DestroyPartion");
        mail.EnemyId = table.Int("EnemyId");
        mail.EnemyLevel = table.Int("EnemyLevel");
        mail.EnemyName = table.String("EnemyName") ?? string.Empty;
        mail.FrdID = table.String("FrdID") ?? string.Empty;
        mail.AwardMedal = table.Int("AwardMedal");
        mail.ReplayId = table.String("ReplayId") ?? string.Empty;
        return mail;
    }
}
