/// <summary>
/// Type column of PassiveSkillTemplate; rows of one type form a level chain.
/// </summary>
public enum EPassiveSkillType
{
}
