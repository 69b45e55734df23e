/*
 * Applies a finished battle's result to the town and lists the rooms that count as free.
 * EndForBattle does the steps every battle shares first: it syncs magic points, may recompute hero
 * experience, and sends the replay. It then branches on the battle type. Most branches subtract
 * lost monsters, give heroes experience, deduct hero HP, grant loot, advance tasks and
 * achievements, save a war log and report to the matching system. At the end it clears the enemy
 * town and marks achievements as changed. CanBornRooms and FreeRooms scan the mRooms grid through
 * IsFreeBuilding, which treats a room as free when no visible building or stair sits on its
 * ceiling, wall or floor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Town
{
	public void EndForBattle()
	{
		// Guild internal challenges and friend attacks leave the player's magic points untouched.
		// Every other type copies the settlement's points into the magic room, clamped to its
		// capacity: with a maximum of 10, a value of 12 becomes 10 and -3 becomes 0.
		if (this.BattleSettlement.BattleType != EBattleType.GuildInternalChallenge && this.BattleSettlement.BattleType != EBattleType.AttackFriend)
		{
			MagicRoom magicRoom = GameApp.BattleSystem.Context.MyTown.MagicRoom;
			if (magicRoom != null)
			{
				magicRoom.PointNumber = Mathf.Clamp(this.BattleSettlement.MagicPoints, 0, magicRoom.PointMaxNumber);
			}
		}
		// Reset on every battle end, whatever the battle type.
		GameApp.DailyQuestSystem.mWaitSendServer = false;
		if (this.BattleSettlement.BattleType == EBattleType.Online)
		{
			this.BattleSettlement.BattleEndCount();
		}
		else if (this.BattleSettlement.BattleType == EBattleType.DomainBattle || this.BattleSettlement.BattleType == EBattleType.CastleIntrude || this.BattleSettlement.BattleType == EBattleType.ChallengeJim)
		{
			// Experience is recomputed only for a three-star result. At one or two stars,
			// AttackHeroExp keeps the value it already held. The config function returns a double
			// that is truncated, so 152.7 becomes 152.
			if (this.BattleSettlement.StarGrade == 3)
			{
				double heroExp = (double)GameApp.InvokeFunction(EClientConfig_FuncName.HeroGetExp.ToString(), new object[]
				{
					GameApp.GameWorld.PlayerTown.PalaceLevel,
					GameApp.GameWorld.CurrentTown.PalaceLevel,
					this.BattleSettlement.StarGrade
				});
				this.BattleSettlement.AttackHeroExp = (int)heroExp;
			}
		}
		// World boss battles grant no experience through AttackHeroExp, so the heroes in that
		// branch receive AddExp of 0 scaled by the buffs.
		if (this.BattleSettlement.BattleType == EBattleType.WorldBoss)
		{
			this.BattleSettlement.AttackHeroExp = 0;
		}
		// The same replay object is stored as current here and later passed to SendBattleResult in
		// the Online branch.
		Replay replay = this.BattleSettlement.LoadReplay();
		GameApp.ReplaySystem.mCurrentReplay = replay;
		GameApp.ReplaySystem.SendWaitReplay();
		GameApp.GameGui.HiddenRange();
		// Cleared before any branch fills it. Each hero type can be recorded only once per
		// settlement, because Dictionary.Add throws when a key is repeated.
		this.BattleSettlement.AttackHeroExpDic.Clear();
		if (this.BattleSettlement.BattleType == EBattleType.Online)
		{
			this.mIsMonsterChanged = true;
			// Monster stocks drop by the units that actually died. For example, 10 owned with 4
			// dead leaves 6, while 10 owned with 12 dead reaches -2 and the entry is removed. Unit
			// types missing from Monsters or Heroes are skipped.
			foreach (CombatUnit unit in this.ExpeditionsArmy)
			{
				switch (unit.CombatUnitType)
				{
				case ECombatUnitType.Monster:
					if (this.Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
					{
						this.Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
						if (this.Monsters[unit.MonsterTemplate.MonsterType] <= 0)
						{
							this.Monsters.Remove(unit.MonsterTemplate.MonsterType);
						}
					}
					break;
				case ECombatUnitType.Hero:
					if (this.Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
					{
						Hero hero = this.Heroes[unit.MonsterTemplate.HeroType];
						float heroExpUpPercent = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, true);
						// Experience is the base amount times one plus the hero's buff plus the
						// activity buff. For example, a base of 200 with buffs of 0.1 and 0.25
						// gives 200 × 1.35 = 270 before truncation. The amount that AddExp returns
						// is what gets recorded.
						int gainedExp = hero.AddExp((int)(this.BattleSettlement.AttackHeroExp * (1f + heroExpUpPercent + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
						this.BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, gainedExp);
						hero.DeductHp(unit.HeroHealthPoint);
						GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("s{0:00}:hero_use:{1}", LocalSaved.Instance.ServerId, unit.MonsterTemplate.HeroType.ToString()));
					}
					break;
				}
			}
			// Population is recounted only after the monster counts change, and the expedition is
			// cleared afterwards so the next battle starts with no army.
			this.CountMonsterPopula();
			this.ExpeditionsArmy.Clear();
			// Completeness is cut to two decimals before the medal bonus lookup: 0.8765 × 100 =
			// 87.65, the int cast gives 87, and dividing by 100 gives 0.87.
			int resourceAdd = GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Blood1, (int)(this.BattleSettlement.BattleCompleteness * 100f) / 100f);
			// The sum is added whenever it is non-zero, including a negative sum. Blood2 to Blood4
			// and activity points have no medal bonus.
			if (this.BattleSettlement.AttackBlood1 + resourceAdd != 0)
			{
				this.AddResources(ECurrencyType.Blood1, this.BattleSettlement.AttackBlood1 + resourceAdd, true, "pvp_loot");
			}
			if (this.BattleSettlement.AttackBlood2 != 0)
			{
				this.AddResources(ECurrencyType.Blood2, this.BattleSettlement.AttackBlood2, true, "pvp_loot");
			}
			if (this.BattleSettlement.AttackBlood3 != 0)
			{
				this.AddResources(ECurrencyType.Blood3, this.BattleSettlement.AttackBlood3, true, "pvp_loot");
			}
			if (this.BattleSettlement.AttackBlood4 != 0)
			{
				this.AddResources(ECurrencyType.Blood4, this.BattleSettlement.AttackBlood4, true, "pvp_loot");
			}
			if (this.BattleSettlement.AttackActivityPoint != 0)
			{
				this.AddResources(ECurrencyType.Activity_Point, this.BattleSettlement.AttackActivityPoint, true, "pvp_loot");
			}
			// Each loot item id is granted with the count stored against it.
			if (this.BattleSettlement.mLootItems.Count > 0)
			{
				foreach (int itemId in this.BattleSettlement.mLootItems.Keys)
				{
					GameApp.ItemSystem.AddItem(itemId, this.BattleSettlement.mLootItems[itemId], true);
				}
			}
			// The medal total is updated first, because the leaderboard, the guild member info,
			// the task and the MedalCollector achievement below all read the new total.
			this.Medal += this.BattleSettlement.AttackMedal;
			if (CommonSettings.ServerType == EChannelType.Self_Android || CommonSettings.ServerType == EChannelType.Self_Ios)
			{
				GPGSController.LeaderBoardUpdate(this.Medal);
			}
			// Synced only when the player belongs to a guild and the guild data is loaded.
			if (this.GuildId != 0 && GameApp.GuildSystem.MyGuild != null)
			{
				GameApp.GuildSystem.MyGuild.MyMemberInfo.Medal = this.Medal;
			}
			GameApp.TaskSystem.AddPoint(ETaskType.StorageResources, 14, this.Medal);
			// Gold and meat are always added, even when zero, and include the medal bonus. The
			// record action and the achievements below use only the base AcquireGold and
			// AcquireMeat.
			this.AddResources(ECurrencyType.Gold, this.BattleSettlement.AcquireGold + GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Gold, (int)(this.BattleSettlement.BattleCompleteness * 100f) / 100f), true, "pvp_loot");
			this.AddResources(ECurrencyType.Meat, this.BattleSettlement.AcquireMeat + GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Meat, (int)(this.BattleSettlement.BattleCompleteness * 100f) / 100f), true, "pvp_loot");
			GameApp.GameWorld.AddRecordAction(ERecordAction.PVPBattle, new int[]
			{
				this.BattleSettlement.AcquireGold,
				this.BattleSettlement.AcquireMeat
			});
			GameApp.AchievementSystem.AddPoint(EAchievementType.GoldRusher, this.BattleSettlement.AcquireGold, false);
			GameApp.AchievementSystem.AddPoint(EAchievementType.Carnivore, this.BattleSettlement.AcquireMeat, false);
			// Any star counts toward AttackMaster. Three or more stars also count toward Breaker.
			if (this.BattleSettlement.StarGrade > 0)
			{
				GameApp.AchievementSystem.AddPoint(EAchievementType.AttackMaster, 1, false);
				if (this.BattleSettlement.StarGrade >= 3)
				{
					GameApp.AchievementSystem.AddPoint(EAchievementType.Breaker, 1, false);
				}
			}
			GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, this.BattleSettlement.StarGrade, 1);
			GameApp.TaskSystem.AddPoint(ETaskType.GetPVPStar, 0, this.BattleSettlement.StarGrade);
			GameApp.AchievementSystem.AddPoint(EAchievementType.MedalCollector, this.Medal, false);
			// Must run before mEnemyTown is set to null at the end of this method.
			if (GameApp.GameWorld.mEnemyTown != null)
			{
				GameApp.MailSystem.ClearRevengeId(GameApp.GameWorld.mEnemyTown.mRevengeId);
			}
			// The result is sent with the replay loaded above, then the battle info is saved, then
			// the war end is reported.
			GameApp.ReplaySystem.SendBattleResult(replay);
			this.BattleSettlement.SaveBattleingInfo();
			GameApp.GameWorld.SendEndWar();
			// The start event is logged at settlement time; the win event follows only when at
			// least one star was earned.
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("s{0:00}:pvp:start", LocalSaved.Instance.ServerId));
			if (this.BattleSettlement.StarGrade > 0)
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("s{0:00}:pvp:win", LocalSaved.Instance.ServerId));
			}
		}
		else if (this.BattleSettlement.BattleType == EBattleType.NpcAttack)
		{
			if (NGController.mIsNGing)
			{
				GameApp.msInstance.gameObject.GetComponent<NGController>().mIsBattleAttackEnd = true;
			}
			// Captured before UpdateProcess runs, so it reflects the level state from before this
			// result: 1 when IsFistPassCurrentLevel is true, otherwise 2.
			int passState = this.mNpcManager.IsFistPassCurrentLevel() ? 1 : 2;
			// A quit battle records progress as 0 stars and skips the reward, the task point and
			// the record action. The war log and the unit losses below still apply.
			if (!this.BattleSettlement.IsQuit)
			{
				this.mNpcManager.UpdateProcess(this.BattleSettlement.StarGrade);
				if (this.BattleSettlement.StarGrade > 0)
				{
					// Attack rewards require at least one star.
					this.AddNpcResource(this.mNpcManager.mReward, "pve_attack_level");
				}
				GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVE, this.BattleSettlement.StarGrade, 1);
				GameApp.GameWorld.AddRecordAction(ERecordAction.PVEBattle, new int[]
				{
					this.mNpcManager.mCurrentLevel.TemplateID,
					this.BattleSettlement.StarGrade,
					passState,
					this.mNpcManager.mReward.mBoold_1,
					this.mNpcManager.mReward.mBoold_2,
					this.mNpcManager.mReward.mBoold_3
				});
			}
			else
			{
				this.mNpcManager.UpdateProcess(0);
			}
			this.BattleSettlement.SaveNpcAttackWarLog(this.mNpcManager);
			this.mIsMonsterChanged = true;
			GameApp.GameWorld.SaveTrainingMonster();
			foreach (CombatUnit unit in this.ExpeditionsArmy)
			{
				switch (unit.CombatUnitType)
				{
				case ECombatUnitType.Monster:
					if (this.Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
					{
						this.Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
						if (this.Monsters[unit.MonsterTemplate.MonsterType] <= 0)
						{
							this.Monsters.Remove(unit.MonsterTemplate.MonsterType);
						}
					}
					break;
				case ECombatUnitType.Hero:
					if (this.Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
					{
						Hero hero = this.Heroes[unit.MonsterTemplate.HeroType];
						// Heroes gain experience only when the level reward carries some. HP is
						// deducted either way.
						if (this.mNpcManager.mReward.mHeroExp > 0)
						{
							float heroExpUpPercent = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, true);
							int gainedExp = hero.AddExp((int)(this.mNpcManager.mReward.mHeroExp * (1f + heroExpUpPercent + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
							this.BattleSettlement.AttackHeroExpDic.Add(hero.mMonsterTemplate.HeroType, gainedExp);
						}
						hero.DeductHp(unit.HeroHealthPoint);
					}
					break;
				}
			}
			this.CountMonsterPopula();
			this.ExpeditionsArmy.Clear();
			// Two progression events are sent: completion of the current level, formatted with
			// three digits, and start of the next level, formatted with two digits and tagged with
			// the palace level.
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, string.Format("s{0:00}", LocalSaved.Instance.ServerId), "Pve", string.Format("{0:000}", this.mNpcManager.mCurrentLevel.TemplateID));
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, string.Format("s{0:00}", LocalSaved.Instance.ServerId), "Pve", string.Format("{0:00}", this.mNpcManager.mCurrentLevel.NextLevel().TemplateID), this.PalaceLevel);
		}
		else if (this.BattleSettlement.BattleType == EBattleType.NpcDefense)
		{
			if (NGController.mIsNGing)
			{
				GameApp.msInstance.gameObject.GetComponent<NGController>().mIsBattleDefenseEnd = true;
			}
			int passState = this.mNpcManager.IsFistPassCurrentLevel() ? 1 : 2;
			if (!this.BattleSettlement.IsQuit)
			{
				this.mNpcManager.UpdateProcess(this.BattleSettlement.StarGrade);
				// Unlike an NPC attack, a defense grants its reward for any star grade as long as
				// the player did not quit.
				this.AddNpcResource(this.mNpcManager.mReward, "pve_defense_level");
			}
			// Only defending heroes are settled here; monster counts are not changed in a defense.
			// The buff lookup passes false here, where the attack branches pass true.
			foreach (CombatUnit unit in this.DefenseArmy)
			{
				if (unit.CombatUnitType == ECombatUnitType.Hero && this.Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
				{
					Hero hero = this.Heroes[unit.MonsterTemplate.HeroType];
					if (this.mNpcManager.mReward.mHeroExp > 0)
					{
						float heroExpUpPercent = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, false);
						int gainedExp = hero.AddExp((int)(this.mNpcManager.mReward.mHeroExp * (1f + heroExpUpPercent + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
						this.BattleSettlement.AttackHeroExpDic.Add(hero.mMonsterTemplate.HeroType, gainedExp);
					}
					hero.DeductHp(unit.HeroHealthPoint);
				}
			}
			this.BattleSettlement.SaveNpcDefenseWarLog(this.mNpcManager, this.DefenseArmy);
			// The task point and the record action run even after a quit, unlike the NPC attack
			// branch.
			GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVE, this.BattleSettlement.StarGrade, 1);
			GameApp.GameWorld.AddRecordAction(ERecordAction.PVEBattle, new int[]
			{
				this.mNpcManager.mCurrentLevel.TemplateID,
				this.BattleSettlement.StarGrade,
				passState,
				this.mNpcManager.mReward.mBoold_1,
				this.mNpcManager.mReward.mBoold_2,
				this.mNpcManager.mReward.mBoold_3
			});
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, string.Format("s{0:00}", LocalSaved.Instance.ServerId), "Pve", string.Format("{0:000}", this.mNpcManager.mCurrentLevel.TemplateID));
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, string.Format("s{0:00}", LocalSaved.Instance.ServerId), "Pve", string.Format("{0:00}", this.mNpcManager.mCurrentLevel.NextLevel().TemplateID), this.PalaceLevel);
		}
		else if (this.BattleSettlement.BattleType == EBattleType.NGDefense)
		{
			// Guided battles only raise the controller's end flag and settle nothing else.
			GameApp.msInstance.gameObject.GetComponent<NGController>().mIsBattleDefenseEnd = true;
		}
		else if (this.BattleSettlement.BattleType == EBattleType.NGAttack)
		{
			GameApp.msInstance.gameObject.GetComponent<NGController>().mIsBattleAttackEnd = true;
		}
		else if (this.BattleSettlement.BattleType == EBattleType.CastleIntrude)
		{
			this.mIsMonsterChanged = true;
			GameApp.GameWorld.SaveTrainingMonster();
			foreach (CombatUnit unit in this.ExpeditionsArmy)
			{
				switch (unit.CombatUnitType)
				{
				case ECombatUnitType.Monster:
					if (this.Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
					{
						this.Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
						if (this.Monsters[unit.MonsterTemplate.MonsterType] <= 0)
						{
							this.Monsters.Remove(unit.MonsterTemplate.MonsterType);
						}
					}
					break;
				case ECombatUnitType.Hero:
					if (this.Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
					{
						Hero hero = this.Heroes[unit.MonsterTemplate.HeroType];
						float heroExpUpPercent = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, true);
						int gainedExp = hero.AddExp((int)(this.BattleSettlement.AttackHeroExp * (1f + heroExpUpPercent + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
						this.BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, gainedExp);
						hero.DeductHp(unit.HeroHealthPoint);
					}
					break;
				}
			}
			GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, this.BattleSettlement.StarGrade, 1);
			this.CountMonsterPopula();
			this.ExpeditionsArmy.Clear();
			// A voluntary quit updates the activity level as 0 stars, whatever grade the
			// settlement holds.
			if (GameApp.BattleSystem.Context.VoluntarilyQuit)
			{
				GameApp.ActivitiesSystem.CastleIntrude.UpdateLevel(0);
			}
			else
			{
				GameApp.ActivitiesSystem.CastleIntrude.UpdateLevel(this.BattleSettlement.StarGrade);
			}
			this.BattleSettlement.SaveCastleIntrudeWarLog();
			GameApp.ActivitiesSystem.CastleIntrude.SendEndChallenge(this.BattleSettlement.StarGrade);
			if (this.BattleSettlement.StarGrade > 0)
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("s{0:00}:hero_war:level_{1:00}", LocalSaved.Instance.ServerId, GameApp.ActivitiesSystem.CastleIntrude.mCurrentLevel));
			}
		}
		else if (this.BattleSettlement.BattleType == EBattleType.ChallengeJim)
		{
			this.mIsMonsterChanged = true;
			GameApp.GameWorld.SaveTrainingMonster();
			foreach (CombatUnit unit in this.ExpeditionsArmy)
			{
				switch (unit.CombatUnitType)
				{
				case ECombatUnitType.Monster:
					if (this.Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
					{
						this.Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
						if (this.Monsters[unit.MonsterTemplate.MonsterType] <= 0)
						{
							this.Monsters.Remove(unit.MonsterTemplate.MonsterType);
						}
					}
					break;
				case ECombatUnitType.Hero:
					if (this.Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
					{
						Hero hero = this.Heroes[unit.MonsterTemplate.HeroType];
						float heroExpUpPercent = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, true);
						int gainedExp = hero.AddExp((int)(this.BattleSettlement.AttackHeroExp * (1f + heroExpUpPercent + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
						this.BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, gainedExp);
						hero.DeductHp(unit.HeroHealthPoint);
					}
					break;
				}
			}
			GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, this.BattleSettlement.StarGrade, 1);
			this.CountMonsterPopula();
			this.ExpeditionsArmy.Clear();
			// Jim's level is updated with the star grade regardless of quitting, unlike the castle
			// intrusion branch.
			GameApp.ActivitiesSystem.ChallengeJim.UpdateLevel(this.BattleSettlement.StarGrade);
			// The same war log saver serves castle intrusion, Jim, world boss and hero Sam
			// battles.
			this.BattleSettlement.SaveCastleIntrudeWarLog();
			GameApp.ActivitiesSystem.ChallengeJim.SendEndChallenge(this.BattleSettlement.StarGrade);
			if (this.BattleSettlement.StarGrade > 0)
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("s{0:00}:jim_war:level_{1:00}", LocalSaved.Instance.ServerId, GameApp.ActivitiesSystem.ChallengeJim.mCurrentLevel));
			}
		}
		else if (this.BattleSettlement.BattleType == EBattleType.WorldBoss)
		{
			this.mIsMonsterChanged = true;
			GameApp.GameWorld.SaveTrainingMonster();
			foreach (CombatUnit unit in this.ExpeditionsArmy)
			{
				switch (unit.CombatUnitType)
				{
				case ECombatUnitType.Monster:
					if (this.Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
					{
						this.Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
						if (this.Monsters[unit.MonsterTemplate.MonsterType] <= 0)
						{
							this.Monsters.Remove(unit.MonsterTemplate.MonsterType);
						}
					}
					break;
				case ECombatUnitType.Hero:
					if (this.Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
					{
						Hero hero = this.Heroes[unit.MonsterTemplate.HeroType];
						float heroExpUpPercent = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, true);
						int gainedExp = hero.AddExp((int)(this.BattleSettlement.AttackHeroExp * (1f + heroExpUpPercent + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
						this.BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, gainedExp);
						hero.DeductHp(unit.HeroHealthPoint);
					}
					break;
				}
			}
			GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, this.BattleSettlement.StarGrade, 1);
			this.CountMonsterPopula();
			this.ExpeditionsArmy.Clear();
			this.BattleSettlement.SaveCastleIntrudeWarLog();
			// The total is read before SendEndBoss and AddBossScore and read again after them. The
			// two values mark the range this battle's score covered.
			int worldBossScore = this.BattleSettlement.GetWorldBossScore();
			ChallengeWorldBoss challengeWorldBoss = GameApp.ActivitiesSystem.ChallengeWorldBoss;
			int totalScore = challengeWorldBoss.TotalScore;
			challengeWorldBoss.SendEndBoss(worldBossScore);
			challengeWorldBoss.AddBossScore(worldBossScore);
			int newTotalScore = challengeWorldBoss.TotalScore;
			string scoreNum = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetScoreNum.ToString());
			// The config string is split on commas, and its second field is the number of reward
			// tiers.
			int tierCount = int.Parse(scoreNum.Split(',')[1]);
			// Tiers are numbered from 1. For each tier, the first semicolon field is the score
			// threshold. If a threshold does not parse, that tier is skipped.
			for (int i = 1; i <= tierCount; i++)
			{
				string tierReward = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetSingleScoreReward.ToString(), new object[]
				{
					i
				});
				string[] fields = tierReward.Split(';');
				int threshold = 0;
				// The event fires only for thresholds crossed by this battle. With a threshold of
				// 5000, going from 4800 to 5300 logs it, while starting at 5000 does not.
				if (int.TryParse(fields[0], out threshold) && totalScore < threshold && newTotalScore >= threshold)
				{
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("s{0:00}:boss_war:{1:0000}", LocalSaved.Instance.ServerId, threshold));
				}
			}
		}
		else if (this.BattleSettlement.BattleType == EBattleType.ChallengeHeroSam)
		{
			// Hero Sam battles subtract no monsters. Only heroes are settled, using the activity's
			// reward experience.
			GameApp.ActivitiesSystem.SamHeroTreasure.UpdateLevel(this.BattleSettlement.StarGrade);
			this.mIsMonsterChanged = true;
			GameApp.GameWorld.SaveTrainingMonster();
			foreach (CombatUnit unit in this.ExpeditionsArmy)
			{
				if (unit.CombatUnitType == ECombatUnitType.Hero)
				{
					if (this.Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
					{
						Hero hero = this.Heroes[unit.MonsterTemplate.HeroType];
						float heroExpUpPercent = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, true);
						int gainedExp = hero.AddExp((int)(GameApp.ActivitiesSystem.SamHeroTreasure.mReward.mHeroExp * (1f + heroExpUpPercent + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
						this.BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, gainedExp);
						hero.DeductHp(unit.HeroHealthPoint);
					}
				}
			}
			GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, this.BattleSettlement.StarGrade, 1);
			this.CountMonsterPopula();
			this.ExpeditionsArmy.Clear();
			this.BattleSettlement.SaveCastleIntrudeWarLog();
			GameApp.ActivitiesSystem.SamHeroTreasure.SendEndHeroSam(this.BattleSettlement.StarGrade);
			if (this.BattleSettlement.StarGrade > 0)
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("s{0:00}:sam_war:level_{1:00}", LocalSaved.Instance.ServerId, GameApp.ActivitiesSystem.SamHeroTreasure.CurrentLevel));
			}
		}
		else if (this.BattleSettlement.BattleType == EBattleType.DomainBattle)
		{
			this.mIsMonsterChanged = true;
			GameApp.GameWorld.SaveTrainingMonster();
			foreach (CombatUnit unit in this.ExpeditionsArmy)
			{
				switch (unit.CombatUnitType)
				{
				case ECombatUnitType.Monster:
					if (this.Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
					{
						this.Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
						if (this.Monsters[unit.MonsterTemplate.MonsterType] <= 0)
						{
							this.Monsters.Remove(unit.MonsterTemplate.MonsterType);
						}
					}
					break;
				case ECombatUnitType.Hero:
					if (this.Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
					{
						Hero hero = this.Heroes[unit.MonsterTemplate.HeroType];
						float heroExpUpPercent = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, true);
						int gainedExp = hero.AddExp((int)(this.BattleSettlement.AttackHeroExp * (1f + heroExpUpPercent + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
						this.BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, gainedExp);
						hero.DeductHp(unit.HeroHealthPoint);
					}
					break;
				}
			}
			// Guild war blood and activity points are computed only for a three-star win, and they
			// overwrite the settlement's AttackBlood1 and AttackActivityPoint.
			if (this.BattleSettlement.StarGrade == 3)
			{
				double blood = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GuildWarGetBlood.ToString(), new object[]
				{
					1,
					this.BattleSettlement.StarGrade,
					GameApp.GameWorld.PlayerTown.PalaceLevel,
					GameApp.GameWorld.CurrentTown.PalaceLevel
				});
				this.BattleSettlement.AttackBlood1 = (int)blood;
				if (this.BattleSettlement.AttackBlood1 > 0)
				{
					GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_LORDWARBATTLEWIN, new int[]
					{
						this.BattleSettlement.AttackBlood1
					});
					this.AddResources(ECurrencyType.Blood1, this.BattleSettlement.AttackBlood1, true, "domain_battle");
				}
				// Activity points are granted only while the activity buff's drop flag is set.
				if (GameApp.ActivitiesSystem.ActivityBuff.mIsDropActivityPoint)
				{
					double activityPoint = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVPGetActivityPoint.ToString(), new object[]
					{
						this.BattleSettlement.StarGrade,
						GameApp.GameWorld.PlayerTown.PalaceLevel,
						GameApp.GameWorld.CurrentTown.PalaceLevel
					});
					this.BattleSettlement.AttackActivityPoint = (int)activityPoint;
					if (this.BattleSettlement.AttackActivityPoint > 0)
					{
						this.AddResources(ECurrencyType.Activity_Point, this.BattleSettlement.AttackActivityPoint, true, "domain_battle");
					}
				}
			}
			GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, this.BattleSettlement.StarGrade, 1);
			this.BattleSettlement.SaveBattleingInfo();
			this.CountMonsterPopula();
			this.ExpeditionsArmy.Clear();
			if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle)
			{
				// The process id is one-based and splits into tens and units. For example, id 23
				// gives 22 / 10 = 2 and 22 % 10 = 2, and id 10 gives 0 and 9.
				GameApp.GuildSystem.SendLordWarResult((GameApp.GuildSystem.UnionActivityControl.CurrentSelectProcessId - 1) / 10, (GameApp.GuildSystem.UnionActivityControl.CurrentSelectProcessId - 1) % 10, GameApp.BattleSystem.IsEnemyPalaceDestroyed ? 1 : 0, GameApp.GuildSystem.UnionActivityControl.BattleId);
				if (GameApp.BattleSystem.IsEnemyPalaceDestroyed)
				{
					// Destroying the palace of the town whose PlayerPosition is 1 earns
					// KingSlayer.
					if (GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[GameApp.GuildSystem.UnionActivityControl.CurrentSelectProcessId].PlayerPosition == 1)
					{
						GameApp.AchievementSystem.AddPoint(EAchievementType.KingSlayer, 1, false);
					}
					// The town just taken is marked with status 1 before the count below, so it is
					// never counted as remaining.
					GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[GameApp.GuildSystem.UnionActivityControl.CurrentSelectProcessId].AttackStatus = 1;
					int remaining = 0;
					// Towns with a non-zero OrientationId and a status of 0 or 2 still count as
					// remaining. When none remain, KillThemAll is awarded.
					foreach (EachTownInfo townInfo in GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic.Values)
					{
						if (townInfo.OrientationId != 0)
						{
							if (townInfo.AttackStatus == 0 || townInfo.AttackStatus == 2)
							{
								remaining++;
							}
						}
					}
					if (remaining == 0)
					{
						GameApp.AchievementSystem.AddPoint(EAchievementType.KillThemAll, 1, false);
					}
				}
				GameApp.GuildSystem.CheckLordWarInfo(GameApp.GuildSystem.UnionActivityControl.BattleId);
			}
		}
		else if (this.BattleSettlement.BattleType == EBattleType.GuildInternalChallenge)
		{
			this.ExpeditionsArmy.Clear();
			this.BattleSettlement.SaveBattleingInfo();
			// The server receives only whether at least one star was earned. No unit losses or
			// rewards are applied for these types.
			GameApp.GuildSystem.SendGuildInternalChallengeEnd(this.BattleSettlement.StarGrade >= 1);
		}
		else if (this.BattleSettlement.BattleType == EBattleType.AttackFriend)
		{
			this.ExpeditionsArmy.Clear();
			this.BattleSettlement.SaveBattleingInfo();
		}
		// Cleared after every branch, so the next settlement does not see this battle's enemy.
		GameApp.GameWorld.mEnemyTown = null;
		GameApp.AchievementSystem.mIsChanged = true;
	}

	/// <summary>
	/// Returns the free rooms that sit in a horizontal run of at least two adjacent free rooms.
	/// With openClosed false, world boss battles skip rows 5 and 6; with openClosed true they skip
	/// only row 6.
	/// </summary>
	public List<Room> CanBornRooms(bool openClosed = false)
	{
		List<Room> list = new List<Room>();
		for (int i = 0; i < this.RowsNumber; i++)
		{
			// The row is scanned when there is no settlement, when the battle is not a world boss
			// battle, or when the row is neither 6 nor an unopened row 5.
			if (GameApp.BattleSystem.Context.Settlement == null || GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.WorldBoss || ((i != 5 || openClosed) && i != 6))
			{
				// flag tells whether the previous column in this row was free, and room holds that
				// previous column.
				bool flag = false;
				Room room = null;
				for (int j = 0; j < this.ColumnsNumber; j++)
				{
					Room room2 = this.mRooms[i, j];
					if (this.IsFreeBuilding(room2))
					{
						// When two free rooms are adjacent, the left one is added unless it is
						// already in the list, and the right one is always added. For the pattern
						// free, free, blocked, free, free, free, columns 0, 1, 3, 4 and 5 are
						// returned, and an isolated free room never is.
						if (flag)
						{
							if (room == null)
							{
								list.Add(room);
							}
							else if (!list.Contains(room))
							{
								list.Add(room);
							}
							list.Add(room2);
						}
						flag = true;
					}
					else
					{
						// A room that is not free breaks the run, so the next free room must find
						// another free neighbour to its right.
						flag = false;
					}
					room = room2;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Builds a new list on each read, holding every free room in row-major order, with no
	/// adjacency requirement.
	/// </summary>
	public List<Room> FreeRooms
	{
		get
		{
			List<Room> list = new List<Room>();
			for (int i = 0; i < this.RowsNumber; i++)
			{
				for (int j = 0; j < this.ColumnsNumber; j++)
				{
					Room room = this.mRooms[i, j];
					if (this.IsFreeBuilding(room))
					{
						list.Add(room);
					}
				}
			}
			return list;
		}
	}

	/// <summary>
	/// Each room in the grid must be non-null, because its Ceiling, Wall and Floor ids are read
	/// directly. A facility id that GetFacilityByID resolves to null does not block the room.
	/// </summary>
	private bool IsFreeBuilding(Room room)
	{
		Facility facilityByID = this.GetFacilityByID(room.Ceiling);
		Facility facilityByID2 = this.GetFacilityByID(room.Wall);
		Facility facilityByID3 = this.GetFacilityByID(room.Floor);
		return !this.IsBuidling(facilityByID) && !this.IsBuidling(facilityByID2) && !this.IsBuidling(facilityByID3);
	}

	private bool IsBuidling(Facility facility)
	{
		// Only visible facilities of the Building or Stair case occupy a room. Hidden ones and any
		// other facility case leave it free.
		return facility != null && (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building || facility.FacilityTemplate.FacilityCase == EFacilityCase.Stair) && facility.FacilityTemplate.CanBeSeen;
	}
}
