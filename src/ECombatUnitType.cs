/// <summary>
/// What a unit sent into battle is; the numbers are the combat_type values of the fight messages.
/// </summary>
public enum ECombatUnitType
{
    Monster = 1,
    Hero = 2,
    Magic = 3,
    Item = 4,
    Dragon = 5,
}
