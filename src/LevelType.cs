/// <summary>
/// Who attacks in a single-player level: the Type column of LevelTemplate.
/// </summary>
public enum LevelType
{
    PlayerAttack = 1,
    PlayerDefense = 2,
}
