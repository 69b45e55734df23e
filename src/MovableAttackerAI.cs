using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI of a monster that walks to its targets: the target it is approaching, the one it attacks, a
/// door in its way and its preferred kind of target. Without a live target it picks the nearest
/// enemy of its favoured kind (else the nearest enemy), walks to it until it is in range, stops
/// and attacks it, and picks the next when it falls; each move and stop is recorded.
/// </summary>
public class MovableAttackerAI : AIAgent
{
    public AttackFavorItem AttackFavor;
    public AttackTarget mDoorTarget;
    public AttackTarget mApproachingTarget;
    public AttackTarget mAttackTarget;

    protected override void Update()
    {
        if (mAttackTarget != null && mAttackTarget.Health <= 0f)
        {
            mAttackTarget = null;
        }
        if (mAttackTarget != null && !AttackTargets.Contains(mAttackTarget))
        {
            AttackTargets.Insert(0, mAttackTarget);
        }
        if (!IsFighting)
        {
            return;
        }
        MovementAgent movement = GetComponent<MovementAgent>();
        Monster monster = GetComponent<Monster>();
        BattleUnit unit = GetComponent<BattleUnit>();
        AttackTarget target = CurrentTarget;
        if (target == null)
        {
            target = ChooseTarget();
            AttackTargets.Clear();
            if (target == null)
            {
                Stop(movement, unit);
                monster.mStatus = MonsterStatus.None;
                return;
            }
            AttackTargets.Add(target);
        }
        if (!InRange(target))
        {
            if (mApproachingTarget != target || !movement.IsMoving)
            {
                mApproachingTarget = target;
                int targetId = target.battleUnit.InstanceId;
                movement.StartMove(targetId, AttackTemplateId, int.MaxValue, 0);
                monster.mStatus = MonsterStatus.Move;
                GameApp.BattleSystem.Recorder.Record_StartMove(unit, targetId, AttackTemplateId);
            }
            return;
        }
        Stop(movement, unit);
        mAttackTarget = target;
        monster.mStatus = MonsterStatus.Attack;
        Attack(target);
    }

    void Stop(MovementAgent movement, BattleUnit unit)
    {
        if (movement.IsMoving || mApproachingTarget != null)
        {
            movement.StopMove();
            mApproachingTarget = null;
            GameApp.BattleSystem.Recorder.Record_StopMove(unit, transform.position);
        }
    }

    /// <summary>The nearest living enemy of the favoured kind, else the nearest living enemy.</summary>
    AttackTarget ChooseTarget()
    {
        List<AttackTarget> enemies = Enemies();
        if (AttackFavor != null)
        {
            List<AttackTarget> favoured = enemies.FindAll(IsFavoured);
            if (favoured.Count > 0)
            {
                return Nearest(favoured);
            }
        }
        return Nearest(enemies);
    }

    bool IsFavoured(AttackTarget target)
    {
        BattleUnit unit = target.battleUnit;
        if (unit.Type != AttackFavor.Type)
        {
            return false;
        }
        if (unit.Type == BattleUnitType.Building)
        {
            return (int)unit.HostFacility.FacilityTemplate.BuildType == AttackFavor.SpeciesId;
        }
        Monster monster = target.monster;
        return monster != null && monster.Template != null && monster.Template.Type == AttackFavor.SpeciesId;
    }
}
