using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the hero skills. BattleSystem.CreatHeroSkill adds the hero's kind, sets its Template and
/// calls CreatAttack; each kind charges its energy over SkillCDTime (cut by mCdTimeByBuff). The
/// helpers pick enemy units around the hero and deal the skill's damage; damage is dealt in live
/// battles only, since a replay plays the recorded damage.
/// </summary>
public class HeroAttack : MonoBehaviour
{
    protected SkillTemplate mTemplate;
    /// <summary>Share of the cooldown cut by passive skills (0 to 0.9).</summary>
    protected float mCdTimeByBuff = 0f;
    /// <summary>Seconds left before the skill is charged.</summary>
    protected float SkillCDTime = 0f;

    GameObject mSkillEffect;

    public SkillTemplate Template
    {
        get { return mTemplate; }
        set { mTemplate = value; }
    }

    public float CDTimeLeft
    {
        get { return SkillCDTime; }
    }

    public virtual void CreatAttack()
    {
    }

    protected BattleUnitSide MySide
    {
        get
        {
            BattleUnit unit = GetComponent<BattleUnit>();
            return unit != null ? unit.Side : BattleUnitSide.None;
        }
    }

    protected bool IsReplay
    {
        get
        {
            return GameApp.BattleSystem.Context.Settlement == null || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Replay;
        }
    }

    /// <summary>Every enemy unit on the field: monsters of the other side and the other side's buildings.</summary>
    protected List<BattleUnit> EnemyUnits()
    {
        List<BattleUnit> units = new List<BattleUnit>();
        BattleUnitSide side = MySide;
        foreach (BattleUnit unit in GameApp.BattleSystem.AllUnits())
        {
            if (unit == null || unit.gameObject == gameObject)
            {
                continue;
            }
            if (unit.Side != side)
            {
                units.Add(unit);
            }
        }
        return units;
    }

    static float Distance(Vector3 a, Vector3 b)
    {
        return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y));
    }

    /// <summary>Living enemies within range of a position.</summary>
    public List<AttackTarget> SelectRangeTargets(Vector3 position, float range)
    {
        List<AttackTarget> targets = new List<AttackTarget>();
        foreach (BattleUnit unit in EnemyUnits())
        {
            AttackTarget target = unit.HostAttackTarget;
            if (target != null && target.Health > 0f && Distance(unit.transform.position, position) <= range)
            {
                targets.Add(target);
            }
        }
        return targets;
    }

    /// <summary>Enemies an explosion at a (local) position reaches, dead ones included.</summary>
    public List<AttackTarget> SelectBoomRangeTargets(Vector3 position, float range)
    {
        List<AttackTarget> targets = new List<AttackTarget>();
        foreach (BattleUnit unit in EnemyUnits())
        {
            AttackTarget target = unit.HostAttackTarget;
            if (target != null && Distance(unit.transform.localPosition, position) <= range)
            {
                targets.Add(target);
            }
        }
        return targets;
    }

    /// <summary>Living enemies within range of the hero that missiles can pick from.</summary>
    public List<AttackTarget> SelectMissileTargets(float range)
    {
        return SelectRangeTargets(transform.position, range);
    }

    /// <summary>Enemy units (monsters and buildings) within range of a (local) position.</summary>
    public List<BattleUnit> SelectRangeUnits(Vector3 position, float range)
    {
        List<BattleUnit> units = new List<BattleUnit>();
        foreach (BattleUnit unit in EnemyUnits())
        {
            if (Distance(unit.transform.localPosition, position) <= range)
            {
                units.Add(unit);
            }
        }
        return units;
    }

    /// <summary>Deals the skill's damage to a target (live battles only).</summary>
    public void CastDamage(AttackTarget target, float damage)
    {
        if (target == null || target.Health <= 0f || IsReplay)
        {
            return;
        }
        target.CastDamage(damage);
    }

    /// <summary>
    /// A missile hit: the skill's monster or building damage, or the hero's own damage when the
    /// skill has none for that kind of target.
    /// </summary>
    public void DamgeOnTarget(AttackTarget target)
    {
        if (target == null)
        {
            return;
        }
        BattleUnit unit = target.GetComponent<BattleUnit>();
        float damage = 0f;
        if (mTemplate != null)
        {
            damage = unit != null && unit.Type == BattleUnitType.Building ? mTemplate.BuildingDamage : mTemplate.MonsterDamage;
        }
        if (damage <= 0f)
        {
            AttackCaster caster = GetComponent<AttackCaster>();
            damage = caster != null ? caster.PhysicalDamage : 0f;
        }
        CastDamage(target, damage);
    }

    /// <summary>Turns a unit to stone: it cannot move or attack for the time.</summary>
    public void StoneTarget(BattleUnit unit, float time)
    {
        if (unit == null)
        {
            return;
        }
        AttackTarget target = unit.HostAttackTarget;
        LifeTimeBuff buff = unit.gameObject.AddComponent<LifeTimeBuff>();
        buff.InitLifeTimeBuff(ELifeTimeBuff.Stone, time, target != null ? target : unit.gameObject.AddComponent<AttackTarget>());
    }

    /// <summary>Shows the skill's effect on the hero.</summary>
    public void ShowEffect()
    {
        HideEffect();
        string effectName = "Skill" + (mTemplate != null ? mTemplate.Name : string.Empty);
        mSkillEffect = EffectControl.Instance.CreatNormalEffect(effectName);
        mSkillEffect.transform.parent = transform;
        mSkillEffect.transform.localPosition = Vector3.zero;
    }

    public void HideEffect()
    {
        if (mSkillEffect != null)
        {
            Destroy(mSkillEffect);
            mSkillEffect = null;
        }
    }
}
