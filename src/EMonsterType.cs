/// <summary>
/// Monster kinds: MonsterTemplate types below 101. A replay writes one as a single character.
/// </summary>
public enum EMonsterType
{
    Goblin = 1,
    Ghost = 2,
    Pumpkin = 3,
    Shaman = 4,
}
