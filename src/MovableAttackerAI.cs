using UnityEngine;

/// <summary>
/// AI of a monster that walks to its targets: the target it is approaching, the one it attacks, a
/// door in its way and its preferred kind of target.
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
        base.Update();
    }
}
