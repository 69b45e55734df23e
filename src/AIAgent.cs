using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle AI of a unit: the targets it attacks, first entry first. Live battles attack the first
/// live target in range every AttackInterval seconds; replays switch the AI off and play the
/// recorded attacks instead.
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

    protected virtual void Update()
    {
        // Only a live battle's AI attacks; a replay plays the recorded attacks.
        if (!GameApp.BattleSystem.IsLiveBattle || !GameApp.BattleSystem.Context.IsStarted || GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            return;
        }
        AttackTarget self = GetComponent<AttackTarget>();
        if (self != null && self.Health <= 0f)
        {
            return;
        }
        AttackTarget target = CurrentTarget;
        if (target == null)
        {
            return;
        }
        mAttackTimer -= Time.deltaTime;
        if (mAttackTimer > 0f)
        {
            return;
        }
        if (Vector2.Distance(transform.position, target.transform.position) > AttackRange)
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
