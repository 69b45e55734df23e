using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// The event battles, each opened from its control, started from its panel on the town the
    /// server stand-in sends, fought, settled and reported.
    /// </summary>
    public class EventBattleTests
    {
        // The dungeon menu's castle rush, reached by the main menu's battle button.
        private static ActivityPanelController FromDungeonMenu()
        {
            EngineHost.Frames(3);
            Assert.True(Panel<MainMenuController>(EUiPanel.MainMenu).ButtonBattle.Click());
            // The castle rush button is only looked up once PveMenu reports open and CurtainMap
            // has closed; a failed RunUntil fails the assert here rather than at the lookup.
            Assert.True(EngineHost.RunUntil(() => Panel<GuiController>(EUiPanel.PveMenu).IsOpen && !Panel<GuiController>(EUiPanel.CurtainMap).IsOpen, 300, 0.1f));
            Assert.True(Panel<GuiController>(EUiPanel.PveMenu).transform.Find("Multiplayer/CastleIntrude/CastleRush").GetComponent<UIButton>().Click());
            return Opened(EUiPanel.ActivityCastleIntrude);
        }

        // An entry of the event panel, which the day's bulletins open with the town.
        private static ActivityPanelController FromEventPanel(string entry, EUiPanel panel)
        {
            // The bulletins open the event panel with the town, so the test waits for it first; an
            // entry name missing under Activities makes Find return null and the GetComponent call
            // throw.
            Assert.True(TestGame.Wait(() => Panel<GuiController>(EUiPanel.Event).IsOpen));
            Assert.True(Panel<GuiController>(EUiPanel.Event).transform.Find("Activities/" + entry).GetComponent<UIButton>().Click());
            return Opened(panel);
        }

        private static ActivityPanelController Opened(EUiPanel panel)
        {
            // One frame runs before the check, so a panel that the click just opened reports
            // IsOpen; the same panel is then fetched again as an ActivityPanelController.
            EngineHost.Frame();
            Assert.True(Panel<GuiController>(panel).IsOpen);
            return Panel<ActivityPanelController>(panel);
        }

        // Starts the battle, razes the town the stand-in sent (its buildings counted) with the whole
        // army and goes home.
        private static void Fight(ActivityPanelController panel, int buildings)
        {
            Assert.True(panel.ButtonStart.Click());
            // After start the curtain must close before the enemy town is read; the enemy town
            // must then be the current town, its facility count must match the caller's count and
            // the event panel must be hidden.
            Assert.True(TestGame.Wait(() => !Panel<GuiController>(EUiPanel.Curtain).IsOpen));
            Town enemy = GameApp.GameWorld.mEnemyTown;
            Assert.Same(enemy, GameApp.GameWorld.CurrentTown);
            Assert.Equal(buildings, enemy.Facilities.Count);
            Assert.False(panel.gameObject.activeSelf);
            // Each troop icon is selected, then dropped at six points stepping 5 world units along
            // x from (100, 200): x = 100, 105, …, 125.
            foreach (string icon in new[] { "1ButtonIcon(Clone)", "2ButtonIcon(Clone)" })
            {
                GameObject.Find("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/" + icon).GetComponent<UIButton>().Click();
                for (int i = 0; i < 6; i++)
                {
                    Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(100f + i * 5f, 200f, 0f));
                    TestGame.Drag(at, at);
                }
            }
            // If the battle is still live when RunUntil gives up, the assert message carries the
            // first logged exception.
            Assert.True(EngineHost.RunUntil(() => !GameApp.BattleSystem.IsLiveBattle, 3000, 0.1f), string.Join("\n", EngineHost.Exceptions.Take(1)));
            // Every fight must end with three stars, so the rewards and stored stars the callers
            // check come from a full win.
            Assert.Equal(3, GameApp.BattleSystem.Context.Settlement.StarGrade);
            TestGame.HomeFromResults();
        }

        // The player's progress in the events as the stand-in keeps it.
        private static string Kept(TestGame game)
        {
            return File.ReadAllText(Path.Combine(game.Dir, "player.state.json"));
        }

        [Fact]
        public void CastleIntrudeFromTheDungeonMenuPaysItsStarsAndItsGiftsAndOpensTheNextLevel()
        {
            using var game = new TestGame();
            Town town = game.StartToTownAtPalace(3);
            ActivityPanelController panel = FromDungeonMenu();
            Assert.Equal("1/2", panel.LabelLevel.text);
            Assert.Equal("0", panel.LabelStar.text);
            int crystal = town.CrystalNumber;
            Fight(panel, 3);
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_CASTLE_CHALLENGERESULT) == 1));
            Assert.Equal(2, GameApp.ActivitiesSystem.CastleIntrude.mCurrentLevel);
            // The win adds 15 crystals in all, counted as 10 and 5 to match the stars and gifts
            // the test name speaks of.
            Assert.Equal(crystal + 10 + 5, town.CrystalNumber);
            // After level 1 the server keeps level 2 with no stars yet.
            Assert.True(TestGame.Wait(() => Kept(game).Contains("\"castle_intrude\":{\"level\":2,\"star\":0}")));

            // The last level's stars are kept too, and shown after a restart.
            Fight(FromDungeonMenu(), 5);
            // Level 2 has five buildings; as the last of two levels it stays the current level and
            // its three stars are kept.
            Assert.True(TestGame.Wait(() => Kept(game).Contains("\"castle_intrude\":{\"level\":2,\"star\":3}")));
            game.Restart();
            panel = FromDungeonMenu();
            // After the restart the panel is filled from the stored state, showing level 2 of 2
            // and three stars.
            Assert.Equal(new[] { "2/2", "3" }, new[] { panel.LabelLevel.text, panel.LabelStar.text });
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void JimFromTheEventPanelTakesItsGoldOnceStarted()
        {
            using var game = new TestGame();
            Town town = game.StartToTownAtPalace(3);
            ActivityPanelController panel = FromEventPanel("ChallengeJim", EUiPanel.ActivityCastleIntrude2);
            Assert.Equal("1/2", panel.LabelLevel.text);
            Assert.Equal("1,500", panel.LabelCost.text);
            int gold = town.GoldStockTotal;
            Fight(panel, 3);
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.JC_ENDJIMBATTLETABLE) == 1));
            // Starting takes 500 gold and the win pays 1000, so the total rises by 500.
            Assert.Equal(gold - 500 + 1000, town.GoldStockTotal);
            Assert.Equal(2, GameApp.ActivitiesSystem.ChallengeJim.mCurrentLevel);
            Assert.True(TestGame.Wait(() => Kept(game).Contains("\"jim\":{\"level\":2,\"star\":0}")));

            // A cost that also asks for more magic points than the town holds takes none of its gold.
            gold = town.GoldStockTotal;
            // The cost string asks for the gold and for one magic point more than the town holds;
            // it must fail as a whole, and the unchanged gold shows no part of it was taken.
            Assert.False(town.ReductResources(new NpcReward("1,500;11," + (town.PointNumber + 1))));
            Assert.Equal(gold, town.GoldStockTotal);
            Assert.Empty(EngineHost.Exceptions);
        }

        // Jim's 500 gold or the world boss's 10 crystals short: the start sends nothing and takes
        // nothing; short of crystals, their shop opens.
        [Theory]
        [InlineData("gold", 499, "ChallengeJim", EUiPanel.ActivityCastleIntrude2, (int)EServerMsgId.JC_STARTJIMBATTLETABLE)]
        [InlineData("crystal", 9, "WorldBoss", EUiPanel.ActivityWorldBoss, (int)EServerMsgId.LC_TOWN_STARTBOSS)]
        public void AnEventStartShortOfItsCostIsRefused(string currency, int held, string entry, EUiPanel shown, int start)
        {
            using var game = new TestGame();
            // The lambda edits the server's starting data so the town holds one less than the
            // cost: 499 against 500 gold, or 9 against 10 crystals.
            Town town = game.StartToTownAtPalace(3, false, d => d["player"]["currencies"][currency] = held);
            ActivityPanelController panel = FromEventPanel(entry, shown);
            Assert.True(panel.ButtonStart.Click());
            EngineHost.Frames(5);
            Assert.Equal(held, currency == "gold" ? town.GoldStockTotal : town.CrystalNumber);
            // Only the crystal case opens the crystal shop window.
            Assert.Equal(currency == "crystal", Panel<GuiController>(EUiPanel.WindowGetCrystal).IsOpen);
            Assert.False(Panel<GuiController>(EUiPanel.Curtain).IsOpen);
            Assert.Equal(0, game.Count(start));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Theory]
        [InlineData("castle_intrude", null, EUiPanel.ActivityCastleIntrude)]
        [InlineData("jim", "ChallengeJim", EUiPanel.ActivityCastleIntrude2)]
        [InlineData("hero_sam", "SamHero", EUiPanel.ActivityCastleIntrude3)]
        public void AStartTheServerRefusesTakesNothingAndLeavesThePlayerHome(string name, string entry, EUiPanel shown)
        {
            using var game = new TestGame();
            Town town = game.StartToTownAtPalace(3);
            ActivityPanelController panel = entry == null ? FromDungeonMenu() : FromEventPanel(entry, shown);
            int[] held = { town.GoldStockTotal, town.CrystalNumber, town.HeartNumber };
            // The event ends on the server as the player taps the start.
            game.Server.EndEvent(name);
            Assert.True(panel.ButtonStart.Click());
            Assert.True(TestGame.Wait(() => !Panel<GuiController>(EUiPanel.Curtain).IsOpen));
            // Gold, crystals and hearts are compared together as one array.
            Assert.Equal(held, new[] { town.GoldStockTotal, town.CrystalNumber, town.HeartNumber });
            Assert.Same(town, GameApp.GameWorld.CurrentTown);
            // A refused start leaves no enemy town behind.
            Assert.Null(GameApp.GameWorld.mEnemyTown);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void HeroSamFromTheEventPanelTakesItsCrystalsAndKeepsTheStars()
        {
            using var game = new TestGame();
            Town town = game.StartToTownAtPalace(3);
            ActivityPanelController panel = FromEventPanel("SamHero", EUiPanel.ActivityCastleIntrude3);
            Assert.Equal("1", panel.LabelLevel.text);
            int crystal = town.CrystalNumber;
            Fight(panel, 3);
            Assert.True(TestGame.Wait(() => game.Count((int)GameApp.EGAME_SC_REQ_WARTAG.REQ_END_HERO_SAM) == 1));
            // The start takes 10 crystals and the win pays 10 back, so the balance ends where it
            // began.
            Assert.Equal(crystal - 10 + 10, town.CrystalNumber);
            Assert.Equal(2, GameApp.ActivitiesSystem.SamHeroTreasure.CurrentLevel);
            Assert.True(TestGame.Wait(() => Kept(game).Contains("\"hero_sam\":{\"level\":2,\"star\":0}")));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void WorldBossShowsItsHpFightsItsTownAndKeepsTheScore()
        {
            using var game = new TestGame();
            Town town = game.StartToTownAtPalace(3);
            ActivityWorldBossController panel = (ActivityWorldBossController)FromEventPanel("WorldBoss", EUiPanel.ActivityWorldBoss);
            // The HP label is filled after the panel opens, so it is polled until it reads 80%.
            Assert.True(TestGame.Wait(() => panel.LabelHp.text == "80%"));
            Assert.Equal("0", panel.LabelScore.text);
            int crystal = town.CrystalNumber;
            Fight(panel, 3);
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_TOWN_ENDBOSS) == 1));
            Assert.Equal(crystal - 10, town.CrystalNumber);
            // The fight's score is 400 and the server stores it as the only entry of boss_scores.
            Assert.Equal(400, GameApp.ActivitiesSystem.ChallengeWorldBoss.Score);
            Assert.True(TestGame.Wait(() => Kept(game).Contains("\"boss_scores\":[400]")));

            // The server took the fight's crystals: they stay spent after a restart, and so do a
            // second fight's.
            GameServer again = game.Restart();
            // After the restart the town's crystals come from the server, so the first fight's 10
            // crystals stay spent.
            Assert.Equal(crystal - 10, GameApp.GameWorld.PlayerTown.CrystalNumber);
            panel = (ActivityWorldBossController)FromEventPanel("WorldBoss", EUiPanel.ActivityWorldBoss);
            Assert.True(TestGame.Wait(() => panel.ButtonStart.gameObject.activeSelf));
            Fight(panel, 3);
            // The second fight is checked on the new server's own crystal count, 20 below the
            // start.
            Assert.True(TestGame.Wait(() => again.Currency("crystal") == crystal - 20));
            Assert.Empty(EngineHost.Exceptions);
        }
        [Fact]
        public void LordWarSearchAnswersTheTownOfThePlayerInTheChosenPlace()
        {
            using var game = new TestGame();
            Town town = game.StartToTownAtPalace(3);
            // The curtain opens a domain battle search for player 7, then 20002; the search
            // message count must reach 1, then 2, with the curtain closed each time.
            foreach (int uid in new[] { 7, 20002 })
            {
                XTable table = new XTable();
                table["BattleType"] = (int)ECurtainType.DomainBattle;
                table["WarId"] = 1;
                table["PlayerId"] = uid;
                GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
                Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.GC_LORDWAR_SEARCH) == (uid == 7 ? 1 : 2) && !Panel<GuiController>(EUiPanel.Curtain).IsOpen));
            }
            // The last search leaves the town of player 20002 as the current town, fought as a
            // domain battle.
            Assert.Equal("Raider20002", GameApp.GameWorld.CurrentTown.NickName);
            Assert.Equal(EBattleType.DomainBattle, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
