/*
 * Drives the Medusa hero's skill, with the same cooldown and energy charging as the other heroes.
 * CreatAttack waits 0.1 s, then plays the skill animation. One second later Init damages every
 * unit within 25 of the hero, tints it grey and turns it to stone for BuffTime. After 2 s more it
 * restores movement and, where allowed, the AI. The first frame the hero's health drops to zero,
 * Update disables the AI and stops all coroutines, so a skill still in progress ends early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroAttackMedusa : HeroAttack
{
    private AttackTarget mAttackTarget;
    bool DoOnce = false;

    public List<AttackTarget> BoomTargets;
    public List<BattleUnit> BoomUnits;
    // Use this for initialization
    void Start()
    {
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Medusa);
        SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
    }

    void Update()
    {
        if (mAttackTarget.Energy < 1 && mAttackTarget.Energy >= 0f)
        {
            SkillCDTime -= Time.deltaTime;
            // Energy is 1 minus the remaining share of the full cooldown, e.g. 0.6 with 6 s left
            // of 15 s.
            mAttackTarget.SetHeroEnergy(1 - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
        }
        if (GetComponent<AttackTarget>().Energy >= 1)
        {
            SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
            mAttackTarget.SetHeroEnergy(1);
        }


        // Runs only once, guarded by DoOnce; stopping coroutines also cancels any pending part of
        // Init.
        if (GetComponent<AttackTarget>().Health <= 0f && !DoOnce)
        {
            GetComponent<AIAgent>().enabled = false;
            StopAllCoroutines();
            DoOnce = true;
        }
    }

    public override void CreatAttack()
    {
        StartCoroutine(YieldCreatAttack(0.1f));

    }

    public IEnumerator YieldCreatAttack(float time)
    {
        yield return new WaitForSeconds(time);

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
        yield return new WaitForSeconds(1f);
        // Targets are taken around localPosition with a fixed radius of 25, regardless of
        // BuffRange.
        BoomUnits = SelectRangeUnits(gameObject.transform.localPosition, 25);
        for (int i = 0; i < BoomUnits.Count; i++)
        {
            if (BoomUnits[i].Type == BattleUnitType.Monster)
            {
                // Monsters are damaged, tinted and stoned only while alive; dead ones get none of
                // these.
                if (BoomUnits[i].HostAttackTarget.Health > 0f)
                {
                    CastDamage(BoomUnits[i].HostAttackTarget, mTemplate.MonsterDamage);
                    // Color and TimeStay are set before Init, and the countdown is started only
                    // after Init.
                    MonsterColorChangeBuff buff = BoomUnits[i].gameObject.AddComponent<MonsterColorChangeBuff>();
                    buff.Color = EColorType.gray;
                    buff.TimeStay = Template.BuffTime;
                    buff.Init();
                    buff.StartCountDown = true;
                    StoneTarget(BoomUnits[i], Template.BuffTime);
                }
            }
            else
            {
                // Non-monster units are always tinted and stoned, even with no host attack target;
                // damage is dealt only if that target exists and is alive.
                MonsterColorChangeBuff buff = BoomUnits[i].gameObject.AddComponent<MonsterColorChangeBuff>();
                buff.Color = EColorType.gray;
                buff.TimeStay = Template.BuffTime;
                buff.Init();
                buff.StartCountDown = true;
                if (BoomUnits[i].HostAttackTarget != null)
                    if (BoomUnits[i].HostAttackTarget.Health > 0f)
                    {
                        CastDamage(BoomUnits[i].HostAttackTarget, mTemplate.BuildingDamage);
                    }
                StoneTarget(BoomUnits[i], Template.BuffTime);
            }
        }



        // Movement and AI stay off for these 2 s, on top of the 1 s before the strike.
        yield return new WaitForSeconds(2f);

        GetComponent<MovementAgent>().enabled = true;
        // The AI returns only outside replays, while the hero is alive and the enemy palace is not
        // destroyed.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            if (GetComponent<AttackTarget>().Health > 0f && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }

    }
}
