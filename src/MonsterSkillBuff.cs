/// <summary>
/// Monster techs (TechTemplate.TechType of a monster tech) shown by TechModelBuffShow.
/// </summary>
public enum MonsterSkillBuff
{
    None = 0,
    Attack = 1,
    Defence = 2,
    Speed = 3,
    Health = 4,
}
