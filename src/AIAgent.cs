using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle AI of a unit: the targets it attacks, first entry first. In a live battle a unit
/// without a live target in range turns to the nearest enemy in range and attacks it every
/// AttackInterval seconds; replays switch the AI off and play the recorded attacks instead.
/// </summary>
public class AIAgent : MonoBehaviour
{
    public List<AttackTarget> AttackTargets = new List<AttackTarget>();
    public float AttackRange = 30f;
    public float AttackInterval = 1f;
    public int AttackTemplateId = 1;

    protected float mAttackTimer = 0f;

    /// <summary>The first live target in AttackTargets, or null.</summary>
    public AttackTarget CurrentTarget
    {
        get
        {
            for (int i = 0; i < AttackTargets.Count; i++)
            {
                if (AttackTargets[i] != null && AttackTargets[i].Health > 0f)
                {
                    return AttackTargets[i];
                }
            }
            return null;
        }
    }

    /// <summary>Only a live, unpaused battle's AI fights, and only while its unit lives.</summary>
    protected bool IsFighting
    {
        get
        {
            if (!GameApp.BattleSystem.IsLiveBattle || GameApp.BattleSystem.Paused || !GameApp.BattleSystem.Context.IsStarted || GameApp.BattleSystem.Context.VoluntarilyQuit)
            {
                return false;
            }
            AttackTarget self = GetComponent<AttackTarget>();
            return self == null || self.Health > 0f;
        }
    }

    protected bool InRange(AttackTarget target)
    {
        return Vector2.Distance(transform.position, target.transform.position) <= AttackRange;
    }

    /// <summary>The living enemy units on the field: monsters and buildings of the other side.</summary>
    protected List<AttackTarget> Enemies()
    {
        List<AttackTarget> enemies = new List<AttackTarget>();
        BattleUnit self = GetComponent<BattleUnit>();
        foreach (BattleUnit unit in GameApp.BattleSystem.AllUnits())
        {
            if (unit.Side == self.Side || unit.Side == BattleUnitSide.None || unit.Type == BattleUnitType.Magic)
            {
                continue;
            }
            AttackTarget target = unit.HostAttackTarget;
            if (target != null && target.Health > 0f)
            {
                enemies.Add(target);
            }
        }
        return enemies;
    }

    /// <summary>The nearest of the targets, or null.</summary>
    protected AttackTarget Nearest(List<AttackTarget> targets)
    {
        AttackTarget nearest = null;
        float best = float.MaxValue;
        foreach (AttackTarget target in targets)
        {
            float distance = Vector2.Distance(transform.position, target.transform.position);
            if (distance < best)
            {
                best = distance;
                nearest = target;
            }
        }
        return nearest;
    }

    protected virtual void Update()
    {
        if (!IsFighting)
        {
            return;
        }
        AttackTarget target = CurrentTarget;
        if (target == null || !InRange(target))
        {
            // A standing unit turns to the nearest enemy within its reach.
            target = Nearest(Enemies().FindAll(InRange));
            AttackTargets.Clear();
            if (target == null)
            {
                return;
            }
            AttackTargets.Add(target);
        }
        Attack(target);
    }

    /// <summary>Attacks a target in range once the attack interval has passed.</summary>
    protected void Attack(AttackTarget target)
    {
        mAttackTimer -= Time.deltaTime;
        if (mAttackTimer > 0f || !InRange(target))
        {
            return;
        }
        mAttackTimer = AttackInterval;
        AttackCaster caster = GetComponent<AttackCaster>();
        if (caster != null)
        {
            GameApp.BattleSystem.CreateAttackObject(caster, target, AttackTemplate.GetTemplate(AttackTemplateId), null);
        }
    }
}
