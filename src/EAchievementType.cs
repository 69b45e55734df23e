/// <summary>
/// Achievement kinds that the game feeds points to.
/// </summary>
public enum EAchievementType
{
    GoldRusher = 1,
    Carnivore = 2,
    AttackMaster = 3,
    Breaker = 4,
    MedalCollector = 5,
    KingSlayer = 6,
    KillThemAll = 7,
    TaskMaster = 8,
}
