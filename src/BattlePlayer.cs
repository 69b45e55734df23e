/*
 * Plays back a recorded battle held in one text string. Begin checks a version marker and a length
 * suffix, Base64-decodes and LZF-decompresses the payload, expands abbreviated frame headers with
 * RecoveData, and splits the result on '^' into keyframes. Update advances a clock scaled by Speed
 * and passes each keyframe whose time stamp has passed to Play, which routes on the first
 * character to a Play_ handler. The handlers share mActors, a map from recorded instance id to
 * BattleUnit that SelectActor reads, and the BufferManager singleton's skill and tech tables. The
 * town keyframe must come before any keyframe that addresses actors, and buff keyframes must come
 * before the monsters they should affect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//录像播放器

public class BattlePlayer
{
    /// <summary>
    /// True from a successful Begin until End runs or until Update finds no pending keyframes left.
    /// </summary>
    private bool mIsRunning = false;
    /// <summary>
    /// Playback clock in seconds. Each keyframe's decoded stamp is divided by 300 and compared
    /// against this value.
    /// </summary>
    private float mTimer = 0;
    /// <summary>
    /// Multiplies the elapsed time in Update. With 2, each keyframe fires after half the real time.
    /// </summary>
    private float mSpeed = 1;
    /// <summary>
    /// Copied from the loaded town's mIsInitOver in Play_EnterBattle and otherwise only read or set
    /// through the property.
    /// </summary>
    private bool mIsFinishBuildTown = false;
    /// <summary>
    /// Begin sets this flag back to true. Whichever of Play_CreateMonster, Play_CreateMagic or
    /// Play_CreatDragonAttack runs first clears it, so the door animation plays once per replay,
    /// except in WorldBoss battles, where it never plays.
    /// </summary>
    private bool mIsFirstCreat = false;//播放第一个怪物开城门

    /// <summary>
    /// Keyframes not yet played, in recording order. Update removes the played ones from the front.
    /// </summary>
    private List<string> mFramesStart = new List<string>();
    /// <summary>
    /// Every keyframe of the current replay, including played ones. Length reads its last element.
    /// </summary>
    private string[] mFrames = null;
    /// <summary>
    /// Scratch list for one Update call. Played frames are collected here and removed from
    /// mFramesStart after the loop, so the loop's indexes stay valid while it runs.
    /// </summary>
    private List<string> mFramesEnd = new List<string>();

    /// <summary>
    /// Filled by InsertActor, by the town's building callback in Play_EnterBattle and by
    /// Play_CreateMonster. A later registration with the same id replaces the earlier unit.
    /// </summary>
    private Dictionary<int, BattleUnit> mActors = new Dictionary<int, BattleUnit>();//取出单位

    /// <summary>
    /// Rebuilt from scratch by each 'b' keyframe. An entry is null when its id has no registered
    /// unit.
    /// </summary>
    public List<AttackTarget> mSpringTargets = new List<AttackTarget>();
    /// <summary>
    /// Rebuilt from scratch by each 'd' keyframe. An entry is null when its id has no registered
    /// unit.
    /// </summary>
    public List<AttackTarget> mMissleTargets = new List<AttackTarget>();

    /// <summary>
    /// Begin sets this back to true on every successful start.
    /// </summary>
    public bool DoOnce = true;

    //英雄被动技能按顺序对应 101 到 128
    private static readonly EHeroType[] BuffHeroTypes = new EHeroType[]
    {
        EHeroType.Duke, EHeroType.Captain, EHeroType.MK2, EHeroType.Teddy,
        EHeroType.Boar, EHeroType.Stone, EHeroType.Mummy, EHeroType.Lava,
        EHeroType.Centaur, EHeroType.Wolfknight, EHeroType.Banshee, EHeroType.Yeti,
        EHeroType.Buck, EHeroType.ForestElven, EHeroType.GhostWarrior, EHeroType.Rudolph,
        EHeroType.Monkey, EHeroType.Tauren, EHeroType.Frankenstein, EHeroType.Alien,
        EHeroType.Vampire, EHeroType.EpicMonkeyKing, EHeroType.JungleDrummer, EHeroType.Shark,
        EHeroType.Azrael, EHeroType.Harpy, EHeroType.Medusa, EHeroType.WereWolf
    };

    /// <summary>
    /// Callback shape that takes an instance id and a building's GameObject. These are the same two
    /// arguments the town's Playback handler receives in Play_EnterBattle.
    /// </summary>
    public delegate void Playback_CreateBuilding_Func(int instanceId, GameObject building);

    /// <summary>
    /// Construction sets nothing up. A replay becomes playable only after Begin returns true.
    /// </summary>
    public BattlePlayer()
    {

    }
    public bool IsRunning
    {
        get { return mIsRunning; }
    }
    /// <summary>
    /// Setting the clock forward makes the next Update play, in one call, every pending keyframe
    /// whose stamp is below the new value.
    /// </summary>
    public float Time
    {
        get { return mTimer; }
        set { mTimer = value; }
    }
    public bool IsFinishBuildTown
    {
        get { return mIsFinishBuildTown; }
        set { mIsFinishBuildTown = value; }
    }
    /// <summary>
    /// Only valid after a successful Begin, because mFrames is null before that and again after
    /// End.
    /// </summary>
    public float Length
    {
        get
        {
            //最后一帧的时间就是这段录像的长度
            if (mFrames.Length <= 0)
                return 0;
			// Characters 1 to 3 of a keyframe hold its time code. For example, a decoded value of
			// 4500 gives 4500 / 300 = 15 seconds.
			return Coding.To10Coding(mFrames[mFrames.Length - 1].Substring(1, 3)) / 300.0f;
        }
    }
    /// <summary>
    /// This multiplier affects only this player's clock. ReplayPlaySpeed changes the global game
    /// speed instead.
    /// </summary>
    public float Speed
    {
        get { return mSpeed; }
        set { mSpeed = value; }
    }

    //开始播放
    public bool Begin(string battle)
    {
        // Begin returns false, leaving the player untouched, for any rejected text. The version
        // marker may appear anywhere in the text, and every occurrence of it is removed.
        if (battle.Contains(GameApp.BattleSystem.Recorder.RecordVersion))
        {
            battle = battle.Replace(GameApp.BattleSystem.Recorder.RecordVersion, string.Empty);
        }
        else
        {
            return false;
        }

        //校验步骤
        var arrString = battle.Split('*');
        // After the marker is removed, the text must read "payload*count", where count is the
        // payload's character count written in decimal. For example, "abcd*4" passes and "abcd*5"
        // fails. Segments after a second '*' are ignored.
        if (arrString.Length < 2 || arrString[0].Length.ToString() != arrString[1])
        {
            return false;
        }
        battle = string.Empty;
        battle = arrString[0];
        //还有base64校验
        battle = string.Empty;
        // From here on, battle holds only the checked payload without its count.
        battle = arrString[0];
	    // The Base64 text is decoded, LZF-decompressed and read as UTF-8, in that order. Invalid
	    // Base64 is refused like the other bad texts.
	    byte[] decompressed;
	    // Only FormatException is turned into a false result. Any other exception from decoding or
	    // decompression reaches the caller.
	    try
	    {
	        var compressed = Convert.FromBase64String(battle);
	        decompressed = CLZF2.Decompress(compressed);
	    }
	    catch (FormatException)
	    {
	        return false;
	    }
		string replayText = System.Text.Encoding.UTF8.GetString(decompressed, 0, decompressed.Length);

        //修改不利于传输的字符
        battle = string.Empty;
        // Abbreviated separators are expanded before splitting, so every piece carries its own
        // opcode and time code.
        battle = RecoveData(replayText);
        
        // The state is reset only after every check has passed. A failed Begin therefore leaves an
        // earlier replay's state intact.
        mIsRunning = true;
        mTimer = 0;
        mFrames = null;
        // Each piece is one keyframe. Character 0 is the opcode, characters 1 to 3 are the time
        // code, and the payload starts at index 4.
        mFrames = battle.Split('^');
        mFramesStart.Clear();
        
	    mIsFirstCreat = true;
        // The list keeps the recorded order. Update stops at the first frame that is not yet due,
        // so the frames must already be sorted by time.
        for (int index = 0; index < mFrames.Length; index++)
        {
            mFramesStart.Add(mFrames[index]);
        }
        DoOnce = true;
        return true;
    }

    /// <summary>
    /// Expands two shorthand forms in two stages. Stage one turns eight single characters into a
    /// marker followed by '&lt;'. Stage two turns each marker into '^' plus an opcode digit from 2
    /// to 9. Stage one must run first because it produces the markers that stage two consumes. A
    /// marker found in the original text becomes a plain separator and opcode with its own time
    /// code.
    /// </summary>
    public string RecoveData(string battle)
    {
        battle = battle.Replace("`", "@<");
        battle = battle.Replace("|", "#<");
        battle = battle.Replace(".", "$<");
        battle = battle.Replace(">", "%<");
        battle = battle.Replace(":", "&<");
        battle = battle.Replace("?", "(<");
        battle = battle.Replace("]", ")<");
        battle = battle.Replace("\\", "!<");
        // Stage two: '@', '#', '$', '%', '&', '(', ')' and '!' stand for a frame break followed by
        // opcodes 2 to 9 in that order.
        battle = battle.Replace("@", "^2");
        battle = battle.Replace("#", "^3");
        battle = battle.Replace("$", "^4");
        battle = battle.Replace("%", "^5");
        battle = battle.Replace("&", "^6");
        battle = battle.Replace("(", "^7");
        battle = battle.Replace(")", "^8");
        battle = battle.Replace("!", "^9");
        // Pieces that came from a stage-one character now start with the opcode followed by '<'.
        string [] strData = battle.Split('^');
        for (int i = 0; i < strData.Length; i++)
        {
            // The '<' stands for "same time as the previous frame" and is replaced with the
            // previous piece's three time characters. For example, "2ABCx`y" becomes "2ABCx^2<y",
            // which splits into "2ABCx" and "2<y", and the second piece becomes "2ABCy". Pieces
            // are fixed in order, so a run of abbreviated frames inherits the time already
            // restored on its predecessor. The first piece must not contain '<', since it has no
            // predecessor.
            if (strData[i].Contains("<"))
            {
                // Replace changes every '<' in the piece, not only the one at index 1.
                strData[i] = strData[i].Replace(strData[i].Substring(1, 1), strData[i - 1].Substring(1, 3));
            }
        }
        battle = string.Empty;
        // The pieces are joined back with '^' so that Begin can split the text again.
        for (int j = 0; j < strData.Length; j++)
        {
            battle += strData[j];
            if (j!= strData.Length - 1)
            {
                battle += "^";
            }
        }
        return battle;
    }

    //结束播放
    public void End()
    {
        // Tears the replay down. It marks the battle as a voluntary quit, destroys the town door
        // and the door's particle, drops pending frames, destroys every monster GameObject and
        // clears attack objects. Only then does it stop running. Length must not be read
        // afterwards, because mFrames is null.
        GameApp.BattleSystem.Context.VoluntarilyQuit = true;
        if (GameApp.GameWorld.CurrentTown.mTownDoor != null)
        {
            UnityEngine.Object.Destroy(GameApp.GameWorld.CurrentTown.mTownDoor.GetComponent<AnimationController>().Particle);
            UnityEngine.Object.Destroy(GameApp.GameWorld.CurrentTown.mTownDoor);
        }
        mFramesStart.Clear();
        mFrames = null;
        foreach(var monster in Monster.Instances)
        {
            UnityEngine.Object.Destroy(monster.gameObject);
        }
        GameApp.BattleSystem.ClearAttackObjects();
        mIsRunning = false;
    }
    /// <summary>
    /// For example, with Speed 2 and elapse 0.5, the clock gains 1.0. A frame stamped 300 (1.0 s)
    /// fires only once the clock is strictly above 1.0. Several frames that share a stamp or fall
    /// within one step are all played in the same call.
    /// </summary>
    public void Update(float elapse)
    {
        if (!mIsRunning)
            return;
        mTimer += elapse*mSpeed;
        if (mFramesStart.Count > 0)
        {
            //以下代码考虑两种情况1：录像中某一时间点 两个关键帧相同2：在每次更新走的时间中，多关键帧并存的情况
            for (int index = 0; index < mFramesStart.Count; index++)
            {
                if (Coding.To10Coding(mFramesStart[index].Substring(1, 3)) / 300.0f < mTimer)
                {
                    Play(mFramesStart[index]);
                    // Played frames are collected here rather than removed at once. Removing them
                    // inside the loop would shift the indexes and skip the next frame.
                    mFramesEnd.Add(mFramesStart[index]);
                }
                else
                {
                    break;
                }
            }
            foreach(var key in mFramesEnd)
            {
                // Remove deletes the first equal string. Two identical keyframes are each added
                // once, so both are removed.
                mFramesStart.Remove(key);
            }
            mFramesEnd.Clear();
        }
        else//主动停止循环，避免战斗高潮时卡帧
        {
            // Running stops on the first Update after the last frame. Unlike End, this leaves
            // units and the town in the scene.
            mIsRunning = false;
        }
        
    }

    /// <summary>
    /// 记录实例ID对应的战斗单位
    /// </summary>
    /// <param name="instanceId"></param>
    /// <param name="battleUnit"></param>
    public void InsertActor(int instanceId, BattleUnit battleUnit)
    {
        // An existing entry for the id is overwritten.
        mActors[instanceId] = battleUnit;
    }
    /// <summary>
    /// 安照实例InstanceID返回相关BattleUnit可以强转到Monster Building Magic
    /// </summary>
    /// <param name="instanceId"></param>
    /// <returns></returns>
	public T SelectActor<T>(int instanceId) where T : Component
	{
		// Returns null when the id was never registered, when it maps to a null unit, or when the
		// unit has no component T.
		BattleUnit tempBattleUnit = null;
		mActors.TryGetValue(instanceId, out tempBattleUnit);
		if (tempBattleUnit == null) return null;
		return tempBattleUnit.GetComponent<T>();
	}


    //回放速度设置
    public void ReplayPlaySpeed(SpeedEnum Se)
    {
        // Changes the game-wide speed through GameApp and leaves mSpeed unchanged. Values outside
        // the three cases are ignored.
        switch (Se)
        {
            case SpeedEnum.Normal:
                GameApp.NormalSpeed();
            break;
            case SpeedEnum.Double:
                GameApp.DoubleSpeed();
            break;
            case SpeedEnum.Trible:
                GameApp.TribleSpeed();
            break;
            default:
            break;
        }
    }
    /// <summary>
    /// 读取关键帧数据 执行关键帧相关函数
    /// </summary>
    /// <param name="keyframe"></param>
    void Play(string keyframe)
    {
        // Opcodes run '1' to '9' and then 'a' to 'o'. Any other first character is ignored
        // silently. Every handler reads its fields at fixed offsets from index 4, after the time
        // code.
        string opFlag = keyframe.Substring(0, 1);
        switch (opFlag)
        {
            case ("1"):
                Play_EnterBattle(keyframe);
                break;
            case ("2"):
                Play_CreateMonster(keyframe);
                break;
            case ("3"):
                Play_CreateMagic(keyframe);
                break;
		    case ("4"):
                Play_CreateAttack(keyframe);
                break;
		    case ("5"):
                Play_StartMove(keyframe);
                break;
		    case ("6"):
                Play_StopMove(keyframe);
                break;
		    case ("7"):
                Play_Damage(keyframe);
                break;
		    case ("8"):
                Play_Death(keyframe);
                break;
            case ("9"):
                Play_RayHitChange(keyframe);
                break;
		    case ("a"):
                Play_EndDelay(keyframe);
                break;
		    case ("b"):
                Play_SpringAttack(keyframe);
                break;
            case ("c"):
                Play_HeroSkill(keyframe);
                break;
            case ("d"):
                Play_MissleTargets(keyframe);
                break;
            case ("e"):
                Play_MaskAnimation(keyframe);
                break;
            case ("f"):
                Play_BuffAttackAdd(keyframe);
                break;
            case ("g"):
                Play_BuffDefenceAdd(keyframe);
                break;
            case ("h"):
                Play_BuffEffectCreat(keyframe);
                break;
            case ("i"):
                Play_CreatDragonAttack(keyframe);
                break;
            case ("j"):
                Play_ObjHealth(keyframe);
                break;
            case ("k"):
                Play_AttackMonsterTechAdd(keyframe);
                break;
            case ("l"):
                Play_BuildingTechAdd(keyframe);
                break;
            case ("m"):
                Play_DefenseMosnterTechAdd(keyframe);
                break;
            case ("n"):
                Play_ShowHideShield(keyframe);
                break;
            case ("o"):
                Play_Stun(keyframe);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 取出关键帧信息 在城市里创建建筑
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_EnterBattle(string keyframe)
    {
        // Every per-battle flag is reset here, because this keyframe opens the battle. The reset
        // also resets game speed to normal.
        GameApp.BattleSystem.HeroDeathAttackA = false;
        GameApp.BattleSystem.HeroDeathAttackD = false;
        if (LocalSaved.Instance.IsStartBattleEffect == 0)//战斗开始精灵朝向优化策略加入
        {
            BattleExpand.Instance.IsOptimization = true;
        }
        else
        {
            BattleExpand.Instance.IsOptimization = false;
        }
		GameApp.NormalSpeed();
		if (GameApp.BattleSystem.Context.Settlement != null)
		{
			GameApp.BattleSystem.Context.Settlement.BattleType = EBattleType.Replay;
		}
        // The single character at index 4 gives the battle type. Everything after it is Lua table
        // text that describes the defender's town.
        GameApp.BattleSystem.ReplayBattleTpye = (EBattleType)Coding.To10Coding(keyframe.Substring(4, 1));
        keyframe = keyframe.Substring(5, keyframe.Length - 5);
        XTable Info = XDataExchange.Lua.GetTable(keyframe);
        SCTOWN newTown = Town.GetSCTownByXTable(Info);
        var town = new Town();
        // Every building created while the town loads is registered under its facility id;
        // NumberBuildings then registers each under the id its recording addresses it by.
        town.Playback += (instanceId, building) =>
            {
				var tempBattleUnit = building.GetComponent<BattleUnit>();
                if (tempBattleUnit != null)
                {
                    mActors[instanceId] = tempBattleUnit;
                }
            };
        town.LoadTownInfo(newTown);
        GameApp.GameWorld.SetCurrentTown(town);
        // This call comes after SetCurrentTown and after loading, so that every building exists
        // before it is numbered.
        GameApp.BattleSystem.NumberBuildings(town);
        GameApp.BattleSystem.Context.DestoryPercent = 0;
        GameApp.BattleSystem.QueryAllBuildingWight();

		// The alive weight starts equal to the total weight, which matches the destroy percent of
		// 0 set above.
		GameApp.BattleSystem.Context.AliveWightNum = GameApp.BattleSystem.Context.AllWightNum;
        if (town.mIsInitOver == true)
        {
            mIsFinishBuildTown = true;
        }
        else
        {
            mIsFinishBuildTown = false;
        }
        // Monsters left over from an earlier battle are removed before creature keyframes add new
        // ones.
        Monster.DestroyAll();
        GameApp.BattleSystem.Context.VoluntarilyQuit = false;
        GameApp.BattleSystem.Context.IsStarted = true;
        // Continuous-attack AI is enabled on SwingingMace and TarTrap buildings that are not
        // upgrading. Facilities with CanBeSeen false are hidden here, and Play_CreateAttack shows
        // them again when they attack.
        foreach (var facility in GameApp.GameWorld.CurrentTown.Facilities.Values)
        {
            
            if (facility.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
            {
                var tempBuilding = facility as Building;
                if (tempBuilding.BuildingState != EBuildingState.Upgrade && facility.GameObject.GetComponent<RayContiniousAttakAI>() != null)
                {
                    facility.GameObject.GetComponent<RayContiniousAttakAI>().enabled = true;
                }
            }
            if (facility.FacilityTemplate.BuildType == EBuildingType.TarTrap)
            {
                var tempBuilding = facility as Building;
                if (tempBuilding.BuildingState != EBuildingState.Upgrade && facility.GameObject.GetComponent<RoomContiniousAttackAI>() != null)
                {
                    facility.GameObject.GetComponent<RoomContiniousAttackAI>().enabled = true;
                }
            }
            if (!facility.FacilityTemplate.CanBeSeen)
            {
                XUtility.SetVisibleRecursively(facility.GameObject, false);
            }
        }
        EffectControl.Instance.PreCreatBigEffect();
        // WorldBoss battles keep the shelter object in WorldBossShalter. Play_MaskAnimation ('e')
        // later animates and destroys it, so that keyframe needs this one first.
        if (GameApp.BattleSystem.ReplayBattleTpye == EBattleType.ChallengeHeroSam)
		{
			GameApp.BattleSystem.AddExtraHP_Damage();
		}
        if (GameApp.BattleSystem.ReplayBattleTpye == EBattleType.WorldBoss)
        {
            GameApp.BattleSystem.WorldBossShalter = GameApp.InstantiatePrefab("Facilities/Movingcastle/Prefabs/Shelter");
        }
    }
    /// <summary>
    /// 战斗中创建怪物
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_CreateMonster(string keyframe)
    {
        // Field layout: [4..5] level template id, where 0 means none. [6] is a flag that doubles a
        // hero's health. [7] is the star count. [8..9] is the health percent. [10..11] is the
        // monster template id. [12..13] is the instance id. [14] is the side. [15] and [16] are
        // the tech and skill flags. [17] is Hexp. [18..] is the z value.
        if (mIsFirstCreat == true && GameApp.BattleSystem.ReplayBattleTpye != EBattleType.WorldBoss)
        {
            
            if (GameApp.GameWorld.CurrentTown.mTownDoor != null)
            {
                GameApp.GameWorld.CurrentTown.mTownDoor.GetComponent<Animation>().Play("Attack1");
                GameApp.GameWorld.CurrentTown.mTownDoor.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
            }

            mIsFirstCreat = false;
        }
        int LevelTemplateID = Coding.To10Coding(keyframe.Substring(4, 2));
        LevelTemplate levelTemplate = null;
        if (LevelTemplateID != 0)
        {
            levelTemplate = LevelTemplate.GetTemplate(LevelTemplateID);
        }
        int MonsterTemplateID = Coding.To10Coding(keyframe.Substring(10, 2));
        int MonsterInstanceID = Coding.To10Coding(keyframe.Substring(12, 2));
		BattleUnitSide Side = (BattleUnitSide)Coding.To10Coding(keyframe.Substring(14, 1));
        bool TechEffects = (Coding.To10Coding(keyframe.Substring(15, 1)) == 1) ? true : false;
		bool MonsterSkill = (Coding.To10Coding(keyframe.Substring(16, 1)) == 1) ? true : false;
        int Hexp = Coding.To10Coding(keyframe.Substring(17, 1));

		// A hero raises CommonSettings.MonsterPosz before creation and again after, so each hero
		// advances it by 2 and is created with the first raised value. Other monsters use the
		// current value without changing it.
		if (MonsterTemplate.GetTemplate (MonsterTemplateID).IsItHero) {
			CommonSettings.MonsterPosz ++;
		}
		string PosZ = keyframe.Substring (18, keyframe.Length - 18);
		int PosZTemp = Coding.To10Coding (PosZ);

        var monster = Monster.Create(MonsterTemplateID, Side, CommonSettings.MonsterPosz, Hexp, PosZTemp, 0, Coding.To10Coding(keyframe.Substring(7, 1)), levelTemplate, false, true, TechEffects, true, false);
        if (MonsterTemplate.GetTemplate(MonsterTemplateID).IsItHero)
        {
            CommonSettings.MonsterPosz++;
            // Worked example: a base HealthMax of 1000, AddFactor_f of 0.1 and 3 stars give 1300.
            // A decoded percent of 50 then gives 650 health. If the flag at [6] is 1, the values
            // become 1300 health and 2600 max.
            monster.GetComponent<AttackTarget>().HealthMax = (1.0f + CommonSettings.HeroStarConfig.AddFactor_f * Coding.To10Coding(keyframe.Substring(7, 1))) * monster.GetComponent<AttackTarget>().HealthMax;
            monster.GetComponent<AttackTarget>().Health = monster.GetComponent<AttackTarget>().HealthMax * Coding.To10Coding(keyframe.Substring(8, 2)) / 100.0f;
            monster.GetComponent<AttackTarget>().HealthMax = monster.GetComponent<AttackTarget>().HealthMax;
            if (Coding.To10Coding(keyframe.Substring(6, 1)) == 1)
            {
                monster.GetComponent<AttackTarget>().Health = monster.GetComponent<AttackTarget>().Health * 2;
                monster.GetComponent<AttackTarget>().HealthMax = monster.GetComponent<AttackTarget>().HealthMax * 2;
            }
        }

		// Only non-hero monsters whose skill flag is set show a tech model. The tech template is
		// looked up by side and monster type.
		if ((!monster.Template.IsItHero)&&(MonsterSkill ))
		{
			TechTemplate monsterTechTemplate = BufferManager.GetInstance().GetMonsterTechTemplate (Side, monster.Template.MonsterType);
			if (monsterTechTemplate!=null)
			{
				MonsterSkillBuff techType = (MonsterSkillBuff)monsterTechTemplate.TechType;
				monster.GetComponent<TechModelBuffShow>().InitMonsterTechModel(techType);
			}
		}

        // InitBuffPercent here and AddAllBuffPercent below bracket every AddAttritubte call for
        // this monster. Buff keyframes played after this point do not reach monsters that already
        // exist.
        BufferManager.GetInstance().InitBuffPercent();

        // Attack-side hero buffs go only to SideB heroes, and only from the group keyed by the
        // hero's own type. A "Hero" target of "all" or "0" matches any such hero. Otherwise the
        // comma-separated hero type numbers are compared, and int.Parse throws on any entry that
        // is not a number.
        foreach (EHeroType heroType in BufferManager.GetInstance().AttackBuffDic.Keys)
        {
            if (BufferManager.GetInstance().AttackBuffDic[heroType] != null && monster.Template.HeroType == heroType && monster.Template.IsItHero && monster.BattleUnitComp.Side == BattleUnitSide.SideB)
            {
                for (int i = 0; i < BufferManager.GetInstance().AttackBuffDic[heroType].Count; i++)
                {
                    string TaegetTab = BufferManager.GetInstance().AttackBuffDic[heroType][i].Targets[0];
                    if (TaegetTab != null)
                    {
                        XTable Tab = XDataExchange.Lua.GetTable(TaegetTab);
                        if (Tab.Contains("Hero"))
                        {
                            string sTarget = Tab.String("Hero");
                            string[] fTarget = sTarget.Split(',');
                            if (fTarget[0] == "all" || fTarget[0] =="0")
                            {
                                BufferManager.GetInstance().AddAttritubte(monster.gameObject, BufferManager.GetInstance().AttackBuffDic[heroType][i], true);
                            }
                            else
                            {
                                for (int j = 0; j < fTarget.Length; j++)
                                {
                                    if (monster.Template.IsItHero && (int)monster.Template.HeroType == int.Parse(fTarget[j]))
                                    {
                                        BufferManager.GetInstance().AddAttritubte(monster.gameObject, BufferManager.GetInstance().AttackBuffDic[heroType][i], true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Every attack skill, whichever hero it belongs to, is checked against the "Monster"
        // target list by monster type number. Matches apply only to non-hero monsters on SideB.
        for (int i = 0; i < BufferManager.GetInstance().AttackBuffList.Count; i++)
        {
            if (BufferManager.GetInstance().AttackBuffList[i] != null)
            {
                string TargetTab = BufferManager.GetInstance().AttackBuffList[i].Targets[0];
                if (TargetTab != null)
                {
                    XTable Tab = XDataExchange.Lua.GetTable(TargetTab);
                    if (!MonsterTemplate.GetTemplate(MonsterTemplateID).IsItHero && Tab.Contains("Monster"))
                    {
                        string sTarget = Tab.String("Monster");
                        string[] fTarget = sTarget.Split(',');
                        for (int j = 0; j < fTarget.Length; j++)
                        {

                            if (!monster.Template.IsItHero && (int)monster.Template.MonsterType == int.Parse(fTarget[j]) && Side == BattleUnitSide.SideB)
                            {
                                BufferManager.GetInstance().AddAttritubte(monster.gameObject, BufferManager.GetInstance().AttackBuffList[i], true);
                            }
                        }
                    }
                }    
            }
        }
        //防御
        foreach (EHeroType heroType in BufferManager.GetInstance().DefenceBuffDic.Keys)
        {
            // This mirrors the attack pass above, but applies only to heroes not on SideB.
            if (BufferManager.GetInstance().DefenceBuffDic[heroType] != null && monster.Template.HeroType == heroType && monster.Template.IsItHero && monster.BattleUnitComp.Side != BattleUnitSide.SideB)
            {
                for (int i = 0; i < BufferManager.GetInstance().DefenceBuffDic[heroType].Count; i++)
                {
                    string TaegetTab = BufferManager.GetInstance().DefenceBuffDic[heroType][i].Targets[0];
                    if (TaegetTab != null)
                    {
                        XTable Tab = XDataExchange.Lua.GetTable(TaegetTab);
                        if (Tab.Contains("Hero"))
                        {
                            string sTarget = Tab.String("Hero");
                            string[] fTarget = sTarget.Split(',');
                            if (fTarget[0] == "all" || fTarget[0] == "0")
                            {
                                BufferManager.GetInstance().AddAttritubte(monster.gameObject, BufferManager.GetInstance().DefenceBuffDic[heroType][i], false);
                            }
                            else
                            {
                                for (int j = 0; j < fTarget.Length; j++)
                                {
                                    if (monster.Template.IsItHero && (int)monster.Template.HeroType == int.Parse(fTarget[j]))
                                    {
                                        BufferManager.GetInstance().AddAttritubte(monster.gameObject, BufferManager.GetInstance().DefenceBuffDic[heroType][i], false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // This mirrors the attack list pass, but applies only to non-hero monsters not on SideB.
        for (int i = 0; i < BufferManager.GetInstance().DefenceBuffList.Count; i++)
        {
            if (BufferManager.GetInstance().DefenceBuffList[i] != null)
            {
                string TargetTab = BufferManager.GetInstance().DefenceBuffList[i].Targets[0];
                if (TargetTab != null)
                {
                    XTable Tab = XDataExchange.Lua.GetTable(TargetTab);
                    if (!MonsterTemplate.GetTemplate(MonsterTemplateID).IsItHero && Tab.Contains("Monster"))
                    {
                        string sTarget = Tab.String("Monster");
                        string[] fTarget = sTarget.Split(',');
                        for (int j = 0; j < fTarget.Length; j++)
                        {
                            if (!monster.Template.IsItHero && (int)monster.Template.MonsterType == int.Parse(fTarget[j]) && Side != BattleUnitSide.SideB)
                            {
                                BufferManager.GetInstance().AddAttritubte(monster.gameObject, BufferManager.GetInstance().DefenceBuffList[i], false);
                            }
                        }
                    }
                }
            }
        }
        BufferManager.GetInstance().AddAllBuffPercent();
        // The monster is registered only after its buffs are applied. Its recorded id replaces any
        // earlier unit with the same id.
        mActors[MonsterInstanceID] = monster.BattleUnitComp;
        // Defending heroes in ChallengeHeroSam get their stats scaled by the activity template.
        // For example, a HealthPercent of 0.2 multiplies health and max health by 1.2.
        if (GameApp.BattleSystem.ReplayBattleTpye == EBattleType.ChallengeHeroSam && MonsterTemplate.GetTemplate(MonsterTemplateID).IsItHero && Side != BattleUnitSide.SideB)
        {
            float healthPer = 1 + GameApp.ActivitiesSystem.SamHeroTreasure.GetBattleTemplate().HealthPercent;
            float PDamagePer = 1 + GameApp.ActivitiesSystem.SamHeroTreasure.GetBattleTemplate().PDamagePercent;
            float MDamagePer = 1 + GameApp.ActivitiesSystem.SamHeroTreasure.GetBattleTemplate().MDamagePercent;
            monster.GetComponent<AttackTarget>().Health = monster.GetComponent<AttackTarget>().Health * healthPer;
            monster.GetComponent<AttackTarget>().HealthMax = monster.GetComponent<AttackTarget>().HealthMax * healthPer;
            monster.GetComponent<AttackCaster>().PhysicalDamage = monster.GetComponent<AttackCaster>().PhysicalDamage * PDamagePer;
            monster.GetComponent<AttackCaster>().MagicalDamage = monster.GetComponent<AttackCaster>().MagicalDamage * MDamagePer;
        }
    }
    /// <summary>
    /// 战斗中创建法术
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_CreateMagic(string keyframe)
    {
        // Field layout: [4..5] template id, then x from [6..9] and y from [10..13], each divided
        // by 100, so a decoded 12345 gives 123.45. Spells are not registered in mActors, and an
        // unknown template is ignored.
        if (mIsFirstCreat == true && GameApp.BattleSystem.ReplayBattleTpye != EBattleType.WorldBoss)
        {

            if (GameApp.GameWorld.CurrentTown.mTownDoor != null)
            {
                GameApp.GameWorld.CurrentTown.mTownDoor.GetComponent<Animation>().Play("Attack1");
                GameApp.GameWorld.CurrentTown.mTownDoor.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
            }

            mIsFirstCreat = false;
        }
        int TemplateID =Coding.To10Coding(keyframe.Substring(4, 2));
        Vector2 S = new Vector2(Coding.To10Coding(keyframe.Substring(6, 4)) / 100.0f, Coding.To10Coding(keyframe.Substring(10, 4)) / 100.0f);
        int side = Coding.To10Coding(keyframe.Substring(14, 1));//施法者 1左边 2右边
        MagicTemplate template = MagicTemplate.GetTemplate(TemplateID);
        if (template != null)
        {
			GameApp.BattleSystem.CreatMagic(S, template, side,true);
        }
    }

	/// <summary>
	/// This uses the same layout as magic. In addition, a nonzero value at [15] turns on the fire
	/// effect, and the template comes from ExtendFacilityTemplate.
	/// </summary>
	void Play_CreatDragonAttack(string keyframe)
	{
		if (mIsFirstCreat == true && GameApp.BattleSystem.ReplayBattleTpye != EBattleType.WorldBoss)
		{

			if (GameApp.GameWorld.CurrentTown.mTownDoor != null)
			{
				GameApp.GameWorld.CurrentTown.mTownDoor.GetComponent<Animation>().Play("Attack1");
				GameApp.GameWorld.CurrentTown.mTownDoor.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
			}

			mIsFirstCreat = false;
		}
		int TemplateID =Coding.To10Coding(keyframe.Substring(4, 2));
		Vector2 S = new Vector2(Coding.To10Coding(keyframe.Substring(6, 4)) / 100.0f, Coding.To10Coding(keyframe.Substring(10, 4)) / 100.0f);
		int side = Coding.To10Coding(keyframe.Substring(14, 1));//施法者 1左边 2右边
		int instanceId = Coding.To10Coding (keyframe.Substring (15, 1));
		bool fireEffect;
		if (instanceId == 0)
		{
			fireEffect = false;
		}
		else
			fireEffect = true;


		ExtendFacilityTemplate template = ExtendFacilityTemplate.GetTemplate(TemplateID);
		if (template != null)
		{
			GameApp.BattleSystem.CreatDragon(S, template, 0, fireEffect, side,true);
		}
	}


    /// <summary>
    /// [4..5] is the actor id and [6..] is the whole-number health, which is set directly. The id
    /// must resolve to a registered AttackTarget, because the result is used without a null check.
    /// </summary>
    void Play_ObjHealth(string keyframe)//HP
    {

        int refTargetInstanceID = Coding.To10Coding(keyframe.Substring(4, 2));
        AttackTarget target = this.SelectActor<AttackTarget>(refTargetInstanceID);
        int hp = Coding.To10Coding(keyframe.Substring(6, keyframe.Length - 6));
        target.Health = hp;

    }



    /// <summary>
    /// 战斗中创建攻击
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_CreateAttack(string keyframe)
    {
        // The field widths depend on length. A 9-character keyframe has a 1-character target id at
        // [6] and a template at [7..8]. Longer keyframes use [6..7] and [8..9]. A building that is
        // hidden becomes visible when it attacks, and a monster stops moving. With no resolvable
        // target, the attack is created with a null target.
        int classTargetInstanceId = Coding.To10Coding(keyframe.Substring(4, 2));
        int refTargetInstanceID;
        int attackTemplateID;
        if (keyframe.Length == 9)
        {
             refTargetInstanceID = Coding.To10Coding(keyframe.Substring(6, 1));
            attackTemplateID = Coding.To10Coding(keyframe.Substring(7, 2));
        }
        else
        {
             refTargetInstanceID = Coding.To10Coding(keyframe.Substring(6, 2));
            attackTemplateID = Coding.To10Coding(keyframe.Substring(8, 2));
        }
        AttackCaster attacker = this.SelectActor<AttackCaster>(classTargetInstanceId);
        AttackTarget target = this.SelectActor<AttackTarget>(refTargetInstanceID);
        AttackTemplate template = AttackTemplate.GetTemplate(attackTemplateID);
		if(attacker != null)
		{
			if(attacker.GetComponent<BattleUnit>().Type ==  BattleUnitType.Building)
			{
				if(!attacker.GetComponent<BattleUnit>().HostFacility.FacilityTemplate.CanBeSeen)
				{
					XUtility.SetVisibleRecursively(attacker.gameObject, true);
				}
			}
			else
			{
				attacker.GetComponent<MovementAgent>().StopMove();
			}
		}
        if (attacker != null && target != null && template != null)
        {
            GameApp.BattleSystem.CreateAttackObject(attacker, target, template,null);
        }
		if (attacker != null && target == null && template != null)
		{
			GameApp.BattleSystem.CreateAttackObject(attacker, null, template,null);
		}
    }
    /// <summary>
    /// The list always ends up empty before it is refilled with one entry per 2-character id from
    /// [4]. For example, a 10-character keyframe yields 3 ids. A trailing odd character is ignored.
    /// </summary>
    void Play_SpringAttack(string keyframe)
    {
        if (mSpringTargets.Count != 0) 
        {
            for (int i = 0; i < mSpringTargets.Count; i++ )
            {   
                    mSpringTargets.Remove(mSpringTargets[i]);
            }
            mSpringTargets.Clear();
        }

        int length = keyframe.Length - 4;
        for (int i = 0; i < length / 2; i++)
        {
            int classTargetInstanceId = Coding.To10Coding(keyframe.Substring(4 + i * 2, 2));
            mSpringTargets.Add(this.SelectActor<AttackTarget>(classTargetInstanceId));
        }
    }
    /// <summary>
    /// This works the same way as Play_SpringAttack but fills mMissleTargets. Both lists are public
    /// for other code to read.
    /// </summary>
    void Play_MissleTargets(string keyframe)
    {
        if (mMissleTargets.Count != 0)
        {
            for (int i = 0; i < mMissleTargets.Count; i++)
            {
                mMissleTargets.Remove(mMissleTargets[i]);
            }
                mMissleTargets.Clear();
        }

        int length = keyframe.Length - 4;
        for (int i = 0; i < length / 2; i++)
        {
            int classTargetInstanceId = Coding.To10Coding(keyframe.Substring(4 + i * 2, 2));
            mMissleTargets.Add(this.SelectActor<AttackTarget>(classTargetInstanceId));
        }
    }
    /// <summary>
    /// 战斗中开始移动
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_StartMove(string keyframe)
    {
        // [4..5] is the mover's id, [6] is a 1-character target value and [7..] is the attack
        // template id. Unregistered ids do nothing.
        int instanceID = Coding.To10Coding(keyframe.Substring(4, 2));
        int target = Coding.To10Coding(keyframe.Substring(6, 1));
        int attackTemplateID = Coding.To10Coding(keyframe.Substring(7, keyframe.Length - 7));
        MovementAgent movementAgent = this.SelectActor<MovementAgent>(instanceID);
        if (movementAgent != null)
        {
			movementAgent.StartMove(target, attackTemplateID, int.MaxValue, 0);
        }
    }

    /// <summary>
    /// [4..5] is the attacking building and [6..7] is its new target. The target goes to the front
    /// of the building's RayContiniousAttakAI list, so the building must have that component.
    /// </summary>
    void Play_RayHitChange(string keyframe)
    {
        int instanceID = Coding.To10Coding(keyframe.Substring(4, 2));
        int hitGood =Coding.To10Coding(keyframe.Substring(6, 2));
        AttackTarget targetSize =  this.SelectActor<AttackTarget>(instanceID);
        AttackTarget good =this.SelectActor<AttackTarget>(hitGood);
        if (targetSize != null && good != null)
        {
            Debug.Log(targetSize.name + "******" + good.name);
            targetSize.GetComponent<RayContiniousAttakAI>().mAttackTargets.Insert(0, good);
        }
    }
    /// <summary>
    /// 战斗中停止移动
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_StopMove(string keyframe)
    {
        // The unit snaps to the recorded position before stopping. Each 3-character axis value is
        // divided by 100, so a decoded 250 gives 2.5. The unit then loops its "Stand" animation.
        int instanceID = Coding.To10Coding(keyframe.Substring(4, 2));
        MovementAgent movementAgent = this.SelectActor<MovementAgent>(instanceID);
        if (movementAgent != null)
        {
            movementAgent.transform.position = new Vector3(Coding.To10Coding(keyframe.Substring(6, 3)) / 100.0f, Coding.To10Coding(keyframe.Substring(9, 3)) / 100.0f, Coding.To10Coding(keyframe.Substring(12, 3)) / 100.0f);
            movementAgent.StopMove();
            movementAgent.gameObject.GetComponent<Animation>().Stop();
            movementAgent.gameObject.GetComponent<Animation>().Play("Stand");
            movementAgent.gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }
    }
    /// <summary>
    /// 战斗中收到攻击
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_Damage(string keyframe)
    {
        // [4..5] is the target id and [6..] is the damage. The damage is decoded as an integer, so
        // recorded damage carries no fraction.
        int classTargetInstanceId = Coding.To10Coding(keyframe.Substring(4, 2));
        float damage = Coding.To10Coding(keyframe.Substring(6, keyframe.Length - 6));
        AttackTarget attackTarget = this.SelectActor<AttackTarget>(classTargetInstanceId);
        if (attackTarget != null)
        {
            attackTarget.CastDamageForPlayback(damage);
        }
    }
    /// <summary>
    /// 战斗中死亡
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_Death(string keyframe)
    {
        // The death animation name is cut from Recorder.AnimationStr. [6] is the start index and
        // [7..] is the length. Only monsters have their AI disabled. Buildings keep theirs.
        int classTargetInstanceId = Coding.To10Coding(keyframe.Substring(4, 2));
        string deathAct = GameApp.BattleSystem.Recorder.AnimationStr.Substring(Coding.To10Coding(keyframe.Substring(6, 1)), Coding.To10Coding(keyframe.Substring(7, keyframe.Length - 7)));
        AttackTarget attackTarget = this.SelectActor<AttackTarget>(classTargetInstanceId);
        if (attackTarget != null)
        {
            attackTarget.CastDeathForPlayback(deathAct);
            if (attackTarget.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
            {
                attackTarget.GetComponent<AIAgent>().enabled = false;
            }
        }
    }

	/// <summary>
	/// Every monster is frozen and the battle is marked as quit. Playback itself keeps running, so
	/// any frames after this one still play.
	/// </summary>
	void Play_EndDelay(string keyframe)
	{
        foreach (var item in Monster.Instances)
        {
            item.mStatus = MonsterStatus.None;
            item.GetComponent<AIAgent>().enabled = false;
            item.MovementAgentComp.enabled = false;
        }
		GameApp.BattleSystem.Context.VoluntarilyQuit = true;
		if (GameApp.BattleSystem.Context.CurrentStage != null)
		{
			GameApp.BattleSystem.Context.CurrentStage = null;
		}
		GameApp.NormalSpeed ();
        EffectControl.Instance.DestoryEffectPrefabs();
	}

    /// <summary>
    /// [4..5] is the hero type and [6] is a 1-character instance value passed to CreatHeroSkill.
    /// </summary>
    void Play_HeroSkill(string keyframe)
    {

        int Hero = Coding.To10Coding(keyframe.Substring(4, 2));
        int InstanceID = Coding.To10Coding(keyframe.Substring(6, 1));
        GameApp.BattleSystem.CreatHeroSkill((EHeroType)Hero, InstanceID);
    }
    /// <summary>
    /// This needs WorldBossShalter from a WorldBoss Play_EnterBattle. The shelter is destroyed
    /// after 5 seconds and its effect after 4.
    /// </summary>
    void Play_MaskAnimation(string keyframe)
    {
        GameApp.BattleSystem.WorldBossShalter.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
        GameApp.BattleSystem.WorldBossShalter.GetComponent<Animation>().Play("Hurt");
        GameApp.BattleSystem.WorldBossShalter.AddComponent<AutoDestroy>();
        GameApp.BattleSystem.WorldBossShalter.GetComponent<AutoDestroy>().DelayTime = 5;
        var ShelterEffect = GameApp.InstantiatePrefab("Facilities/Movingcastle/Prefabs/Shelterfx");
        ShelterEffect.AddComponent<AutoDestroy>();
        ShelterEffect.GetComponent<AutoDestroy>().DelayTime = 4;
    }

    /// <summary>
    /// 创建按英雄编号 101 到 128 分组的被动技能表
    /// </summary>
    Dictionary<int, List<PassiveSkillTemplate>> CreateHeroBuffGroups()
    {
        // Builds 28 empty lists keyed 101 to 128 inclusive, one per BuffHeroTypes slot.
        var heroBuffs = new Dictionary<int, List<PassiveSkillTemplate>>();
        for (int heroId = 101; heroId < 129; heroId++)
        {
            heroBuffs[heroId] = new List<PassiveSkillTemplate>();
        }
        return heroBuffs;
    }

    /// <summary>
    /// 把被动技能加入对应英雄的分组
    /// </summary>
    void AddHeroBuff(Dictionary<int, List<PassiveSkillTemplate>> heroBuffs, EHeroType heroType, PassiveSkillTemplate skill)
    {
        // A hero type's position in BuffHeroTypes selects the group key. For example, the fourth
        // entry goes to key 104. Types missing from the array are not grouped, though callers
        // still keep them in the flat list. Callers cast the key back to EHeroType, so a group is
        // looked up under the enum value numbered 101 + index.
        int index = Array.IndexOf(BuffHeroTypes, heroType);
        if (index >= 0)
        {
            heroBuffs[101 + index].Add(skill);
        }
    }

    /// <summary>
    /// 进攻方被动技能
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_BuffAttackAdd(string keyframe)
    {
        // Layout: [4] is a flag, then 4-character entries from [5], each a 2-character hero type
        // followed by a 2-character skill id. For example, a 17-character keyframe holds (17 - 5)
        // / 4 = 3 entries. A flag of "2" scales skills by SpiritEffects.f_PassiveSkill, and any
        // other flag uses 1. Both attack tables are cleared first, so only the latest such
        // keyframe counts.
        var heroBuffs = CreateHeroBuffGroups();
        BufferManager.GetInstance().AttackBuffList.Clear();
        BufferManager.GetInstance().AttackBuffDic.Clear();
        for (int i = 0; i < (keyframe.Length - 5) / 4; i++)
        {
            PassiveSkillTemplate skill = PassiveSkillTemplate.GetTemplate(Coding.To10Coding(keyframe.Substring(5 + i * 4 + 2, 2)));
            BufferManager.GetInstance().AttackBuffList.Add(skill);
            if (keyframe.Substring(4, 1) == "2")
            {
                PassiveSkill.GetInstance().InitAttackPassiveSkills(skill, CommonSettings.SpiritEffects.f_PassiveSkill);
            }
            else
            {
                PassiveSkill.GetInstance().InitAttackPassiveSkills(skill, 1f);
            }
            EHeroType heroType = (EHeroType)Coding.To10Coding(keyframe.Substring(5 + i * 4, 2));
            AddHeroBuff(heroBuffs, heroType, skill);
        }
        // Only groups that received at least one skill are put into the dictionary.
        foreach (int heroId in heroBuffs.Keys)
        {
            if (heroBuffs[heroId].Count > 0)
            {
                BufferManager.GetInstance().AttackBuffDic.Add((EHeroType)heroId, heroBuffs[heroId]);
            }
        }
    }

    /// <summary>
    /// 防守方被动技能
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_BuffDefenceAdd(string keyframe)
    {
        // This uses the same layout as the attack version, but a flag of "2" scales by 1.5. After
        // grouping, defence skills whose "Building" target list starts with "all" are applied to
        // every building in the current town, so this needs Play_EnterBattle first.
        var heroBuffs = CreateHeroBuffGroups();
        BufferManager.GetInstance().DefenceBuffDic.Clear();
        BufferManager.GetInstance().DefenceBuffList.Clear();
        for (int i = 0; i < (keyframe.Length - 5) / 4; i++)
        {
            PassiveSkillTemplate skill = PassiveSkillTemplate.GetTemplate(Coding.To10Coding(keyframe.Substring(5 + i * 4 + 2, 2)));
            BufferManager.GetInstance().DefenceBuffList.Add(skill);
            if (keyframe.Substring(4, 1) == "2")
            {
                PassiveSkill.GetInstance().InitDefencePassiveSkills(skill, 1.5f);
            }
            else
            {
                PassiveSkill.GetInstance().InitDefencePassiveSkills(skill, 1f);
            }
            EHeroType heroType = (EHeroType)Coding.To10Coding(keyframe.Substring(5 + i * 4, 2));
            AddHeroBuff(heroBuffs, heroType, skill);
        }
        foreach (int heroId in heroBuffs.Keys)
        {
            if (heroBuffs[heroId].Count > 0)
            {
                BufferManager.GetInstance().DefenceBuffDic.Add((EHeroType)heroId, heroBuffs[heroId]);
            }
        }
        // The building pass is bracketed by InitBuffPercent and AddBuffPercent(false), like the
        // monster pass in Play_CreateMonster.
        BufferManager.GetInstance().InitBuffPercent();
        foreach (Building building in GameApp.GameWorld.CurrentTown.Buildings)
        {
            foreach (EHeroType heroType in BufferManager.GetInstance().DefenceBuffDic.Keys)
            {
                var skills = BufferManager.GetInstance().DefenceBuffDic[heroType];
                if (skills == null)
                {
                    continue;
                }
                for (int i = 0; i < skills.Count; i++)
                {
                    string TargetTab = skills[i].Targets[0];
                    if (TargetTab == null)
                    {
                        continue;
                    }
                    XTable Tab = XDataExchange.Lua.GetTable(TargetTab);
                    if (Tab.Contains("Building"))
                    {
                        string[] fTarget = Tab.String("Building").Split(',');
                        if (fTarget[0] == "all")
                        {
                            BufferManager.GetInstance().AddAttritubte(building.GameObject.gameObject, skills[i], false);
                        }
                    }
                }
            }
        }
        BufferManager.GetInstance().AddBuffPercent(false);
    }

    /// <summary>
    /// 被动技能特效
    /// </summary>
    /// <param name="keyframe"></param>
    void Play_BuffEffectCreat(string keyframe)
    {
        // The effect is chosen by testing the whole keyframe for each name in turn, and the first
        // match wins. A target that does not resolve is logged and skipped.
        int instanceID = Coding.To10Coding(keyframe.Substring(4, 2));
        AttackTarget target = this.SelectActor<AttackTarget>(instanceID);
        if (target == null)
        {
            Debug.Log("Target为空！！！！！！！");
            return;
        }
        BattleUnit unit = target.GetComponent<BattleUnit>();
        // Because && binds tighter than ||, Android_Tencent_China always gets Chinese text.
        // IOS_Tencent gets it only when the language is Chinese.
        bool chineseText = CommonSettings.ServerType == EChannelType.Android_Tencent_China || CommonSettings.ServerType == EChannelType.IOS_Tencent && GameApp.msLanguage == LanguageType.Chinese;
        if (keyframe.Contains("Crit"))
        {
            BufferManager.GetInstance().CreateSelfPlayEffect(chineseText ? "Crit_ch" : "Crit", unit.AttackPoint.transform.position);
        }
        else if (keyframe.Contains("Slam"))
        {
            BufferManager.GetInstance().CreateSelfPlayEffect(chineseText ? "Slam_ch" : "Slam", unit.AttackPoint.transform.position);
        }
        else if (keyframe.Contains("MISS"))
        {
            if (chineseText)
            {
                BufferManager.GetInstance().CreateSelfPlayEffect("MISS_ch", target.transform.position);
            }
            else
            {
                BufferManager.GetInstance().CreateSelfPlayEffect("MISS", unit.AttackPoint.transform.position);
            }
        }
        else if (keyframe.Contains("fightback1"))
        {
            EffectControl.Instance.CreatNormalEffect("PassiveSkillFx/fightback1", target.transform.position, false);
        }
        else if (keyframe.Contains("Block"))
        {
            EffectControl.Instance.CreatNormalEffect("PassiveSkillFx/Block", false);
        }
        else if (keyframe.Contains("Restore1"))
        {
            // The fixed z values here and for Deathsurprises place these effects at set depths
            // rather than at the unit's own z.
            Vector3 position = new Vector3(target.transform.position.x, target.transform.position.y, -350f);
            EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, "AttackFx/Restore1", position, unit);
        }
        else if (keyframe.Contains("Sputtering1"))
        {
            EffectControl.Instance.CreatNormalEffect("PassiveSkillFx/Sputtering1", false);
        }
        else if (keyframe.Contains("Deathsurprises"))
        {
            Vector3 position = new Vector3(unit.transform.position.x, unit.transform.position.y, -360f);
            EffectControl.Instance.CreatNormalEffect("PassiveSkillFx/Deathsurprises", position, false);
        }
        else if (keyframe.Contains("Canadianbloodbuff"))
        {
            // This effect sits 5 units below the unit on y.
            Vector3 position = new Vector3(unit.transform.position.x, unit.transform.position.y - 5f, unit.transform.position.z);
            BufferManager.GetInstance().CreateSelfPlayEffect("Canadianbloodbuff", position);
        }
    }

    /// <summary>
    /// Layout: 3-character entries from [4], each a 1-character monster type followed by a
    /// 2-character tech id. The table is cleared first. Dictionary.Add throws on a repeated monster
    /// type.
    /// </summary>
    void Play_AttackMonsterTechAdd(string keyframe)
    {
        BufferManager.GetInstance().AttackMonsterTechDic.Clear();
        for (int i = 0; i < (keyframe.Length - 4) / 3; i++)
        {
            EMonsterType monsterType = (EMonsterType)Coding.To10Coding(keyframe.Substring(4 + i * 3, 1));
            TechTemplate techTemplate = TechTemplate.GetTemplate(Coding.To10Coding(keyframe.Substring(4 + i * 3 + 1, 2)));
            BufferManager.GetInstance().AttackMonsterTechDic.Add(monsterType, techTemplate);
        }
    }
    /// <summary>
    /// This uses the same layout and the same clear-then-fill rule as the attack version, but fills
    /// the defence table.
    /// </summary>
    void Play_DefenseMosnterTechAdd(string keyframe)
    {
        BufferManager.GetInstance().DefenseMonsterTechDic.Clear();
        for (int i = 0; i < (keyframe.Length - 4) / 3; i++)
        {
            EMonsterType monsterType = (EMonsterType)Coding.To10Coding(keyframe.Substring(4 + i * 3, 1));
            TechTemplate techTemplate = TechTemplate.GetTemplate(Coding.To10Coding(keyframe.Substring(4 + i * 3 + 1, 2)));
            BufferManager.GetInstance().DefenseMonsterTechDic.Add(monsterType, techTemplate);
        }
    }
    /// <summary>
    /// Layout: 4-character entries from [4], each a 2-character building id followed by a
    /// 2-character tech id. The ids are matched against each facility's FacilityId rather than
    /// against mActors ids. Each match gets a tech model, if the facility has TechModelBuffShow,
    /// and a level model.
    /// </summary>
    void Play_BuildingTechAdd(string keyframe)
    {
        BufferManager.GetInstance().DefenseBuildingTechDic.Clear();
        for (int i = 0; i < (keyframe.Length - 4) / 4; i++)
        {
            int BuildID = Coding.To10Coding(keyframe.Substring(4 + i * 4, 2));
            TechTemplate techTemplate = TechTemplate.GetTemplate(Coding.To10Coding(keyframe.Substring(4 + i * 4 + 2, 2)));
            BufferManager.GetInstance().DefenseBuildingTechDic.Add(BuildID, techTemplate);
        }
        foreach (var facility in GameApp.GameWorld.CurrentTown.Facilities.Values)
        {
            if (BufferManager.GetInstance().DefenseBuildingTechDic.ContainsKey(facility.FacilityId))
            {
                BuildingSkillBuff buff = (BuildingSkillBuff)BufferManager.GetInstance().DefenseBuildingTechDic[facility.FacilityId].TechType;
                var tempTech = facility.GameObject.GetComponent<TechModelBuffShow>();
                if (tempTech != null)
                {
                    tempTech.InitBuildingTechModel(buff);
                }
                facility.InitTechLevelModel(buff, BufferManager.GetInstance().DefenseBuildingTechDic[facility.FacilityId].Level);//buff等级
            }
        }
    }
    void Play_ShowHideShield(string keyframe)//护盾
    {
        // [4..5] is the actor id. Nothing happens when the actor is unknown or has no ShieldBuff.
        int Hero = Coding.To10Coding(keyframe.Substring(4, 2));
        AttackTarget target = SelectActor<AttackTarget>(Hero);
        // The flag follows the 2-character id, from [6..]. Only a decoded value of exactly 1 shows
        // the shield.
        bool showShield =(Coding.To10Coding(keyframe.Substring(6, keyframe.Length - 6)) == 1)?true:false;
        if (showShield)
        {
            if (target != null && target.GetComponent<ShieldBuff>() != null)
            {
                target.GetComponent<ShieldBuff>().EffectShield.SetActive(true);
                target.GetComponent<ShieldBuff>().EffectShield.GetComponent<Animation>().Play("Shield");
                target.GetComponent<ShieldBuff>().EffectShieldAppear.SetActive(true);
            }
        }
        else
        {
            // Hiding turns off the shield and plays the disappear object. It does not turn off
            // EffectShieldAppear.
            if (target != null && target.GetComponent<ShieldBuff>() != null)
            {
                target.GetComponent<ShieldBuff>().EffectShield.SetActive(false);
                target.GetComponent<ShieldBuff>().EffectShieldDisAppear.SetActive(true);
            }
        }
    }

    void Play_Stun(string keyframe)
    {
        // [4..5] is the target id and [6..] is the id passed to GetBuildingTechTemplate. Both must
        // resolve, because neither result is checked for null.
        int Hero = Coding.To10Coding(keyframe.Substring(4, 2));
        AttackTarget target = SelectActor<AttackTarget>(Hero);
        int InstanceID = Coding.To10Coding(keyframe.Substring(6, keyframe.Length - 6));
        TechTemplate techTemplate  =BufferManager.GetInstance().GetBuildingTechTemplate(InstanceID);
		// A stun adds one LifeTimeBuff for the tech duration. The target must be a monster,
		// because target.monster is dereferenced below.
		target.gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.Stun, techTemplate.Duration, target);
        // The dizzy effect is parented under the target at its head point and is removed after the
        // same Duration as the stun.
        var dizzy = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Dizzy", false);
        dizzy.transform.parent = target.transform;
        dizzy.transform.position = target.battleUnit.HeadPoint.transform.position;
		dizzy.GetComponent<Animation>().Play("Dizzystand");
        // Heroes get the effect scaled to 15 on every axis.
        if (target.monster.Template.IsItHero)
        {
            dizzy.transform.localScale = new Vector3(15, 15, 15);
            
        }
        dizzy.AddComponent<AutoDestroy>().DelayTime = techTemplate.Duration;
    }
}
