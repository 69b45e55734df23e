/*
 * Drives the live battle end to end through the UI. Each test clicks panels and taps screen points
 * projected from world positions, then advances the engine with EngineHost frame loops. It asserts
 * on shared static game state such as GameApp.BattleSystem, Monster.Instances and the current
 * town. TestBattle must run first in each test, because it brings the game to the player's town
 * and presses the main menu's test button to open a live battle. Send and TapField then deploy
 * units, and CurtainPasses waits out the loading curtain between scenes. Each test owns its
 * TestGame through a using declaration, so the game is disposed when the test ends.
 */
using System.Collections.Generic;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LiveBattleTests
    {
        /// <summary>
        /// Scene path prefix of the army icon table; icon names such as 1ButtonIcon(Clone) are
        /// appended to it, so it must keep its trailing slash.
        /// </summary>
        private const string Table = "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/";

        private static GameObject Panel(string name)
        {
            // Uses transform.Find under the root rather than GameObject.Find, because
            // GameObject.Find only returns active objects and panels such as Curtain or CombatEnd
            // may be inactive when looked up.
            return GameObject.Find("UI Root/UIPanel").transform.Find(name).gameObject;
        }

        // Runs frames until the curtain that is up has closed again.
        private static void CurtainPasses()
        {
            GameObject curtain = Panel("Curtain");
            // The curtain must already be up when this is called, so a curtain that closed too
            // early fails the test instead of passing silently.
            Assert.True(curtain.activeSelf);
            // Allows up to 300 frames of 0.1 seconds; on timeout the message shows the first
            // engine exception, if any, to explain the stall.
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 300, 0.1f), string.Join("\n", EngineHost.Exceptions.Take(1)));
        }

        // A player's tap on the battle field at a world position.
        private static void TapField(Vector3 world)
        {
            // The world point is projected through the main camera, so the camera must already
            // frame the battle field; a drag that starts and ends at the same point acts as a tap.
            Vector3 at = Camera.main.WorldToScreenPoint(world);
            TestGame.Drag(at, at);
        }

        // Building unit ids of the town on the field, with whether each stands.
        private static Dictionary<int, bool> Standing()
        {
            // Keyed by BattleUnit.InstanceId, so ToDictionary throws if two facilities share an
            // id; a building counts as standing while its AttackTarget health is above zero.
            return GameApp.GameWorld.CurrentTown.Facilities.Values.ToDictionary(
                f => f.GameObject.GetComponent<BattleUnit>().InstanceId, f => f.GameObject.GetComponent<AttackTarget>().Health > 0f);
        }

        private static bool Razed()
        {
            // RunUntil polls this as its stop condition; the battle counts as over once the battle
            // system leaves live mode.
            return !GameApp.BattleSystem.IsLiveBattle;
        }

        [Fact]
        public void TestBattleDeploysByTapsRazesTheCopySettlesAndItsReplayPlaysTheSameAndGoesHomeLeavingNothing()
        {
            using var game = new TestGame();
            // The test battle's curtain loads at once and opens on the battle.
            Town town = TestBattle(game);
            Assert.Equal(8, town.Monsters[EMonsterType.Goblin]);
            GameObject home = town.mTownObject;
            Town enemy = GameApp.GameWorld.CurrentTown;
            // The battle makes an enemy copy the current town and hides the player's town object,
            // which must come back untouched at the end.
            Assert.NotSame(town, enemy);
            Assert.False(home.activeInHierarchy);
            Assert.True(Panel("Combat").activeSelf);
            // The enemy town weighs 11 buildings, and their unit ids run 1 to 11 with none missing
            // or repeated.
            Assert.Equal(11, GameApp.BattleSystem.Context.AllWightNum);
            Assert.Equal(Enumerable.Range(1, 11), Standing().Keys.OrderBy(i => i));

            GameObject goblins = GameObject.Find(Table + "1ButtonIcon(Clone)");
            Assert.Equal("8", goblins.transform.Find("Value").GetComponent<UILabel>().text);
            Assert.NotNull(GameObject.Find(Table + "2ButtonIcon(Clone)"));
            // Selecting the goblin icon and tapping four points 10 units apart places one goblin
            // per tap, so the icon's count drops from 8 to 4.
            goblins.GetComponent<UIButton>().Click();
            for (int i = 0; i < 4; i++)
            {
                TapField(new Vector3(150f + i * 10f, 150f, 0f));
            }
            Assert.Equal(4, Monster.Instances.Count);
            Assert.Equal("4", goblins.transform.Find("Value").GetComponent<UILabel>().text);
            Assert.True(NGController.mIsChangeBornPosition);
            Vector3 born = Monster.Instances[0].transform.position;

            // Waits up to 50 frames for the first goblin to leave its spawn point, showing the AI
            // moves it, before the long wait for the battle's end.
            Assert.True(EngineHost.RunUntil(() => Monster.Instances[0].transform.position != born, 50, 0.1f));
            // Allows up to 2000 frames of 0.1 seconds for four goblins to destroy all 11
            // buildings.
            Assert.True(EngineHost.RunUntil(Razed, 2000, 0.1f), string.Join("\n", EngineHost.Exceptions.Take(1)));
            BattleSettlement settlement = GameApp.BattleSystem.Context.Settlement;
            // With every building down, the settlement gives three stars and a completeness of 1.
            Assert.Equal(3, settlement.StarGrade);
            Assert.Equal(1f, settlement.BattleCompleteness);
            Assert.All(Standing().Values, Assert.False);
            // Damage landed only on the copy: every target in the hidden home town, inactive ones
            // included through the true argument, is still at full health.
            Assert.All(home.GetComponentsInChildren<AttackTarget>(true), t => Assert.Equal(t.HealthMax, t.Health));

            // The results' replay plays the same battle to its end, and the end panel's button goes home.
            Panel("CombatEnd").GetComponent<CombatEndController>().ButtonReplay.Click();
            CurtainPasses();
            // The replay runs from the recording, so it ends when the player stops rather than
            // when live mode ends; the same four monsters and every building down show that the
            // replay reproduces the battle.
            Assert.True(EngineHost.RunUntil(() => !GameApp.BattleSystem.Player.IsRunning, 3000, 0.1f), string.Join("\n", EngineHost.Exceptions.Take(1)));
            Assert.Equal(4, Monster.Instances.Count);
            Assert.All(Standing().Values, Assert.False);
            Assert.Equal(3, GameApp.BattleSystem.StarGrade);
            // One more frame lets the replay end panel appear before its button is clicked.
            EngineHost.Frame(0.1f);
            Panel("ReplayEnd").GetComponent<ReplayEndController>().ButtonGoHome.Click();
            CurtainPasses();
            EngineHost.Frame(0.1f);
            Assert.Same(town, GameApp.GameWorld.CurrentTown);
            Assert.Null(town.BattleSettlement);
            Assert.True(home.activeInHierarchy);
            // Uses == null because a destroyed Unity object compares equal to null, which shows
            // the enemy copy's object was destroyed.
            Assert.True(enemy.mTownObject == null);
            Assert.Empty(Monster.Instances);
            // Every remaining battle unit sits under the home town, so nothing from the battle is
            // left in the scene.
            Assert.All(BattleUnit.Instances, u => Assert.True(u.transform.IsChildOf(home.transform)));
            Assert.Empty(EngineHost.Exceptions);
        }

        // Chooses an army icon and taps the field n times, a step apart from a point.
        private static void Send(string icon, int n, Vector3 at)
        {
            GameObject.Find(Table + icon).GetComponent<UIButton>().Click();
            for (int i = 0; i < n; i++)
            {
                // Each tap lands 5 units to the right of the previous one, starting at the given
                // point.
                TapField(at + new Vector3(i * 5f, 0f, 0f));
            }
        }

        // The game at the main menu's test battle, its curtain passed.
        private static Town TestBattle(TestGame game)
        {
            Town town = game.StartToTown();
            // Two frames let the main menu build before its test button is pressed; one more frame
            // must leave the battle system in live mode.
            EngineHost.Frames(2);
            Panel("MainMenu").GetComponent<MainMenuController>().ButtonTest.Click();
            EngineHost.Frame(0.1f);
            Assert.True(GameApp.BattleSystem.IsLiveBattle);
            return town;
        }

        [Fact]
        public void UnitsGoForTheirFavouredBuildingThenTheNearestAndEveryBattleWeighsOnlyTheDefendersLivingBuildings()
        {
            using var game = new TestGame();
            Town town = TestBattle(game);
            // The ghost is dropped on the palace, so the gold storage is not the nearest building;
            // targeting the storage first shows preference winning over distance.
            Facility storage = GameApp.GameWorld.CurrentTown.Facilities.Values.First(f => f.FacilityTemplate.BuildType == EBuildingType.GoldStorage);
            Send("2ButtonIcon(Clone)", 1, GameApp.GameWorld.CurrentTown.Palace.GameObject.transform.position);
            Monster ghost = Monster.Instances[0];
            EngineHost.Frame(0.1f);
            Assert.Same(storage.GameObject, ghost.GetComponent<AIAgent>().CurrentTarget.gameObject);
            Assert.True(ghost.MovementAgentComp.IsMoving);
            // Once the storage dies, the next frame must give the ghost a different target, and
            // the alive count drops from 11 to 10.
            Assert.True(EngineHost.RunUntil(() => storage.GameObject.GetComponent<AttackTarget>().IsDead, 1000, 0.1f));
            EngineHost.Frame(0.1f);
            AttackTarget next = ghost.GetComponent<AIAgent>().CurrentTarget;
            Assert.NotNull(next);
            Assert.NotSame(storage.GameObject, next.gameObject);
            Assert.Equal(10, GameApp.BattleSystem.Context.AliveWightNum);

            // Leaves mid-battle through the combat panel's Go Home button, then waits until the
            // curtain closes and the player's town is current again.
            Panel("Combat").GetComponent<CombatController>().ButtonGoHome.Click();
            Assert.True(TestGame.Wait(() => !Panel("Curtain").activeSelf && GameApp.GameWorld.CurrentTown == town));
            Panel("MainMenu").GetComponent<MainMenuController>().ButtonTest.Click();
            EngineHost.Frame(0.1f);
            // A fresh test battle counts all 11 buildings alive again with zero stars, so the
            // earlier battle's losses do not carry over; icon 2's count reads 4 after the one sent
            // earlier.
            Assert.Equal(11, GameApp.BattleSystem.Context.AllWightNum);
            Assert.Equal(11, GameApp.BattleSystem.Context.AliveWightNum);
            Assert.Equal(0, GameApp.BattleSystem.StarGrade);
            Assert.Equal("4", GameObject.Find(Table + "2ButtonIcon(Clone)").transform.Find("Value").GetComponent<UILabel>().text);
        }

        [Fact]
        public void AHeroIsSentByATapAndCastsOnlyWhenCharged()
        {
            // The server holds the player's Lava hero beside the first one.
            using var game = new TestGame();
            game.StartToTown();
            // Changes the heroes state on the server, then restarts so the town loads holding
            // heroes 101 and 108.
            game.Server.SetState("heroes", "[101,108]");
            game.Restart();
            EngineHost.Frames(2);
            Panel("MainMenu").GetComponent<MainMenuController>().ButtonTest.Click();
            EngineHost.Frame(0.1f);
            GameObject icon = GameObject.Find(Table + "108ButtonHeroIcon(Clone)");

            // Sending the hero uses up its single charge: the label drops to 0, the hero-sent flag
            // is set, and the hero arrives with a ShieldBuff.
            Send("108ButtonHeroIcon(Clone)", 1, new Vector3(150f, 150f, 0f));
            Monster lava = Monster.Instances.Single();
            Assert.True(lava.Template.IsItHero);
            Assert.True(NGController.mIsSendHero);
            Assert.Equal("0", icon.transform.Find("Value").GetComponent<UILabel>().text);
            Assert.NotNull(lava.GetComponent<ShieldBuff>());

            // The first click on the sent hero's icon casts, adding HeroAttackLava and leaving
            // energy at 0; the second click, with no energy, must not cast, so the recorder holds
            // exactly one frame starting with 'c'.
            icon.GetComponent<UIButton>().Click();
            Assert.NotNull(lava.GetComponent<HeroAttackLava>());
            Assert.Equal(0f, lava.GetComponent<AttackTarget>().Energy);
            icon.GetComponent<UIButton>().Click();
            Assert.Single(GameApp.BattleSystem.Recorder.GetFrames(), f => f[0] == 'c');
        }
    }
}
