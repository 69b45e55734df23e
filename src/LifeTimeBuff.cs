using UnityEngine;

/// <summary>
/// A buff that lasts a while: a stun or stone keeps the unit's movement and AI off until it ends,
/// then gives them back and removes itself.
/// </summary>
public class LifeTimeBuff : MonoBehaviour
{
    public ELifeTimeBuff BuffType = ELifeTimeBuff.None;
    public float TimeLeft;
    AttackTarget mTarget;

    public void InitLifeTimeBuff(ELifeTimeBuff type, float duration, AttackTarget target)
    {
        BuffType = type;
        TimeLeft = duration;
        mTarget = target;
        SetControl(false);
    }

    void SetControl(bool enable)
    {
        if (mTarget == null)
        {
            return;
        }
        MovementAgent movement = mTarget.GetComponent<MovementAgent>();
        if (movement != null)
        {
            if (!enable)
            {
                movement.StopMove();
            }
            movement.enabled = enable;
        }
        AIAgent ai = mTarget.GetComponent<AIAgent>();
        // In a replay the AI stays off: the recording drives the unit.
        bool isReplay = GameApp.BattleSystem.Context.Settlement == null || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Replay;
        if (ai != null && (!enable || (!isReplay && mTarget.Health > 0f)))
        {
            ai.enabled = enable;
        }
    }

    void Update()
    {
        TimeLeft -= Time.deltaTime;
        if (TimeLeft <= 0f)
        {
            // Another buff still holding the unit keeps it held.
            bool held = false;
            foreach (LifeTimeBuff other in GetComponents<LifeTimeBuff>())
            {
                if (other != this && other.TimeLeft > 0f)
                {
                    held = true;
                }
            }
            if (!held)
            {
                SetControl(true);
            }
            Destroy(this);
        }
    }
}
