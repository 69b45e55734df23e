using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A monster or hero in battle. Every live one is in Instances; Create builds its object with the
/// battle components (unit, target, caster, movement, AI, tech display).
/// </summary>
public class Monster : MonoBehaviour
{
    static List<Monster> msInstances = new List<Monster>();

    public MonsterTemplate Template;
    public MonsterStatus mStatus = MonsterStatus.None;
    public int Star;
    public int HeroExp;
    public LevelTemplate LevelTemplate;

    public static List<Monster> Instances
    {
        get
        {
            msInstances.RemoveAll(m => m == null);
            return msInstances;
        }
    }

    public BattleUnit BattleUnitComp
    {
        get { return GetComponent<BattleUnit>(); }
    }

    public MovementAgent MovementAgentComp
    {
        get { return GetComponent<MovementAgent>(); }
    }

    void OnDestroy()
    {
        msInstances.Remove(this);
    }

    /// <summary>
    /// Creates a monster of the template on a side. posIndex orders it among the units created,
    /// posZ is its depth, star its hero stars.
    /// </summary>
    public static Monster Create(int templateId, BattleUnitSide side, int posIndex, int heroExp, int posZ, int bornIndex, int star,
        LevelTemplate levelTemplate, bool isDefenceArmy, bool isPlayback, bool techEffects, bool showHealth, bool isGuide)
    {
        MonsterTemplate template = MonsterTemplate.GetTemplate(templateId);
        GameObject go = new GameObject(template != null ? template.Model : "Monster" + templateId);
        go.AddComponent<Animation>();
        Monster monster = go.AddComponent<Monster>();
        monster.Template = template;
        monster.Star = star;
        monster.HeroExp = heroExp;
        monster.LevelTemplate = levelTemplate;

        BattleUnit unit = go.AddComponent<BattleUnit>();
        unit.Type = BattleUnitType.Monster;
        unit.Side = side;
        // A recorded monster takes the id its recording gives it (BattlePlayer registers it);
        // a live one gets the next id and is registered here.
        if (!isPlayback)
        {
            GameApp.BattleSystem.InsertUnit(unit);
        }

        // Health, damage, attack, reach, pace and favourite target come from the monster's data.
        AttackTarget target = go.AddComponent<AttackTarget>();
        AttackCaster caster = go.AddComponent<AttackCaster>();
        MovementAgent movement = go.AddComponent<MovementAgent>();
        MovableAttackerAI ai = go.AddComponent<MovableAttackerAI>();
        if (template != null)
        {
            target.HealthMax = template.Health;
            target.Health = target.HealthMax;
            target.PhysicalDefense = template.PhysicalDefense;
            caster.PhysicalDamage = template.Damage;
            movement.Speed = template.Speed;
            ai.AttackTemplateId = template.AttackID;
            ai.AttackRange = template.Range;
            if (template.AttackFavor != 0)
            {
                ai.AttackFavor = new AttackFavorItem();
                ai.AttackFavor.Type = BattleUnitType.Building;
                ai.AttackFavor.SpeciesId = template.AttackFavor;
            }
            if (template.IsItHero)
            {
                // A hero enters with its skill charged and can be shielded.
                target.SetHeroEnergy(1f);
                go.AddComponent<ShieldBuff>();
            }
        }
        // Recorded units are driven by the recording, not by their AI.
        ai.enabled = !isPlayback;
        if (techEffects)
        {
            go.AddComponent<TechModelBuffShow>();
        }
        else
        {
            go.AddComponent<TechModelBuffShow>().enabled = false;
        }
        if (!isPlayback && GameApp.BattleSystem.IsLiveBattle)
        {
            GameApp.BattleSystem.Recorder.Record_CreateMonster(levelTemplate != null ? levelTemplate.TemplateID : 0, false, star, 100,
                templateId, unit.InstanceId, side, techEffects, false, heroExp, posZ);
        }
        go.transform.position = new Vector3(0f, 0f, -posZ / 100f);
        msInstances.Add(monster);
        return monster;
    }

    /// <summary>Destroys every monster on the field.</summary>
    public static void DestroyAll()
    {
        foreach (Monster monster in Instances.ToArray())
        {
            Object.Destroy(monster.gameObject);
        }
        msInstances.Clear();
    }
}
