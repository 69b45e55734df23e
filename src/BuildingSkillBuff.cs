/// <summary>
/// Building techs (TechTemplate.TechType of a building tech) shown by TechModelBuffShow.
/// </summary>
public enum BuildingSkillBuff
{
    None = 0,
    Attack = 1,
    Range = 2,
    Stun = 3,
    Health = 4,
}
