/// <summary>
/// Transition a curtain runs, read from the "BattleType" attribute. BattleNG is fixed at 9; the
/// EBattleType values written under the same key share these numbers.
/// </summary>
public enum ECurtainType
{
    None = 0,
    BattleOnline = 1,
    BattleNpc = 2,
    CombatGoHome = 3,
    CombatEndGoHome = 4,
    Replay = 5,
    ReplayEndNow = 6,
    ReplayEnd = 7,
    ReplayNow = 8,
    BattleNG = 9,
    Visit = 10,
    VisitGoHome = 11,
    Revenge = 12,
    CastleIntrude = 13,
    DomainBattle = 14,
    ToCastle = 15,
    ToPVEMap = 16,
    ToGuildBattleMap = 17,
    ChallengeJim = 18,
    ChallengeSamHero = 19,
    GuildInternalChallenge = 20,
    ChallengeWorldBoss = 21,
    FriendAttack = 22,
    AttackFriendTown = 23,
    ReplayFfortGuildBattle = 24,
}
