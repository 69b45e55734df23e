using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs battles: EnterBattle sets up a live battle on the defender's town and records it; the
/// BattlePlayer plays recordings. Update ticks the player with the scaled frame time and the live
/// battle's clock; a live battle ends when it is left, when the defender's town is destroyed,
/// when the attacker's whole army has fallen or when its time is up, and ConfirmBattleResult
/// then settles it on the attacker's town.
/// </summary>
public class BattleSystem : KernelSystem
{
    /// <summary>Seconds a live battle lasts at most.</summary>
    public static float BattleTimeLimit = 180f;

    BattleContext mContext = new BattleContext();
    BattlePlayer mPlayer = new BattlePlayer();
    Recorder mRecorder = new Recorder();
    BattleAssist mAssist = new BattleAssist();
    List<GameObject> mAttackObjects = new List<GameObject>();
    int mNextInstanceId = 1;
    /// <summary>The monsters deployed from each entry of the attacker's army.</summary>
    Dictionary<CombatUnit, List<Monster>> mDeployed = new Dictionary<CombatUnit, List<Monster>>();
    float mBattleTime = 0f;
    bool mIsLiveBattle = false;
    bool mIsConfirmed = true;

    public bool HeroDeathAttackA = false;
    public bool HeroDeathAttackD = false;
    /// <summary>The battle type a replay recorded.</summary>
    public EBattleType ReplayBattleTpye = EBattleType.None;
    /// <summary>The world boss shelter, made when a world boss battle is replayed.</summary>
    public GameObject WorldBossShalter;

    public BattleContext Context
    {
        get { return mContext; }
    }

    public BattleStage CurrentStage
    {
        get { return mContext.CurrentStage; }
        set { mContext.CurrentStage = value; }
    }

    public BattlePlayer Player
    {
        get { return mPlayer; }
    }

    public Recorder Recorder
    {
        get { return mRecorder; }
    }

    public BattleAssist Assist
    {
        get { return mAssist; }
    }

    public bool IsEnemyPalaceDestroyed
    {
        get { return mContext.IsEnemyPalaceDestroyed; }
    }

    public bool IsLiveBattle
    {
        get { return mIsLiveBattle; }
    }

    public float BattleTime
    {
        get { return mBattleTime; }
    }

