using UnityEngine;

/// <summary>
/// Shows which tech a monster or building fights with.
/// </summary>
public class TechModelBuffShow : MonoBehaviour
{
    public MonsterSkillBuff MonsterTech = MonsterSkillBuff.None;
    public BuildingSkillBuff BuildingTech = BuildingSkillBuff.None;

    public void InitMonsterTechModel(MonsterSkillBuff tech)
    {
        MonsterTech = tech;
    }

    public void InitBuildingTechModel(BuildingSkillBuff tech)
    {
        BuildingTech = tech;
    }
}
