/// <summary>
/// Kind of a unit on the battle field; BattlePlayer's actors are monsters, buildings or magic.
/// </summary>
public enum BattleUnitType
{
    None = 0,
    Monster = 1,
    Building = 2,
    Magic = 3,
}
