using UnityEngine;

/// <summary>
/// The part of a battle unit that can be hit: health, defence and, for heroes, the skill energy
/// (0 to 1). Damage is recorded in live battles; a replay applies recorded damage and deaths.
/// </summary>
public class AttackTarget : MonoBehaviour
{
    public float Health = 100f;
    public float HealthMax = 100f;
    public float PhysicalDefense = 0f;
    public float MagicalDefense = 0f;

    float mEnergy = 0f;

    public float Energy
    {
        get { return mEnergy; }
    }

    public bool IsDead
    {
        get { return Health <= 0f; }
    }

    public Monster monster
    {
        get { return GetComponent<Monster>(); }
    }

    public BattleUnit battleUnit
    {
        get { return GetComponent<BattleUnit>(); }
    }

    /// <summary>Sets the hero's skill energy, kept between 0 and 1.</summary>
    public void SetHeroEnergy(float energy)
    {
        mEnergy = Mathf.Clamp(energy, 0f, 1f);
    }

    /// <summary>
    /// Live damage: physical damage less the defence (at least 1), recorded, and a death when the
    /// health runs out. Returns the damage dealt.
    /// </summary>
    public float CastDamage(float damage)
    {
        if (IsDead)
        {
            return 0f;
        }
        float dealt = Mathf.Max(1f, damage - PhysicalDefense);
        Health -= dealt;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            GameApp.BattleSystem.Recorder.Record_Damage(this, dealt);
        }
        if (Health <= 0f)
        {
            Health = 0f;
            string deathAct = "Death";
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GameApp.BattleSystem.Recorder.Record_Death(this, deathAct);
            }
            Die(deathAct);
        }
        return dealt;
    }

    /// <summary>Recorded damage: taken as it is.</summary>
    public void CastDamageForPlayback(float damage)
    {
        if (IsDead)
        {
            return;
        }
        Health = Mathf.Max(0f, Health - damage);
    }

    /// <summary>Recorded death: plays the recorded animation and takes the unit out of the fight.</summary>
    public void CastDeathForPlayback(string deathAct)
    {
        Health = 0f;
        Die(deathAct);
    }

    void Die(string deathAct)
    {
        Monster host = GetComponent<Monster>();
        if (host != null)
        {
            host.mStatus = MonsterStatus.Dead;
            MovementAgent movement = GetComponent<MovementAgent>();
            if (movement != null)
            {
                movement.StopMove();
            }
        }
        Animation animation = GetComponent<Animation>();
        if (animation != null && !string.IsNullOrEmpty(deathAct))
        {
            animation.Play(deathAct);
            animation.wrapMode = WrapMode.ClampForever;
        }
        BattleUnit unit = GetComponent<BattleUnit>();
        if (unit != null && unit.Type == BattleUnitType.Building)
        {
            GameApp.BattleSystem.OnBuildingDestroyed(this);
        }
    }
}
