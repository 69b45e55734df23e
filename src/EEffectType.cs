/// <summary>
/// Kinds of effect EffectControl.CreatSpecialEffect attaches to a unit.
/// </summary>
public enum EEffectType
{
    None = 0,
    MonsterAttack = 1,
    BuildingAttack = 2,
}
