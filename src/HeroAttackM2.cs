/*
 * Drives a missile hero's skill. Update runs only once the battle has started: it charges energy
 * from the cooldown, re-enables any disabled missile tween, and on a voluntary quit destroys
 * in-flight missiles and stops launching. After the animation starts, Init waits 1 s and fills
 * missileTargets. In a non-replay battle with a settlement it draws them at random and records
 * them; otherwise it replays the recorded list. Each missile's tween calls OnMovingFinished, which
 * removes it from the shared targets and Effects lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// MK2 missile hero skill using its own cooldown buff: fires MagicBulletNumber homing missiles at
/// randomly chosen targets, one every 0.1 s.
/// </summary>
public class HeroAttackM2 : HeroAttack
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
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.MK2);
        SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
    }

    // Update is called once per frame
    void Update()
    {
        // Cooldown charging, tween upkeep and quit cleanup are all skipped until the battle
        // context reports it has started.
        if (GameApp.BattleSystem.Context.IsStarted)
        {
            if (GetComponent<AttackTarget>().Energy < 1 && GetComponent<AttackTarget>().Energy >= 0f)
            {
                // Same charge formula as the other heroes: energy = 1 − remaining / (CDTime × (1 −
                // mCdTimeByBuff)).
                SkillCDTime -= Time.deltaTime;
                GetComponent<AttackTarget>().SetHeroEnergy(1 - SkillCDTime / (mTemplate.CDTime * ( 1f - mCdTimeByBuff)));
            }
            if (GetComponent<AttackTarget>().Energy >= 1)
            {
                SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
                GetComponent<AttackTarget>().SetHeroEnergy(1);
            }
            // Any missile whose TweenPosition has been disabled is switched back on every frame so
            // it keeps flying to its target.
            for (int i = 0; i < Effects.Count; i++)
            {
                if (Effects[i] != null)
                {
                    if (Effects[i].gameObject.GetComponent<TweenPosition>() != null && !Effects[i].gameObject.GetComponent<TweenPosition>().enabled)
                    {
                        Effects[i].gameObject.GetComponent<TweenPosition>().enabled = true;
                    }
                }
            }
            // On a voluntary quit, pending missiles are destroyed and coroutines stopped, so no
            // more missiles are launched.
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
        // The AI is turned off for the duration of the animation and turned back on by Init.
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
       
        List<AttackTarget> missileTargets = new List<AttackTarget>();
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            // The AI returns right after the 1 s wait and only outside replays; unlike Lava and
            // Medusa, health is not checked.
            GetComponent<AIAgent>().enabled = true;
        }
        

        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                List<AttackTarget> targetList = SelectMissileTargets(mTemplate.BuffRange);
                // MagicBulletNumber draws are made from targetList; if the list is null or empty,
                // missileTargets stays empty and no missile is fired.
                for (int i = 0; i < mTemplate.MagicBulletNumber; i++)
                {
                    if (targetList != null && targetList.Count > 0)
                    {
                        // Random.Range with ints excludes the upper bound, so targetIndex is
                        // always a valid index; the same target may be picked more than once.
                        int targetIndex = UnityEngine.Random.Range(0, targetList.Count);
                        missileTargets.Add(targetList[targetIndex]);

                    }
                }
                // The chosen targets are recorded so a replay fires at the same units.
                GameApp.BattleSystem.Recorder.RecordMissileTargets(missileTargets);
            }
            else
            {
                // Replays reuse the recorded targets instead of drawing new random ones.
                missileTargets = GameApp.BattleSystem.Player.mMissleTargets;

            }
        }
        else
        {
            missileTargets = GameApp.BattleSystem.Player.mMissleTargets;
        }
        if (missileTargets != null)
        {
            for (int i = 0; i < missileTargets.Count; i++)
            {
                if (missileTargets[i] != null)
                {
                    // The wait comes before each launch, so even the first missile leaves 0.1 s
                    // after Init resumes; null entries are skipped without waiting.
                    yield return new WaitForSeconds(0.1f);
                    GameObject missile = GameApp.InstantiatePrefab("Effect/Prefabs/Bullet", "Missilec6");
                    Vector3 postart = GetComponent<BattleUnit>().transform.position;
                    missile.transform.position = new Vector3(postart.x, postart.y, -350f);
                    missile.SetActive(true);
                    if (missile.GetComponent<EffectPrefab>() == null)
                    {
                        // LifeTime 5 is set only when the prefab lacks an EffectPrefab component.
                        missile.AddComponent<EffectPrefab>().LifeTime = 5;
                    }

                    Vector3 forward = missileTargets[i].transform.position - missile.transform.position;

                    // z is zeroed so the heading is computed in the screen plane only.
                    forward.z = 0f;

                    Vector3 upwards = missileTargets[i].transform.forward;

                    // Atan gives an angle in (−90°, 90°), so for x ≤ 0 it is shifted by −180° into
                    // the left half-plane; for forward (−1, 1), atan(−1) is −45°, giving −225°,
                    // which is the same as 135° (up and to the left).
                    if (forward.x > 0f)
                        missile.transform.localEulerAngles = new Vector3(0f, 0f,  (float)System.Math.Atan(forward.y / forward.x) / Mathf.PI * 180);
                    else
                        missile.transform.localEulerAngles = new Vector3(0f, 0f,  (float)System.Math.Atan(forward.y / forward.x) / Mathf.PI * 180 - 180f);
                    Vector2 startPos = missile.transform.position;
                    Vector2 endPos = missileTargets[i].transform.position;
                    float distance = Vector2.Distance(startPos, endPos);
                    // Flight time is distance over a speed of 75, so a target 150 units away is
                    // reached in 2 s.
                    float duration = distance / 75; //注意这个75的速度先写死的
                    // The end point keeps z at −350, matching the launch depth.
                    TweenPosition tween = TweenPosition.Begin(missile, duration, new Vector3(endPos.x, endPos.y, -350f));
                    BattleUnit target = missileTargets[i].GetComponent<BattleUnit>();
                    targets.Add(target);
                    Effects.Add(missile);
                    // target and missile are declared inside the loop, so each callback captures
                    // its own pair.
                    tween.onFinished.Add(new EventDelegate(() => OnMovingFinished(target, missile)));
                }
            }
           
        }

    }

    /// <summary>
    /// Each finished tween hits the target its missile was launched at and destroys that missile.
    /// </summary>
    public void OnMovingFinished(BattleUnit target, GameObject missile)
    {
        // If the target was destroyed mid-flight, no damage or hit effect happens, but the missile
        // is still cleaned up.
        if (target != null)
        {
            Vector3 pos = target.transform.position;
            DamgeOnTarget(target.GetComponent<AttackTarget>());
            GameObject hitEffect = GameApp.InstantiatePrefab("Effect/Prefabs/AttackFx", "Missilebullethit1");
            hitEffect.transform.position = new Vector3(pos.x, pos.y, -360f);
        }
        targets.Remove(target);

        Destroy(missile);
        Effects.Remove(missile);
      
    }
}