    /// <summary>Battle speed: the game's time scale.</summary>
    public float Speed
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }

    /// <summary>A paused battle's units neither move nor fight, and its time stands.</summary>
    public bool Paused { get; set; }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        mPlayer.Update(elapsed);
        if (!mIsLiveBattle || Paused)
        {
            return;
        }
        mBattleTime += elapsed;
        mRecorder.Update(elapsed);
        if (mContext.VoluntarilyQuit || mContext.IsEnemyPalaceDestroyed && mContext.AliveWightNum <= 0 || mBattleTime >= BattleTimeLimit || IsArmySpent())
        {
            EndBattle();
            // A battle played out shows its results; one left goes home at once.
            if (!mContext.VoluntarilyQuit)
            {
                GameApp.GameGui.OpenUI(EUiPanel.CombatEnd);
            }
        }
    }

    public void Quit()
    {
        mIsLiveBattle = false;
        mRecorder.Stop();
    }

    public int NextInstanceId()
    {
        return mNextInstanceId++;
    }

    /// <summary>Every unit on the field.</summary>
    public List<BattleUnit> AllUnits()
    {
        List<BattleUnit> units = new List<BattleUnit>();
        foreach (BattleUnit unit in BattleUnit.Instances)
        {
            if (unit.gameObject.activeInHierarchy)
            {
                units.Add(unit);
            }
        }
        return units;
    }

    /// <summary>
    /// Starts a live battle of attacker against defender with the attacker's settlement: the
    /// defender's town becomes current (the attacker's leaves the field), its buildings become
    /// whole units numbered 1, 2, … in facility id order as its replay numbers them, and the
    /// battle is recorded from its first frame.
    /// </summary>
    public void EnterBattle(Town attacker, Town defender, BattleSettlement settlement, LevelTemplate level)
    {
        mContext = new BattleContext();
        mContext.MyTown = attacker;
        mContext.EnemyTown = defender;
        mContext.Settlement = settlement;
        mContext.Level = level;
        mContext.CurrentStage = new BattleStage(mContext);
        mNextInstanceId = 1;
        mDeployed.Clear();
        mBattleTime = 0f;
        mIsConfirmed = false;
        HeroDeathAttackA = false;
        HeroDeathAttackD = false;
        BufferManager.GetInstance().Clear();
        PassiveSkill.GetInstance().Clear();
        ClearAttackObjects();
        Monster.DestroyAll();

        if (defender != null)
        {
            GameApp.GameWorld.SetCurrentTown(defender);
        }
        mRecorder.Start();
        mRecorder.Record_EnterBattle(settlement != null ? settlement.BattleType : EBattleType.None, TownTable(defender));
        if (defender != null)
        {
            NumberBuildings(defender);
        }
        // The techs in use on each side, recorded for the replay.
        BufferManager buffers = BufferManager.GetInstance();
        AddMonsterTechs(attacker, buffers.AttackMonsterTechDic);
        AddMonsterTechs(defender, buffers.DefenseMonsterTechDic);
        if (defender != null)
        {
            foreach (Tech tech in defender.mBuildingTechs.Values)
            {
                if (tech.GetTechTemplateUse() != null && defender.Facilities.ContainsKey(tech.mOwnerId))
                {
                    buffers.DefenseBuildingTechDic[tech.mOwnerId] = tech.GetTechTemplateUse();
                }
            }
        }
        mRecorder.Record_MonsterTech(true, buffers.AttackMonsterTechDic);
        mRecorder.Record_MonsterTech(false, buffers.DefenseMonsterTechDic);
        mRecorder.Record_BuildingTech(buffers.DefenseBuildingTechDic);
        mRecorder.Record_BuffAdd(true, 1, HeroSkills(buffers.AttackBuffDic));
        mRecorder.Record_BuffAdd(false, 1, HeroSkills(buffers.DefenceBuffDic));
        QueryAllBuildingWight();
        mContext.AliveWightNum = mContext.AllWightNum;
        EffectControl.Instance.PreCreatBigEffect();
        mContext.VoluntarilyQuit = false;
        mContext.IsStarted = true;
        mIsLiveBattle = true;
    }

    /// <summary>The passive skills in force on a side, as hero type and skill id.</summary>
    static List<KeyValuePair<EHeroType, int>> HeroSkills(Dictionary<EHeroType, List<PassiveSkillTemplate>> buffs)
    {
        List<KeyValuePair<EHeroType, int>> skills = new List<KeyValuePair<EHeroType, int>>();
        foreach (KeyValuePair<EHeroType, List<PassiveSkillTemplate>> hero in buffs)
        {
            foreach (PassiveSkillTemplate skill in hero.Value)
            {
                skills.Add(new KeyValuePair<EHeroType, int>(hero.Key, skill.TemplateID));
            }
        }
        return skills;
    }

    static void AddMonsterTechs(Town town, Dictionary<EMonsterType, TechTemplate> techs)
    {
        if (town == null)
        {
            return;
        }
        foreach (Tech tech in town.mMonsterTechs.Values)
        {
            if (tech.GetTechTemplateUse() != null)
            {
                techs[(EMonsterType)tech.mOwnerId] = tech.GetTechTemplateUse();
            }
        }
    }

    /// <summary>
    /// Makes the facilities of the defender's town whole building units of the defending side,
    /// numbered 1, 2, … in facility id order, so that live battles and their replays address
    /// them alike with ids that fit a recording.
    /// </summary>
    public void NumberBuildings(Town town)
    {
        List<int> ids = new List<int>(town.Facilities.Keys);
        ids.Sort();
        for (int i = 0; i < ids.Count; i++)
        {
            GameObject go = town.Facilities[ids[i]].GameObject;
            if (go == null)
            {
                continue;
            }
            BattleUnit unit = BattleUnit.AttachToFacility(town.Facilities[ids[i]], go);
            unit.InstanceId = i + 1;
            mPlayer.InsertActor(unit.InstanceId, unit);
            mNextInstanceId = Mathf.Max(mNextInstanceId, unit.InstanceId + 1);
        }
    }

    /// <summary>A town in the Lua-table form Town.GetSCTownByXTable reads: Name and the Layout list.</summary>
    public static XTable TownTable(Town town)
    {
        XTable table = new XTable();
        if (town == null)
        {
            return table;
        }
        SCTOWN info = town.GetTown(false);
        table["Name"] = info.profile != null ? info.profile.name : string.Empty;
        XTable layout = new XTable();
        int index = 1;
        if (info.layout != null)
        {
            foreach (SprotoType.town.BuildingProfile profile in info.layout.Values)
            {
                XTable item = new XTable();
                item["Bid"] = (int)profile.bid;
                item["X"] = (int)profile.x;
                item["Y"] = (int)profile.y;
                item["Level"] = (int)profile.level;
                layout[(index++).ToString()] = item;
            }
        }
        table["Layout"] = layout;
        return table;
    }

    /// <summary>
    /// Adds up the weight (one per building) of the living buildings of the town on the field,
    /// the defender's; the palace stands while one of them is a palace.
    /// </summary>
    public void QueryAllBuildingWight()
    {
        int all = 0;
        Town town = GameApp.GameWorld.CurrentTown;
        if (town != null)
        {
            foreach (Facility facility in town.Facilities.Values)
            {
                AttackTarget target = facility.GameObject != null ? facility.GameObject.GetComponent<AttackTarget>() : null;
                if (target != null && target.Health > 0f)
                {
                    all++;
                    if (facility.FacilityTemplate.BuildType == EBuildingType.Palace)
                    {
                        mContext.IsEnemyPalaceDestroyed = false;
                    }
                }
            }
        }
        mContext.AllWightNum = all;
    }

    /// <summary>Stars of the destruction so far: half the town, the palace, the whole town.</summary>
    public int StarGrade
    {
        get
        {
            int stars = 0;
            if (mContext.DestoryPercent >= 50f)
            {
                stars++;
            }
            if (mContext.IsEnemyPalaceDestroyed)
            {
                stars++;
            }
            if (mContext.DestoryPercent >= 100f)
            {
                stars++;
            }
            return stars;
        }
    }

    /// <summary>The attacker has sent its whole army and all of it has fallen.</summary>
    bool IsArmySpent()
    {
        if (mContext.MyTown == null || mDeployed.Count == 0)
        {
            return false;
        }
        foreach (CombatUnit army in mContext.MyTown.ExpeditionsArmy)
        {
            if (LeftToDeploy(army) > 0)
            {
                return false;
            }
        }
        foreach (List<Monster> sent in mDeployed.Values)
        {
            if (sent.Exists(m => !m.GetComponent<AttackTarget>().IsDead))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>How many of an army entry are still to deploy.</summary>
    public int LeftToDeploy(CombatUnit army)
    {
        List<Monster> sent;
        return army.Count - (mDeployed.TryGetValue(army, out sent) ? sent.Count : 0);
    }

    /// <summary>The monster deployed from a hero's army entry, or null.</summary>
    public Monster DeployedHero(CombatUnit army)
    {
        List<Monster> sent;
        return mDeployed.TryGetValue(army, out sent) && sent.Count > 0 ? sent[0] : null;
    }

    /// <summary>
    /// Deploys one of an army entry of the attacker on the field at a position (the field starts
    /// at 0,0): a troop or a hero with its health left, recorded where it stands.
    /// </summary>
    public Monster Deploy(CombatUnit army, Vector3 position)
    {
        if (!mIsLiveBattle || army.MonsterTemplate == null || LeftToDeploy(army) <= 0)
        {
            return null;
        }
        bool isHero = army.CombatUnitType == ECombatUnitType.Hero;
        Monster monster = Monster.Create(army.MonsterTemplate.TemplateID, BattleUnitSide.SideB, CommonSettings.MonsterPosz++, 0, 0, 0, 0,
            mContext.Level, false, false, false, true, NGController.mIsNGing);
        monster.transform.position = new Vector3(Mathf.Max(0f, position.x), Mathf.Max(0f, position.y), 0f);
        mRecorder.Record_StopMove(monster.BattleUnitComp, monster.transform.position);
        if (isHero && army.HeroHealthPoint < 1f)
        {
            AttackTarget target = monster.GetComponent<AttackTarget>();
            target.Health = Mathf.Max(1f, target.HealthMax * army.HeroHealthPoint);
            mRecorder.Record_ObjHealth(target, (int)target.Health);
        }
        if (!mDeployed.ContainsKey(army))
        {
            mDeployed[army] = new List<Monster>();
        }
        mDeployed[army].Add(monster);
        if (isHero)
        {
            NGController.mIsSendHero = true;
        }
        return monster;
    }

    /// <summary>A building fell: the alive weight and the destroy percent follow; the palace ends the defence.</summary>
    public void OnBuildingDestroyed(AttackTarget target)
    {
        mContext.AliveWightNum = Mathf.Max(0, mContext.AliveWightNum - 1);
        if (mContext.AllWightNum > 0)
        {
            mContext.DestoryPercent = 100f * (mContext.AllWightNum - mContext.AliveWightNum) / mContext.AllWightNum;
        }
        BattleUnit unit = target.GetComponent<BattleUnit>();
        if (unit != null && unit.HostFacility != null && unit.HostFacility.FacilityTemplate.BuildType == EBuildingType.Palace)
        {
            mContext.IsEnemyPalaceDestroyed = true;
        }
    }

    /// <summary>
    /// Ends the live battle: the recording is closed and kept as the settlement's replay, and the
    /// stars follow the destruction (half the town, the palace, the whole town).
    /// </summary>
    public void EndBattle()
    {
        if (!mIsLiveBattle)
        {
            return;
        }
        mIsLiveBattle = false;
        mRecorder.Record_EndDelay();
        mRecorder.Stop();
        foreach (Monster monster in Monster.Instances)
        {
            monster.mStatus = MonsterStatus.None;
            if (monster.GetComponent<AIAgent>() != null)
            {
                monster.GetComponent<AIAgent>().enabled = false;
            }
            monster.MovementAgentComp.StopMove();
        }
        // The army's losses: the dead of each entry, and what health its heroes have left.
        if (mContext.MyTown != null)
        {
            foreach (CombatUnit army in mContext.MyTown.ExpeditionsArmy)
            {
                army.DeathCount = 0;
                List<Monster> sent;
                if (!mDeployed.TryGetValue(army, out sent))
                {
                    continue;
                }
                foreach (Monster monster in sent)
                {
                    AttackTarget target = monster.GetComponent<AttackTarget>();
                    if (target.IsDead)
                    {
                        army.DeathCount++;
                    }
                    if (army.CombatUnitType == ECombatUnitType.Hero)
                    {
                        army.HeroHealthPoint = target.Health / target.HealthMax;
                    }
                }
            }
        }
        BattleSettlement settlement = mContext.Settlement;
        if (settlement != null)
        {
            // A defence is graded for the defender: a star for each that the attack missed, none
            // when the player left it.
            settlement.StarGrade = settlement.BattleType != EBattleType.NpcDefense ? StarGrade : mContext.VoluntarilyQuit ? 0 : 3 - StarGrade;
            settlement.BattleCompleteness = mContext.DestoryPercent / 100f;
            settlement.IsQuit = mContext.VoluntarilyQuit;
            // The loot: the share of the defender's stores that the destruction reached.
            Town enemy = mContext.EnemyTown;
            if (enemy != null && enemy != mContext.MyTown)
            {
                settlement.AcquireGold = (int)(enemy.GoldStockTotal * settlement.BattleCompleteness);
                settlement.AcquireMeat = (int)(enemy.MeatStockTotal * settlement.BattleCompleteness);
                settlement.AttackMedal = (int)(enemy.Medal * settlement.BattleCompleteness);
                settlement.AttackBlood1 = (int)(enemy.Blood1 * settlement.BattleCompleteness);
            }
            settlement.LoadReplay().ReplayInfo = mRecorder.GetRecord();
        }
        GameApp.NormalSpeed();
    }

    /// <summary>
    /// Settles the battle on the attacker's town (Town.EndForBattle) once; a replay settles
    /// nothing. The context stays readable until the next battle.
    /// </summary>
    public void ConfirmBattleResult()
    {
        if (mIsLiveBattle)
        {
            EndBattle();
        }
        mContext.IsStarted = false;
        mContext.CurrentStage = null;
        ClearAttackObjects();
        if (mIsConfirmed)
        {
            return;
        }
        mIsConfirmed = true;
        BattleSettlement settlement = mContext.Settlement;
        Town town = mContext.MyTown;
        if (settlement == null || town == null || settlement.BattleType == EBattleType.Replay)
        {
            return;
        }
        town.BattleSettlement = settlement;
        town.EndForBattle();
    }

    /// <summary>Registers a new unit so recordings and skills can find it by id.</summary>
    public void InsertUnit(BattleUnit unit)
    {
        if (unit.InstanceId == 0)
        {
            unit.InstanceId = NextInstanceId();
        }
        mPlayer.InsertActor(unit.InstanceId, unit);
    }

    /// <summary>Casts a magic at a position for a side (1 left, 2 right); recorded in live battles.</summary>
    public GameObject CreatMagic(Vector2 position, MagicTemplate template, int side, bool isPlayback)
    {
        GameObject magic = EffectControl.Instance.CreatNormalEffect("Magic/" + template.Name);
        magic.transform.position = new Vector3(position.x, position.y, -350f);
        BattleUnit unit = magic.AddComponent<BattleUnit>();
        unit.Type = BattleUnitType.Magic;
        unit.Side = (BattleUnitSide)side;
        InsertUnit(unit);
        mAttackObjects.Add(magic);
        if (!isPlayback && mIsLiveBattle)
        {
            mRecorder.Record_CreateMagic(template.TemplateID, position, side);
            NGController.mIsSendMagic = true;
        }
        return magic;
    }

    /// <summary>A dragon attack at a position, with or without its fire; recorded in live battles.</summary>
    public GameObject CreatDragon(Vector2 position, ExtendFacilityTemplate template, int level, bool fireEffect, int side, bool isPlayback)
    {
        GameObject dragon = EffectControl.Instance.CreatNormalEffect("Dragon/" + template.Name);
        dragon.transform.position = new Vector3(position.x, position.y, -350f);
        if (fireEffect)
        {
            GameObject fire = EffectControl.Instance.CreatNormalEffect("DragonFire");
            fire.transform.parent = dragon.transform;
        }
        mAttackObjects.Add(dragon);
        if (!isPlayback && mIsLiveBattle)
        {
            mRecorder.Record_CreatDragon(template.TemplateID, position, side, fireEffect);
        }
        return dragon;
    }

    /// <summary>
    /// One attack of a caster on a target (a null target attacks the ground): its attack object is
    /// shown; in a live battle the attack is recorded and the damage dealt, in a replay the recorded
    /// damage follows in its own keyframe.
    /// </summary>
    public GameObject CreateAttackObject(AttackCaster attacker, AttackTarget target, AttackTemplate template, System.Action onHit)
    {
        GameObject attack = EffectControl.Instance.CreatNormalEffect("Attack/" + template.Name, false);
        attack.transform.position = target != null ? target.transform.position : attacker.transform.position;
        mAttackObjects.Add(attack);
        Animation animation = attacker.GetComponent<Animation>();
        if (animation != null)
        {
            animation.Play("Attack");
        }
        bool isReplay = mContext.Settlement == null || mContext.Settlement.BattleType == EBattleType.Replay;
        if (!isReplay && mIsLiveBattle)
        {
            mRecorder.Record_CreateAttack(attacker, target, template);
            if (target != null)
            {
                target.CastDamage(attacker.PhysicalDamage + attacker.MagicalDamage);
                // A defence whose tech lasts a while (a stun) holds the monster it hits that long.
                Facility facility = attacker.GetComponent<BattleUnit>() != null ? attacker.GetComponent<BattleUnit>().HostFacility : null;
                TechTemplate tech = facility != null ? BufferManager.GetInstance().GetBuildingTechTemplate(facility.FacilityId) : null;
                if (tech != null && tech.Duration > 0f && target.monster != null && !target.IsDead)
                {
                    target.gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.Stun, tech.Duration, target);
                    mRecorder.Record_Stun(target, facility.FacilityId);
                }
            }
        }
        if (onHit != null)
        {
            onHit();
        }
        return attack;
    }

    /// <summary>The skill kind of a hero, or null for heroes without an active skill.</summary>
    public static System.Type HeroAttackKind(EHeroType heroType)
    {
        switch (heroType)
        {
            case EHeroType.Lava:
                return typeof(HeroAttackLava);
            case EHeroType.MK2:
                return typeof(HeroAttackM2);
            case EHeroType.Teddy:
                return typeof(HeroAttackMissile);
            case EHeroType.Medusa:
                return typeof(HeroAttackMedusa);
        }
        return null;
    }

    /// <summary>The SkillTemplate row of a hero's skill, by name.</summary>
    public static SkillTemplate HeroSkillTemplate(EHeroType heroType)
    {
        string skillName;
        switch (heroType)
        {
            case EHeroType.Lava:
                skillName = "Lava";
                break;
            case EHeroType.MK2:
                skillName = "M2";
                break;
            case EHeroType.Teddy:
                skillName = "Missile";
                break;
            case EHeroType.Medusa:
                skillName = "Medusa";
                break;
            default:
                return null;
        }
        foreach (SkillTemplate template in SkillTemplate.msTemplates.Values)
        {
            if (template.Name == skillName)
            {
                return template;
            }
        }
        return null;
    }

    /// <summary>
    /// The hero with the instance id casts its skill: its kind is added on first use with its
    /// Template; in a live battle only a living hero with full energy casts, and the energy is
    /// spent and the cast recorded. A replay casts as recorded.
    /// </summary>
    public HeroAttack CreatHeroSkill(EHeroType heroType, int instanceId)
    {
        Monster hero = mPlayer.SelectActor<Monster>(instanceId);
        System.Type kind = HeroAttackKind(heroType);
        if (hero == null || kind == null)
        {
            return null;
        }
        AttackTarget target = hero.GetComponent<AttackTarget>();
        bool isReplay = mContext.Settlement == null || mContext.Settlement.BattleType == EBattleType.Replay;
        if (!isReplay && (target.Energy < 1f || target.IsDead))
        {
            return null;
        }
        target.SetHeroEnergy(0f);
        HeroAttack skill = (HeroAttack)hero.GetComponent(kind);
        if (skill == null)
        {
            skill = (HeroAttack)hero.gameObject.AddComponent(kind);
        }
        if (skill.Template == null)
        {
            skill.Template = HeroSkillTemplate(heroType);
        }
        if (!isReplay && mIsLiveBattle)
        {
            mRecorder.Record_HeroSkill(heroType, instanceId);
        }
        skill.CreatAttack();
        return skill;
    }

    /// <summary>Destroys every attack, magic and dragon object of the battle.</summary>
    public void ClearAttackObjects()
    {
        foreach (GameObject attack in mAttackObjects)
        {
            if (attack != null)
            {
                Object.Destroy(attack);
            }
        }
        mAttackObjects.Clear();
    }

    /// <summary>Sam hero challenges: defending heroes get the activity's health and damage bonuses.</summary>
    public void AddExtraHP_Damage()
    {
        var battleTemplate = GameApp.ActivitiesSystem.SamHeroTreasure.GetBattleTemplate();
        foreach (Monster monster in Monster.Instances)
        {
            if (monster.Template == null || !monster.Template.IsItHero || monster.BattleUnitComp.Side == BattleUnitSide.SideB)
            {
                continue;
            }
            AttackTarget target = monster.GetComponent<AttackTarget>();
            target.HealthMax *= 1f + battleTemplate.HealthPercent;
            target.Health *= 1f + battleTemplate.HealthPercent;
            AttackCaster caster = monster.GetComponent<AttackCaster>();
            caster.PhysicalDamage *= 1f + battleTemplate.PDamagePercent;
            caster.MagicalDamage *= 1f + battleTemplate.MDamagePercent;
        }
    }
}
