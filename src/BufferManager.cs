using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle buffs: the passive skills of both sides' heroes (by hero and as one list), the monster and
/// building techs of both sides, and the percent bonuses a unit collects from them. A passive skill's
/// Type says what it raises (1 health, 2 damage, 3 defence, 4 skill cooldown cut, 5 hero experience)
/// and its first Effect by how many percent.
/// </summary>
public class BufferManager
{
    public const int BuffHealth = 1;
    public const int BuffDamage = 2;
    public const int BuffDefence = 3;
    public const int BuffCdTime = 4;
    public const int BuffHeroExp = 5;

    static BufferManager msInstance;

    public List<PassiveSkillTemplate> AttackBuffList = new List<PassiveSkillTemplate>();
    public Dictionary<EHeroType, List<PassiveSkillTemplate>> AttackBuffDic = new Dictionary<EHeroType, List<PassiveSkillTemplate>>();
    public List<PassiveSkillTemplate> DefenceBuffList = new List<PassiveSkillTemplate>();
    public Dictionary<EHeroType, List<PassiveSkillTemplate>> DefenceBuffDic = new Dictionary<EHeroType, List<PassiveSkillTemplate>>();

    public Dictionary<EMonsterType, TechTemplate> AttackMonsterTechDic = new Dictionary<EMonsterType, TechTemplate>();
    public Dictionary<EMonsterType, TechTemplate> DefenseMonsterTechDic = new Dictionary<EMonsterType, TechTemplate>();
    public Dictionary<int, TechTemplate> DefenseBuildingTechDic = new Dictionary<int, TechTemplate>();

    /// <summary>Percent bonuses collected since InitBuffPercent, per object and buff type.</summary>
    Dictionary<GameObject, Dictionary<int, float>> mPercents = new Dictionary<GameObject, Dictionary<int, float>>();
    /// <summary>Which collected objects belong to the attacking side.</summary>
    Dictionary<GameObject, bool> mIsAttack = new Dictionary<GameObject, bool>();

    public static BufferManager GetInstance()
    {
        if (msInstance == null)
        {
            msInstance = new BufferManager();
        }
        return msInstance;
    }

    /// <summary>Forgets every collected bonus; the next AddAttritubte calls start from zero.</summary>
    public void InitBuffPercent()
    {
        mPercents.Clear();
        mIsAttack.Clear();
    }

    /// <summary>Collects a passive skill's bonus for an object; it is applied by AddAllBuffPercent or AddBuffPercent.</summary>
    public void AddAttritubte(GameObject obj, PassiveSkillTemplate skill, bool isAttack)
    {
        if (obj == null || skill == null || skill.Effects == null || skill.Effects.Count == 0)
        {
            return;
        }
        Dictionary<int, float> percents;
        if (!mPercents.TryGetValue(obj, out percents))
        {
            percents = new Dictionary<int, float>();
            mPercents[obj] = percents;
        }
        float value;
        percents.TryGetValue(skill.Type, out value);
        percents[skill.Type] = value + skill.Effects[0] / 100f;
        mIsAttack[obj] = isAttack;
    }

    /// <summary>Applies the bonuses collected for every object.</summary>
    public void AddAllBuffPercent()
    {
        foreach (GameObject obj in mPercents.Keys)
        {
            Apply(obj, mPercents[obj]);
        }
        InitBuffPercent();
    }

    /// <summary>Applies the bonuses collected for one side's objects.</summary>
    public void AddBuffPercent(bool isAttack)
    {
        List<GameObject> applied = new List<GameObject>();
        foreach (GameObject obj in mPercents.Keys)
        {
            if (mIsAttack[obj] == isAttack)
            {
                Apply(obj, mPercents[obj]);
                applied.Add(obj);
            }
        }
        foreach (GameObject obj in applied)
        {
            mPercents.Remove(obj);
            mIsAttack.Remove(obj);
        }
    }

    void Apply(GameObject obj, Dictionary<int, float> percents)
    {
        if (obj == null)
        {
            return;
        }
        AttackTarget target = obj.GetComponent<AttackTarget>();
        AttackCaster caster = obj.GetComponent<AttackCaster>();
        float percent;
        if (target != null && percents.TryGetValue(BuffHealth, out percent))
        {
            target.HealthMax *= 1f + percent;
            target.Health *= 1f + percent;
        }
        if (caster != null && percents.TryGetValue(BuffDamage, out percent))
        {
            caster.PhysicalDamage *= 1f + percent;
            caster.MagicalDamage *= 1f + percent;
        }
        if (target != null && percents.TryGetValue(BuffDefence, out percent))
        {
            target.PhysicalDefense *= 1f + percent;
            target.MagicalDefense *= 1f + percent;
        }
    }

    float SumSkills(Dictionary<EHeroType, List<PassiveSkillTemplate>> dic, EHeroType heroType, int buffType)
    {
        float sum = 0f;
        List<PassiveSkillTemplate> skills;
        if (dic.TryGetValue(heroType, out skills) && skills != null)
        {
            foreach (PassiveSkillTemplate skill in skills)
            {
                if (skill != null && skill.Type == buffType && skill.Effects.Count > 0)
                {
                    sum += skill.Effects[0] / 100f;
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// The share (0 to 0.9) by which a hero's skill cooldown is cut, from its own side's passive
    /// skills of that hero type.
    /// </summary>
    public float GetHeroCdTime(Monster monster, EHeroType heroType)
    {
        bool isAttack = monster == null || monster.BattleUnitComp == null || monster.BattleUnitComp.Side == BattleUnitSide.SideB;
        float cut = SumSkills(isAttack ? AttackBuffDic : DefenceBuffDic, heroType, BuffCdTime);
        return Mathf.Clamp(cut, 0f, 0.9f);
    }

    /// <summary>The extra share of experience a hero gets after a battle.</summary>
    public float GetHeroExpUpPercent(EHeroType heroType, bool isAttack)
    {
        return SumSkills(isAttack ? AttackBuffDic : DefenceBuffDic, heroType, BuffHeroExp);
    }

    /// <summary>The tech of a monster type on a side (SideB attacks), or null.</summary>
    public TechTemplate GetMonsterTechTemplate(BattleUnitSide side, EMonsterType monsterType)
    {
        Dictionary<EMonsterType, TechTemplate> dic = side == BattleUnitSide.SideB ? AttackMonsterTechDic : DefenseMonsterTechDic;
        TechTemplate template;
        dic.TryGetValue(monsterType, out template);
        return template;
    }

    /// <summary>The tech of a defending facility, or null.</summary>
    public TechTemplate GetBuildingTechTemplate(int facilityId)
    {
        TechTemplate template;
        DefenseBuildingTechDic.TryGetValue(facilityId, out template);
        return template;
    }

    /// <summary>Shows a passive skill's text effect (Crit, Slam, MISS…) once at a position.</summary>
    public GameObject CreateSelfPlayEffect(string effectName, Vector3 position)
    {
        GameObject effect = EffectControl.Instance.CreatNormalEffect("PassiveSkillFx/" + effectName, position, false);
        effect.AddComponent<AutoDestroy>().DelayTime = 1f;
        return effect;
    }

    /// <summary>Forgets every buff and tech of the last battle.</summary>
    public void Clear()
    {
        AttackBuffList.Clear();
        AttackBuffDic.Clear();
        DefenceBuffList.Clear();
        DefenceBuffDic.Clear();
        AttackMonsterTechDic.Clear();
        DefenseMonsterTechDic.Clear();
        DefenseBuildingTechDic.Clear();
        InitBuffPercent();
    }
}
