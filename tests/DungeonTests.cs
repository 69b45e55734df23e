/*
 * Drives the dungeon screens through real UI clicks on a TestGame. The main menu's battle button
 * opens the dungeon menu, a level button opens the shared PveBattle window, and that window's Get
 * button starts the battle behind a curtain. Panels, server replies and curtains all finish over
 * several frames, so the tests wait with EngineHost.RunUntil or TestGame.Wait instead of counting
 * frames. The helpers must be called in order: OpenDungeon first, then Level, then Start. Each
 * test ends by checking that the engine logged no exception.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class DungeonTests
    {
        /// <summary>
        /// Finds the level's button by its path under the level manager's root object, where level
        /// n is the child named S followed by n. If that child is missing, Find returns null and
        /// the GetComponent call throws.
        /// </summary>
        private static UIButton Level(int n)
        {
            return GameObject.Find(PveLevelManager.RootName).transform.Find("PveLevelInfo/PveMap/Level/S" + n).GetComponent<UIButton>();
        }

        // The menu's battle button opens the dungeon's menu over its map.
        private static void OpenDungeon()
        {
            // Two frames let the newly loaded town's main menu finish opening before its button is
            // clicked.
            EngineHost.Frames(2);
            Panel<MainMenuController>(EUiPanel.MainMenu).ButtonBattle.Click();
            // The wait allows 200 steps of 0.1 seconds. The map curtain closing ends the
            // transition, and only after that are the menu and the map checked.
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.CurtainMap), 200, 0.1f));
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu));
            Assert.True(GameApp.GuildSystem.PveLevelManager.Map.activeInHierarchy);
        }

        // Get on a level's window starts it through the curtain.
        private static void Start(PveBattleController window)
        {
            window.ButtonGet.Click();
            // The battle becomes live only once the curtain is gone, so the next assertion depends
            // on this wait.
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.Curtain), 200, 0.1f));
            Assert.True(GameApp.BattleSystem.IsLiveBattle);
        }

        [Fact]
        public void DungeonLevelsFromTheMenuAreFoughtForAHeartAndSettledWithTheServer()
        {
            using var game = new TestGame();
            // The heart counts below follow from the data of the palace-3 town, which shows 5
            // hearts on the window.
            Town town = game.StartToTownAtPalace(3);
            OpenDungeon();
            PveBattleController window = Panel<PveBattleController>(EUiPanel.PveBattle);

            // An attack level is fought on its town from the server.
            Level(2).Click();
            Assert.True(window.IsOpen);
            Assert.Equal("5", window.LabelHeart.text);
            // The enemy town comes from the server after the level is chosen. Starting before it
            // exists would leave no town to fight.
            Assert.True(TestGame.Wait(() => GameApp.GameWorld.mEnemyTown != null));
            Start(window);
            Assert.Equal("Goblin Camp", GameApp.BattleSystem.Context.EnemyTown.NickName);
            Assert.Equal(EBattleType.NpcAttack, GameApp.BattleSystem.Context.Settlement.BattleType);
            // Starting costs one heart, from 5 down to 4. The client's count changes first, and
            // the wait below checks that the server's count follows.
            Assert.Equal(4, town.HeartNumber);
            Assert.True(TestGame.Wait(() => game.Server.Currency("heart") == 4));
            // Three goblins and the hero are sent; played out, the results show what the battle won and cost.
            CombatEndController results = TestGame.PlayOut(3);
            BattleSettlement settlement = GameApp.BattleSystem.Context.Settlement;
            // The level's reward from the server, not the camp's stores.
            Assert.Equal("Stars 3/3  Destroyed 100%\nGold +250  Meat +100  Crystal +0  Medals +0", results.TextGet.text);
            // The lost count is 8 minus the goblins left in the town. For example, if 3 are sent
            // and all are killed, 5 remain and the label reads lost 3.
            Assert.Equal("Goblin  sent 3  lost " + (8 - town.Monsters.GetValueOrDefault(EMonsterType.Goblin)), results.TextTroops.text);
            Assert.StartsWith("Duke  ", results.TextMyhero.text);
            // Its replay plays the battle and goes back to the dungeon's menu.
            results.ButtonReplay.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.Curtain), 200, 0.1f));
            Assert.False(results.IsOpen);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.Replay));
            Assert.True(GameApp.BattleSystem.Player.IsRunning);
            Panel<ReplayController>(EUiPanel.Replay).ButtonGoHome.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.Curtain), 200, 0.1f));
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu));
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.Combat));
            // Going home from the replay returns to the same player town object that the test
            // started with.
            Assert.Same(town, GameApp.GameWorld.CurrentTown);
            // The server's stored stars for level 2 must equal the grade that this battle settled
            // with.
            Assert.True(TestGame.Wait(() => game.Server.PveStar(2) == settlement.StarGrade));

            // A defence level is fought on the player's own town.
            Level(1).Click();
            Start(window);
            Assert.Same(town, GameApp.BattleSystem.Context.EnemyTown);
            Assert.Equal(EBattleType.NpcDefense, GameApp.BattleSystem.Context.Settlement.BattleType);
            // The defence level takes another heart, from 4 down to 3.
            Assert.Equal(3, town.HeartNumber);
            // Going home from the live combat ends the defence without playing it out. The server
            // then records 0 stars for level 1 and keeps the heart count at 3.
            Panel<CombatController>(EUiPanel.Combat).ButtonGoHome.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.Curtain), 200, 0.1f));
            Assert.True(TestGame.Wait(() => game.Server.PveStar(1) == 0 && game.Server.Currency("heart") == 3));

            // Home from the dungeon's menu.
            Panel<PveMenuController>(EUiPanel.PveMenu).ButtonBackHome.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.CurtainMap), 200, 0.1f));
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu));
            Assert.False(GameApp.GuildSystem.PveLevelManager.Map.activeInHierarchy);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void WithNoHeartALevelIsRefusedAndTheHeartsShopOpens()
        {
            using var game = new TestGame();
            // The delegate edits the server's starting data so that the player begins with no
            // hearts.
            game.StartToTownAtPalace(3, false, d => d["player"]["currencies"]["heart"] = 0);
            OpenDungeon();
            Level(4).Click();
            PveBattleController window = Panel<PveBattleController>(EUiPanel.PveBattle);
            window.ButtonGet.Click();
            // Five frames give any start a chance to happen, and the assertions that follow check
            // that none did.
            EngineHost.Frames(5);
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.Curtain));
            Assert.False(GameApp.BattleSystem.IsLiveBattle);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.Shop));
            Assert.Equal((int)EShopType.Heart, GameApp.GameGui.GetUI(EUiPanel.Shop).Attribute.Int("ShopType"));
            // The test game counts no LC_START_PVE message, so the refusal happens before any
            // start request.
            Assert.Equal(0, game.Count((int)EServerMsgId.LC_START_PVE));
            // Clicking the window's Black backdrop closes it.
            window.Black.Click();
            Assert.False(window.IsOpen);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
