using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests : IDisposable
    {
        private readonly TestGame mGame = new TestGame();

        public void Dispose()
        {
            mGame.Dispose();
        }

        // The player's town, loaded as a player starts the game.
        private Town LogIn()
        {
            Town town = mGame.StartToTown();
            EngineHost.Frames(3);
            return town;
        }

        [Fact]
        public void BeginRefusesAMissingVersionTagOrLengthOrBrokenTextAndPlaysEachKeyframeWhenDue()
        {
            Town town = LogIn();
            BattlePlayer player = GameApp.BattleSystem.Player;
            Recorder recorder = new Recorder();
            recorder.Start();
            recorder.Record_EnterBattle(EBattleType.Replay, BattleSystem.TownTable(town));
            recorder.Update(1f);
            recorder.Record_CreateMonster(0, false, 1, 100, 1031, 40, BattleUnitSide.SideA, false, false, 0, 0);
            string text = recorder.GetRecord();

            Assert.False(player.Begin(text.Replace(recorder.RecordVersion, "")));
            Assert.False(player.Begin(text.Substring(0, text.LastIndexOf('*') + 1) + "7"));
            Assert.False(player.Begin(recorder.RecordVersion + "AAAA"));
            Assert.False(player.Begin(recorder.RecordVersion + "!!!!*4"));
            Assert.True(player.Begin(text));
            EngineHost.Frames(2, 0.1f);
            Assert.Null(player.SelectActor<Monster>(40));
            EngineHost.RunUntil(() => player.SelectActor<Monster>(40) != null, 30, 0.1f);
            if (EngineHost.Exceptions.Count > 0) Assert.Fail(string.Join("\n", EngineHost.Exceptions.Take(1).Select(e => e.ToString())) + ".");
            Assert.NotNull(player.SelectActor<Monster>(40));
            player.End();
            EngineHost.Frame(0.1f);
            Assert.False(player.IsRunning);
            Assert.Empty(Monster.Instances);
        }

        [Fact]
        public void ShieldKeyframeReadsItsFlagAfterTheUnitId()
        {
            Town town = LogIn();
            BattlePlayer player = GameApp.BattleSystem.Player;
            Recorder recorder = new Recorder();
            recorder.Start();
            recorder.Record_EnterBattle(EBattleType.Replay, BattleSystem.TownTable(town));
            recorder.Record_CreateMonster(0, false, 1, 100, 1011, 40, BattleUnitSide.SideB, false, false, 0, 0);
            recorder.Update(0.5f);
            recorder.Record('n', Coding.To64Coding(40, 2) + "1");

            Assert.True(player.Begin(recorder.GetRecord()));
            player.Update(1f);

            Assert.True(player.SelectActor<ShieldBuff>(40).EffectShield.activeSelf);
        }

        // Starts a live battle of the player's town, with no defending buildings.
        private Town LiveBattle()
        {
            Town town = LogIn();
            GameApp.BattleSystem.EnterBattle(town, null, new BattleSettlement(EBattleType.Pve), null);
            return town;
        }

        // A live monster of a side at x, its AI off so only the skills move it.
        private static Monster Spawn(int templateId, BattleUnitSide side, float x)
        {
            Monster monster = Monster.Create(templateId, side, 0, 0, 0, 0, 1, null, false, false, false, true, false);
            monster.transform.position = new Vector3(x, 0f, 0f);
            monster.GetComponent<AIAgent>().enabled = false;
            return monster;
        }

        [Fact]
        public void PlaybackPlaysMagicAttacksMovesDamageDeathsBuffsAndStun()
        {
            Town town = LogIn();
            BattlePlayer player = GameApp.BattleSystem.Player;
            Recorder recorder = new Recorder();
            recorder.Start();
            recorder.Record_EnterBattle(EBattleType.Replay, BattleSystem.TownTable(town));
            recorder.Record_BuildingTech(new Dictionary<int, TechTemplate> { { 7, TechTemplate.GetTemplate(5) } });
            recorder.Record_CreateMonster(0, false, 1, 100, 11, 40, BattleUnitSide.SideB, false, false, 0, 0);
            recorder.Record_CreateMonster(0, false, 1, 100, 11, 41, BattleUnitSide.SideA, false, false, 0, 0);
            recorder.Update(0.5f);
            recorder.Record_BuffAdd(true, 1, new List<KeyValuePair<EHeroType, int>> { new KeyValuePair<EHeroType, int>(EHeroType.Duke, 1) });
            recorder.Record_CreateMonster(0, false, 1, 100, 1011, 42, BattleUnitSide.SideB, false, false, 0, 0);
            recorder.Record('3', Coding.To64Coding(1, 2) + Coding.To64Coding(150, 4) + Coding.To64Coding(250, 4) + "1");
            recorder.Record('5', Coding.To64Coding(40, 2) + Coding.To64Coding(41, 1) + Coding.To64Coding(1));
            recorder.Update(0.5f);
            recorder.Record('6', Coding.To64Coding(40, 2) + Coding.To64Coding(150, 3) + Coding.To64Coding(250, 3) + Coding.To64Coding(0, 3));
            recorder.Record('4', Coding.To64Coding(40, 2) + Coding.To64Coding(41, 2) + Coding.To64Coding(1, 2));
            recorder.Record('7', Coding.To64Coding(41, 2) + Coding.To64Coding(30));
            recorder.Record('o', Coding.To64Coding(41, 2) + Coding.To64Coding(7));
            recorder.Update(0.5f);
            recorder.Record('8', Coding.To64Coding(40, 2) + Coding.To64Coding(0, 1) + Coding.To64Coding(5));

            Assert.True(player.Begin(recorder.GetRecord()));
            EngineHost.Frames(8, 0.1f);
            Monster attacker = player.SelectActor<Monster>(40);
            AttackTarget target = player.SelectActor<AttackTarget>(41);
            Assert.Contains(PassiveSkillTemplate.GetTemplate(1), BufferManager.GetInstance().AttackBuffList);
            Assert.Contains(BattleUnit.Instances, u => u.Type == BattleUnitType.Magic && u.transform.position.x == 1.5f);
            Assert.Equal(1, attacker.GetComponent<MovementAgent>().AttackTemplateId);
            EngineHost.Frames(5, 0.1f);
            Assert.False(attacker.GetComponent<MovementAgent>().IsMoving);
            Assert.Equal(new Vector3(1.5f, 2.5f, 0f), attacker.transform.position);
            Assert.Equal(target.HealthMax - 30f, target.Health);
            Assert.Single(target.GetComponents<LifeTimeBuff>(), b => b.BuffType == ELifeTimeBuff.Stun);
            Assert.True(attacker.GetComponent<AttackTarget>().Health > 0f);
            EngineHost.Frames(6, 0.1f);
            Assert.True(attacker.GetComponent<AttackTarget>().Health <= 0f);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ReplaySpeedScalesThePlaybackClock()
        {
            Town town = LogIn();
            BattlePlayer player = GameApp.BattleSystem.Player;
            Recorder recorder = new Recorder();
            recorder.Start();
            recorder.Record_EnterBattle(EBattleType.Replay, BattleSystem.TownTable(town));
            recorder.Update(1f);
            recorder.Record_CreateMonster(0, false, 1, 100, 11, 40, BattleUnitSide.SideB, false, false, 0, 0);
            Assert.True(player.Begin(recorder.GetRecord()));
            EngineHost.Frame(0.1f);

            player.ReplayPlaySpeed(SpeedEnum.Double);
            Assert.Equal(2f, Time.timeScale);
            EngineHost.Frames(5, 0.1f);
            Assert.NotNull(player.SelectActor<Monster>(40));
            player.ReplayPlaySpeed(SpeedEnum.Normal);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void LavaTauntsOnlyMonstersItMayPullRaisesItsDefenceAndChargesAgain()
        {
            LiveBattle();
            Monster lava = Spawn(1081, BattleUnitSide.SideA, 0f);
            Monster near = Spawn(11, BattleUnitSide.SideB, 2f);
            Monster shaman = Spawn(11, BattleUnitSide.SideB, 3f);
            shaman.Template = MonsterTemplate.GetTemplate(41);
            Monster far = Spawn(11, BattleUnitSide.SideB, 40f);
            Monster ally = Spawn(11, BattleUnitSide.SideA, 1f);
            AttackTarget hero = lava.GetComponent<AttackTarget>();

            Assert.IsType<HeroAttackLava>(GameApp.BattleSystem.CreatHeroSkill(EHeroType.Lava, lava.BattleUnitComp.InstanceId));
            Assert.Equal(0f, hero.Energy);
            EngineHost.Frames(13, 0.1f);
            Assert.Same(hero, near.GetComponent<AIAgent>().AttackTargets[0]);
            Assert.DoesNotContain(hero, shaman.GetComponent<AIAgent>().AttackTargets);
            Assert.DoesNotContain(hero, far.GetComponent<AIAgent>().AttackTargets);
            Assert.DoesNotContain(hero, ally.GetComponent<AIAgent>().AttackTargets);
            Assert.Equal(12f + 50f, hero.PhysicalDefense);
            EngineHost.Frames(30, 0.1f);
            Assert.Equal(12f, hero.PhysicalDefense);
            Assert.True(near.GetComponent<AttackTarget>().Health < 100f);
            Assert.Equal(100f, far.GetComponent<AttackTarget>().Health);
            Assert.Equal(100f, ally.GetComponent<AttackTarget>().Health);
            Assert.True(EngineHost.RunUntil(() => hero.Energy >= 1f, 120, 0.1f));
        }

        [Theory]
        [InlineData(1031, EHeroType.MK2)]
        [InlineData(1041, EHeroType.Teddy)]
        public void EachMissileHitsItsOwnTargetAndQuitOnlyClearsTheList(int heroTemplate, EHeroType heroType)
        {
            LiveBattle();
            UnityEngine.Random.InitState(3);
            Monster hero = Spawn(heroTemplate, BattleUnitSide.SideA, 0f);
            // The skill turns the hero's AI back on; standing with no reach it leaves the hits to the missiles.
            hero.GetComponent<AIAgent>().AttackRange = 0f;
            hero.GetComponent<MovementAgent>().Speed = 0f;
            AttackTarget near = Spawn(11, BattleUnitSide.SideB, 0.5f).GetComponent<AttackTarget>();
            AttackTarget far = Spawn(11, BattleUnitSide.SideB, 7.9f).GetComponent<AttackTarget>();
            near.HealthMax = near.Health = far.HealthMax = far.Health = 10000f;
            dynamic skill = GameApp.BattleSystem.CreatHeroSkill(heroType, hero.BattleUnitComp.InstanceId);
            Assert.True(EngineHost.RunUntil(() => GameApp.BattleSystem.Recorder.GetFrames().Exists(f => f[0] == 'd'), 200, 0.02f));
            EngineHost.Frames(60, 0.02f);
            string ids = GameApp.BattleSystem.Recorder.GetFrames().Find(f => f[0] == 'd').Substring(4);
            int nearId = near.GetComponent<BattleUnit>().InstanceId;
            int nearHits = Enumerable.Range(0, ids.Length / 2).Count(i => Coding.To10Coding(ids.Substring(i * 2, 2)) == nearId);
            int farHits = ids.Length / 2 - nearHits;
            Assert.True(nearHits > 0 && farHits > 0, ids);
            Assert.Equal((10000f - near.Health) * farHits, (10000f - far.Health) * nearHits, 2);
            Assert.Empty((List<BattleUnit>)skill.targets);

            Assert.Null(GameApp.BattleSystem.CreatHeroSkill(heroType, hero.BattleUnitComp.InstanceId));
            Assert.True(EngineHost.RunUntil(() => hero.GetComponent<AttackTarget>().Energy >= 1f, 1000, 0.02f));
            GameApp.BattleSystem.CreatHeroSkill(heroType, hero.BattleUnitComp.InstanceId);
            Assert.True(EngineHost.RunUntil(() => ((List<BattleUnit>)skill.targets).Count > 0, 200, 0.02f));
            GameApp.BattleSystem.Context.VoluntarilyQuit = true;
            EngineHost.Frame(0.02f);
            Assert.Empty((List<BattleUnit>)skill.targets);
            Assert.NotNull(near.GetComponent<BattleUnit>());
            Assert.NotNull(far.GetComponent<BattleUnit>());
        }

        [Fact]
        public void MedusaStonesAndHurtsEnemiesInRangeOnly()
        {
            LiveBattle();
            Monster medusa = Spawn(1271, BattleUnitSide.SideA, 0f);
            AttackTarget near = Spawn(11, BattleUnitSide.SideB, 3f).GetComponent<AttackTarget>();
            AttackTarget far = Spawn(11, BattleUnitSide.SideB, 40f).GetComponent<AttackTarget>();
            AttackTarget ally = Spawn(11, BattleUnitSide.SideA, 2f).GetComponent<AttackTarget>();
            near.HealthMax = near.Health = 1000f;

            GameApp.BattleSystem.CreatHeroSkill(EHeroType.Medusa, medusa.BattleUnitComp.InstanceId);
            EngineHost.Frames(13, 0.1f);
            Assert.Contains(near.GetComponents<LifeTimeBuff>(), b => b.BuffType == ELifeTimeBuff.Stone);
            Assert.True(near.Health < 1000f);
            Assert.Empty(far.GetComponents<LifeTimeBuff>());
            Assert.Empty(ally.GetComponents<LifeTimeBuff>());
            Assert.Equal(100f, far.Health);
        }

        // Opens a curtain of a type over the game and runs frames until it has closed again.
        private static void Curtain(ECurtainType type, int backType = 0, int templateId = 0)
        {
            XTable table = new XTable();
            table["BattleType"] = (int)type;
            table["BackType"] = backType;
            table["TemplateId"] = templateId;
            GameObject curtain = GameObject.Find("UI Root/UIPanel").transform.Find("Curtain").gameObject;
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
            Assert.True(curtain.activeSelf);
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 200, 0.1f), type + " curtain stays closed " + string.Join("\n", EngineHost.Exceptions.Take(1)));
        }

        [Fact]
        public void ABattleFromTheTownThroughTheCurtainAndBackHomeAppliesTheSettlement()
        {
            Town town = mGame.StartToTown();
            int hearts = town.HeartNumber = 5;
            Curtain(ECurtainType.BattleNpc, 0, 4);
            Assert.True(GameApp.BattleSystem.Context.IsStarted);
            Assert.Equal(hearts - 1, town.HeartNumber);
            EngineHost.Frames(5, 0.1f);
            Assert.Null(GameApp.ReplaySystem.mCurrentReplay);

            Curtain(ECurtainType.CombatEndGoHome, 1);
            Assert.False(GameApp.BattleSystem.Context.IsStarted);
            Assert.Same(town, GameApp.GameWorld.CurrentTown);
            Assert.Null(town.BattleSettlement);
            Assert.NotNull(GameApp.ReplaySystem.mCurrentReplay);
            Assert.True(GameObject.Find("UI Root/UIPanel/MainMenu").activeSelf);
            Assert.Empty(EngineHost.Exceptions);
        }

        private static bool Shown(EUiPanel panel)
        {
            return GameObject.Find("UI Root/UIPanel").transform.Find(panel.ToString()).gameObject.activeSelf;
        }

        private static string ReplayText(Town town)
        {
            Recorder recorder = new Recorder();
            recorder.Start();
            recorder.Record_EnterBattle(EBattleType.Replay, BattleSystem.TownTable(town));
            recorder.Update(0.5f);
            recorder.Record_CreateMonster(0, false, 1, 100, 11, 40, BattleUnitSide.SideB, false, false, 0, 0);
            return recorder.GetRecord();
        }

        [Fact]
        public void ReplayCurtainsPlayAndEndTheReplayAndABrokenOneReturnsHome()
        {
            Town town = mGame.StartToTown();
            GameApp.ReplaySystem.mCurrentReplay = new Replay { ReplayInfo = ReplayText(town) };

            Curtain(ECurtainType.Replay);
            Assert.True(GameApp.BattleSystem.Player.IsRunning);
            Assert.True(town.IsExpeditions);
            Curtain(ECurtainType.ReplayEndNow, 1);
            Assert.False(GameApp.BattleSystem.Player.IsRunning);
            Assert.Same(town, GameApp.GameWorld.CurrentTown);
            Assert.True(Shown(EUiPanel.MainMenu));

            GameApp.BattleSystem.EnterBattle(town, town, new BattleSettlement(EBattleType.NpcDefense), null);
            Curtain(ECurtainType.ReplayNow);
            Assert.Equal(EBattleType.Replay, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.True(GameApp.BattleSystem.Player.IsRunning);
            Assert.Same(GameApp.ReplaySystem.mCurrentReplay, GameApp.ReplaySystem.mPlayReplay);
            Curtain(ECurtainType.ReplayEnd, 1);
            Assert.False(GameApp.BattleSystem.Player.IsRunning);
            Assert.Null(town.BattleSettlement);

            GameApp.ReplaySystem.mCurrentReplay = new Replay { ReplayInfo = "broken" };
            Curtain(ECurtainType.Replay);
            Assert.False(GameApp.BattleSystem.Player.IsRunning);
            Assert.True(Shown(EUiPanel.WindowOneButton));
            Assert.Same(town, GameApp.GameWorld.CurrentTown);

            GameApp.BattleSystem.EnterBattle(town, null, new BattleSettlement(EBattleType.NpcDefense), null);
            GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
            Curtain(ECurtainType.CombatGoHome, 1);
            Assert.True(Shown(EUiPanel.MainMenu));
            Assert.Same(town, GameApp.GameWorld.CurrentTown);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void EndingAReplayDuringADomainBattleOpensTheMapCurtain()
        {
            Town town = mGame.StartToTown();
            // The server tells of the guilds' battle begun.
            mGame.Server.Push((int)EServerMsgId.GC_LORDWAR_NOTIFY, new SprotoType.LordWarNotify.request { state = 1, battle_id = 4,
                guilds = Enumerable.Range(0, 4).Select(i => new SprotoType.union.WarGuild { guild_id = 61 + i, name = "G" + i, orientation = i, banner = new List<long> { 1, 2, 3, 3 } }).ToList() });
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating));
            GameApp.ReplaySystem.mCurrentReplay = new Replay { ReplayInfo = ReplayText(town) };
            Curtain(ECurtainType.Replay);
            GameObject curtainMap = GameObject.Find("UI Root/UIPanel").transform.Find("CurtainMap").gameObject;

            Curtain(ECurtainType.ReplayEnd, 3);
            Assert.True(curtainMap.activeSelf);
            Assert.True(EngineHost.RunUntil(() => !curtainMap.activeSelf, 200, 0.1f), "map curtain stays closed");
            Assert.True(TestGame.Wait(() => mGame.Count((int)EServerMsgId.GC_LORDWAR_INFO) > 0));
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.UnionActivityControl.Map.activeSelf));
            Assert.False(Shown(EUiPanel.MainMenu));
            Assert.Empty(EngineHost.Exceptions);
            WarEnds(mGame);
        }

        // The server tells of the guilds' battle ended (the war's state outlives the game).
        public static void WarEnds(TestGame game)
        {
            game.Server.Push((int)EServerMsgId.GC_LORDWAR_NOTIFY, new SprotoType.LordWarNotify.request { state = 2, battle_id = 4 });
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.End));
        }
    }
}
