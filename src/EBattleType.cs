/// <summary>
/// Kind of battle. The values written under the curtain's "BattleType" key equal the curtain
/// transitions they start: Pvp = BattleOnline, Wod = BattleNG, VisitOther = Visit, Pve = ToPVEMap,
/// Guild = ToGuildBattleMap. A recording stores the type in one base-64 digit.
/// </summary>
public enum EBattleType
{
    None = 0,
    Pvp = ECurtainType.BattleOnline,
    Wod = ECurtainType.BattleNG,
    VisitOther = ECurtainType.Visit,
    Pve = ECurtainType.ToPVEMap,
    Guild = ECurtainType.ToGuildBattleMap,
    Online = 30,
    NpcAttack = 31,
    NpcDefense = 32,
    Replay = 33,
    NGAttack = 34,
    NGDefense = 35,
    Test = 36,
    CastleIntrude = 37,
    ChallengeJim = 38,
    ChallengeHeroSam = 39,
    WorldBoss = 40,
    DomainBattle = 41,
    GuildInternalChallenge = 42,
    AttackFriend = 43,
}
