/// <summary>
/// Player actions recorded for the server's behaviour log.
/// </summary>
public enum ERecordAction
{
    PVPBattle = 1,
    PVEBattle = 2,
    ReceiveRewardDailyQuest = 3,
    BEHAVIOUR_SOCIALSHARE = 4,
    BEHAVIOUR_NGADDRESOURCE = 5,
    BEHAVIOUR_LORDWARBATTLEWIN = 6,
    BEHAVIOUR_CASTLECHALLENGE = 7,
}
