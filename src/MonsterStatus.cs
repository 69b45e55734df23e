/// <summary>
/// What a monster is doing in battle.
/// </summary>
public enum MonsterStatus
{
    None = 0,
    Move = 1,
    Attack = 2,
    Dead = 3,
}
