/*
 * Runs the Lava hero's skill. Start and Update share SkillCDTime and mCdTimeByBuff, counting the
 * cooldown down into the hero's energy bar. CreatAttack plays the skill animation after 0.1 s,
 * then Init runs 1.1 s later. Init hands control back to the AI, and in non-replay battles
 * StartEffect pulls nearby units onto the hero. For BuffTime the hero's physical defence is raised
 * and recorded as a shield, then a blast deals BoomDamage around it. Once the hero's health falls
 * to zero, Update disables its AI and stops every coroutine, which also cuts short any Init still
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroAttackLava : HeroAttack
{
    private AttackTarget mAttackTarget;
    public List<AttackTarget> Targets;

    public List<AttackTarget> BoomTargets;
    private GameObject BoomEffect;
    /// <summary>
    /// Ensures the death handling in Update runs only on the first frame health is at or below
    /// zero.
    /// </summary>
    bool DoOnce = false;
    // Use this for initialization
    void Start()
    {
        DoOnce = false;
        mAttackTarget = GetComponent<AttackTarget>();
        // mCdTimeByBuff is the fraction cut from the template cooldown; with CDTime 20 and a buff
        // of 0.25, SkillCDTime starts at 15 s.
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Lava);
        SkillCDTime = mTemplate.CDTime*(1f-mCdTimeByBuff);
    }

    void Update()
    {
        // Energy in [0, 1) means charging, and energy is set to 1 minus the remaining share of the
        // full cooldown; with 15 s full and 6 s left it becomes 0.6. A negative energy is left
        // untouched.
        if (mAttackTarget.Energy < 1 && mAttackTarget.Energy >= 0f)
        {
            SkillCDTime -= Time.deltaTime;
            mAttackTarget.SetHeroEnergy(1 - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
        }
        // Once full, the countdown is reset to the whole cooldown so the next charge starts from
        // zero, and energy is pinned at 1.
        if (GetComponent<AttackTarget>().Energy >= 1)
        {
            SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
            mAttackTarget.SetHeroEnergy(1);
        }

        // StopAllCoroutines also halts YieldCreatAttack and Init, so an interrupted skill never
        // reaches its blast or the defence restore.
        if (GetComponent<AttackTarget>().Health <= 0f && !DoOnce)
        {
            GetComponent<AIAgent>().enabled = false;
            StopAllCoroutines();
            DoOnce = true;
        }
    }

    /// <summary>
    /// Entry point for the skill; the real work is deferred 0.1 s by a coroutine.
    /// </summary>
    public override void CreatAttack()
    {
        StartCoroutine(YieldCreatAttack(0.1f));
        
    }

    public IEnumerator YieldCreatAttack(float time)
    {
        yield return new WaitForSeconds(time);

        // Movement is switched off only if the hero is moving, while the AI is always switched off
        // so it cannot override the skill animation.
        if (GetComponent<MovementAgent>().IsMoving)
        {
            GetComponent<MovementAgent>().enabled = false;
        }
        GetComponent<AIAgent>().enabled = false;
        if (GetComponent<Animation>().isPlaying)
        {
            GetComponent<Animation>().Stop();
        }
        GetComponent<Animation>().Play("Skill1");
        GetComponent<Animation>().wrapMode = WrapMode.Once;
      
        StartCoroutine(Init());
       
    }

    public IEnumerator Init()
    {
        // The inner if is the body of the outer one, so the AI comes back only outside replays,
        // while the hero is alive and the enemy palace stands; in replays the AI stays off.
        yield return new WaitForSeconds(1.1f);
       
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            if (GetComponent<AttackTarget>().Health > 0f && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }
            
        ShowEffect();
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            // Taunt targets are picked only in non-replay battles with a settlement, using world
            // position and a fixed radius of 20.
            Targets = SelectRangeTargets(gameObject.transform.position, 20f);
            StartEffect(Targets);
        }
        
        

        // Defence is assigned from the monster template plus DefenceValue, not added to the
        // current value, so repeated casts do not stack.
        mAttackTarget.PhysicalDefense = GetComponent<Monster>().Template.PhysicalDefense + Template.DefenceValue;
        RecordShield(true);
        yield return new WaitForSeconds(mTemplate.BuffTime);//buff的持续时间
        BoomEffect = EffectControl.Instance.CreatNormalEffect("Lawafx3");
        BoomEffect.transform.position = new Vector3(transform.position.x, transform.position.y, -350f);
        // The blast uses localPosition and BuffRange, unlike the taunt's world position and radius
        // of 20.
        BoomTargets = SelectBoomRangeTargets(gameObject.transform.localPosition, mTemplate.BuffRange);
        // Restores the template defence as the shield is hidden, before damage is dealt.
        mAttackTarget.PhysicalDefense = GetComponent<Monster>().Template.PhysicalDefense;
        RecordShield(false);
        for (int i = 0; i < BoomTargets.Count; i++)
        {
            // Dead targets in range are skipped so no damage lands on them.
            if (BoomTargets[i].Health > 0)
            {
                CastDamage(BoomTargets[i], mTemplate.BoomDamage);
            }
        }
        HideEffect();

    }

    // The raised defence is the hero's shield; a live battle records it for its replay.
    void RecordShield(bool show)
    {
        // Shield changes are recorded only in live battles that are not replays.
        if (!IsReplay && GameApp.BattleSystem.IsLiveBattle)
        {
            GameApp.BattleSystem.Recorder.Record_ShowHideShield(mAttackTarget, show);
        }
    }

    /// <summary>
    /// For each unit, monsters may be made to walk to and attack the hero, and certain defensive
    /// buildings are retargeted onto it.
    /// </summary>
    public void StartEffect(List<AttackTarget> units)
    {
        foreach (AttackTarget unit in units)
        {
            if (unit.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
            {
                // Because && binds tighter than ||, a monster qualifies if it is neither a Shaman
                // nor a hero, or if it is a hero whose type is not JungleDrummer.
                if (unit.GetComponent<Monster>().Template.MonsterType != EMonsterType.Shaman && !unit.GetComponent<Monster>().Template.IsItHero || (unit.GetComponent<Monster>().Template.IsItHero && unit.GetComponent<Monster>().Template.HeroType != EHeroType.JungleDrummer))
                {
                    MovementAgent movement = unit.GetComponent<MovementAgent>();
                    movement.StopMove();
                    // The unit's current move is stopped and a new one started toward the hero's
                    // grid cell (PosR, PosC).
                    movement.StartMove(GetComponent<BattleUnit>().PosR, GetComponent<BattleUnit>().PosC, int.MaxValue);
                    // Pumpkins, goblins and ghosts drop their favoured and door targets and are
                    // forced onto the hero.
                    if (unit.GetComponent<Monster>().Template.MonsterType == EMonsterType.Pumpkin
                    || unit.GetComponent<Monster>().Template.MonsterType == EMonsterType.Goblin
                    || unit.GetComponent<Monster>().Template.MonsterType == EMonsterType.Ghost
                    )
                    {
                        unit.GetComponent<MovableAttackerAI>().AttackFavor = null;
                        unit.GetComponent<MovableAttackerAI>().mDoorTarget = null;
                        for (int j = 0; j < unit.GetComponent<AIAgent>().AttackTargets.Count; j++)
                        {
                            unit.GetComponent<AIAgent>().AttackTargets.Remove(unit.GetComponent<AIAgent>().AttackTargets[j]);
                        }
                        // Clear followed by Insert leaves the AI's target list holding only this
                        // hero, whatever the loop above removed.
                        unit.GetComponent<AIAgent>().AttackTargets.Clear();
                        unit.GetComponent<AIAgent>().AttackTargets.Insert(0, GetComponent<AttackTarget>());
                        unit.GetComponent<MovableAttackerAI>().mAttackTarget = GetComponent<AttackTarget>();
                    }
                    else
                    {
                        // Other monsters only lose their current targets, and only if they carry a
                        // MovableAttackerAI.
                        if (unit.GetComponent<MovableAttackerAI>() != null)
                        {
                            unit.GetComponent<MovableAttackerAI>().mApproachingTarget = null;
                            unit.GetComponent<MovableAttackerAI>().mAttackTarget = null;
                        }
                    }
                   
                }
            }
            if (unit.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
            {
                // Buildings are resolved through the current town's facility list to read their
                // build type.
                Facility building = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(unit.gameObject);
                if (building.FacilityTemplate.BuildType == EBuildingType.Autoballista
                    || building.FacilityTemplate.BuildType == EBuildingType.Cannon
                    || building.FacilityTemplate.BuildType == EBuildingType.MagicStand
                    || building.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
                {
                
                    for (int i = 0; i < unit.GetComponent<AIAgent>().AttackTargets.Count; i++)
                    {
                        unit.GetComponent<AIAgent>().AttackTargets.Remove(unit.GetComponent<AIAgent>().AttackTargets[i]);
                    }
                    unit.GetComponent<AIAgent>().AttackTargets.Clear();
                    unit.GetComponent<AIAgent>().AttackTargets.Insert(0, GetComponent<AttackTarget>());
                    // A retargeted SwingingMace is recorded so a replay can reproduce the change.
                    if (GameApp.BattleSystem.Context.Settlement != null && building.FacilityTemplate.BuildType == EBuildingType.SwingingMace && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                    {
                        GameApp.BattleSystem.Recorder.Record_RayHitChange(building.GameObject.GetComponent<AttackTarget>(), GetComponent<AttackTarget>());
                    }

                }
            }

        }
    }
   
}
