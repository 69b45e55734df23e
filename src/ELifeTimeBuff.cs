/// <summary>
/// Timed buffs a LifeTimeBuff can hold on a unit.
/// </summary>
public enum ELifeTimeBuff
{
    None = 0,
    Stun = 1,
    Stone = 2,
}
