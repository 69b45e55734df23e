/*
 * Drives the Teddy hero's bullet skill, and runs like the MK2 missile skill with a few
 * differences. Init waits 1.8 s, and all bullets are launched in the same frame with no per-shot
 * delay or rotation. Bullets travel at speed 100, and hits use EffectControl's effect. Targets are
 * drawn at random and recorded in non-replay battles, or read from the player's recorded list
 * otherwise. Each bullet's tween callback deals the damage and removes the bullet from the shared
 * targets and Effects lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroAttackMissile : HeroAttack
{

    public List<BattleUnit> targets;
    public List<GameObject> Effects;//存放喷出的特效
    public List<GameObject> NeedDestoryObj;
    public List<int> targetsNum;
    void Start()
    {
        targets = new List<BattleUnit>();
        Effects = new List<GameObject>();
        targetsNum = new List<int>();

        // The cooldown buff is looked up for EHeroType.Teddy.
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Teddy);
        SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing here runs until the battle has started, including quit cleanup.
        if (GameApp.BattleSystem.Context.IsStarted)
        {
            if (GetComponent<AttackTarget>().Energy < 1 && GetComponent<AttackTarget>().Energy >= 0f)
            {
                SkillCDTime -= Time.deltaTime;
                GetComponent<AttackTarget>().SetHeroEnergy(1 - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
            }

            if (GetComponent<AttackTarget>().Energy >= 1)
            {
                SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
                GetComponent<AttackTarget>().SetHeroEnergy(1);
            }
          

            for (int i = 0; i < Effects.Count; i++)
            {
                if (Effects[i] != null)
                {
                    // Disabled bullet tweens are re-enabled each frame so every bullet reaches its
                    // end point.
                    if (Effects[i].gameObject.GetComponent<TweenPosition>() != null && !Effects[i].gameObject.GetComponent<TweenPosition>().enabled)
                    {
                        Effects[i].gameObject.GetComponent<TweenPosition>().enabled = true;
                    }
                }
            }
            // A voluntary quit destroys bullets still in flight and stops Init.
            if (GameApp.BattleSystem.Context.VoluntarilyQuit)
            {
                targets.Clear();
                for (int i = 0; i < Effects.Count; i++)
                {
                    if (Effects[i] != null) Destroy(Effects[i]);
                }

                StopAllCoroutines();
            }
        }
    }

   
    public override void CreatAttack()
    {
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
        // The 1.8 s wait precedes target selection and restoring movement and the AI.
        yield return new WaitForSeconds(1.8f);
       
        List<AttackTarget> missileTargets = new List<AttackTarget>();
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            GetComponent<AIAgent>().enabled = true;
        }
       

        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                List<AttackTarget> targetList = SelectMissileTargets(mTemplate.BuffRange);
                // An empty or null candidate list yields no bullets; the same target may be chosen
                // more than once.
                for (int i = 0; i < mTemplate.MagicBulletNumber; i++)
                {
                    if (targetList != null && targetList.Count > 0)
                    {
                        // The int overload of Random.Range excludes the max, so targetIndex
                        // indexes safely; duplicates are allowed.
                        int targetIndex = UnityEngine.Random.Range(0, targetList.Count);
                        missileTargets.Add(targetList[targetIndex]);

                    }
                }
                GameApp.BattleSystem.Recorder.RecordMissileTargets(missileTargets);
            }
            else
            {
                // Replays and battles without a settlement use the player's recorded target list
                // instead of drawing again.
                missileTargets = GameApp.BattleSystem.Player.mMissleTargets;

            }
        }
        else
        {
            missileTargets = GameApp.BattleSystem.Player.mMissleTargets;
        }
        if (missileTargets != null)
        {
            // With no wait inside this loop, every bullet is spawned in the same frame.
            for (int i = 0; i <  missileTargets.Count; i++)
            {
                if (missileTargets[i] != null)
                {
                    GameObject bullet = GameApp.InstantiatePrefab("Effect/Prefabs", "TeddyBullet6");
                    // The bullet starts at the hero's full 3D position, z included.
                    bullet.transform.position = GetComponent<BattleUnit>().transform.position;
                    bullet.SetActive(true);
                    if (bullet.GetComponent<EffectPrefab>() == null)
                    {
                        // LifeTime 1 is set only when the prefab lacks an EffectPrefab component.
                        bullet.AddComponent<EffectPrefab>().LifeTime = 1;
                    }
                    Vector2 startPos = bullet.transform.position;
                    Vector2 endPos = missileTargets[i].transform.position;
                    float distance = Vector2.Distance(startPos, endPos);
                    // Flight time is distance over a speed of 100, so a target 200 units away
                    // takes 2 s.
                    float duration = distance / 100; //注意这个100的速度先写死的
                    // endPos is a Vector2, so the tween's end point has z = 0.
                    TweenPosition tween = TweenPosition.Begin(bullet, duration, endPos);
                    BattleUnit target = missileTargets[i].GetComponent<BattleUnit>();
                    targets.Add(target);
                    Effects.Add(bullet);
                    // Each closure captures that iteration's own target and bullet locals.
                    tween.onFinished.Add(new EventDelegate(() => OnMovingFinished(target, bullet)));
                }
            }
           
        }

    }

    /// <summary>
    /// Each finished tween hits the target its bullet was launched at and destroys that bullet.
    /// </summary>
    public void OnMovingFinished(BattleUnit target, GameObject missile)
    {
        // A target destroyed before impact takes no damage, but its bullet is still removed.
        if (target != null)
        {
            Vector3 pos = target.transform.position;
            DamgeOnTarget(target.GetComponent<AttackTarget>());
            GameObject hitEffect = EffectControl.Instance.CreatNormalEffect("TeddyBullethit1");
            // The hit effect uses the target's full position, z included.
            hitEffect.transform.position = pos;
        }
        targets.Remove(target);

        Destroy(missile);
        Effects.Remove(missile);
      
    }
}
