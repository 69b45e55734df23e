using System.Collections.Generic;

/// <summary>
/// The passive skills in force in the current battle, per side, each with the factor it is
/// scaled by (the spirit effect or the defence bonus).
/// </summary>
public class PassiveSkill
{
    static PassiveSkill msInstance;

    public List<KeyValuePair<PassiveSkillTemplate, float>> AttackSkills = new List<KeyValuePair<PassiveSkillTemplate, float>>();
    public List<KeyValuePair<PassiveSkillTemplate, float>> DefenceSkills = new List<KeyValuePair<PassiveSkillTemplate, float>>();

    public static PassiveSkill GetInstance()
    {
        if (msInstance == null)
        {
            msInstance = new PassiveSkill();
        }
        return msInstance;
    }

    public void InitAttackPassiveSkills(PassiveSkillTemplate skill, float factor)
    {
        if (skill != null && skill.EnableInBattle)
        {
            AttackSkills.Add(new KeyValuePair<PassiveSkillTemplate, float>(skill, factor));
        }
    }

    public void InitDefencePassiveSkills(PassiveSkillTemplate skill, float factor)
    {
        if (skill != null && skill.EnableInBattle)
        {
            DefenceSkills.Add(new KeyValuePair<PassiveSkillTemplate, float>(skill, factor));
        }
    }

    public void Clear()
    {
        AttackSkills.Clear();
        DefenceSkills.Clear();
    }
}
