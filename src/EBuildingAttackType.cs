/// <summary>
/// How a defence building attacks (AttackTemplate.AttackType).
/// </summary>
public enum EBuildingAttackType
{
    None = 0,
    SingleGr = 1,
    GroupGr = 2,
    SingleAi = 3,
    Lightning = 4,
    OneRoom = 5,
    RoomDecay = 6,
    Auras = 7,
    Horivontal = 8,
    HeroSingleGr = 9,
    HeroGroupGr = 10,
    HeroArea = 11,
    HeroAura = 12,
    SingleGrMax = 13,
    MaxHpGroupGR = 14,
    SingleGrUp = 15,
}
