/// <summary>
/// Tints MonsterColorChangeBuff puts on a unit.
/// </summary>
public enum EColorType
{
    normal = 0,
    gray = 1,
    red = 2,
}
