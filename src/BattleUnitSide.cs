/// <summary>
/// Side of a battle unit, recorded as one digit: 1 the defender on the left, 2 the attacker on the right.
/// </summary>
public enum BattleUnitSide
{
    None = 0,
    SideA = 1,
    SideB = 2,
}
