using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DungeonTests
    {
        private static T Panel<T>(EUiPanel panel) where T : GuiController
        {
            return (T)GameApp.GameGui.GetUI(panel);
        }

        private static UIButton Level(int n)
        {
            return GameObject.Find(PveLevelManager.RootName).transform.Find("PveLevelInfo/PveMap/Level/S" + n).GetComponent<UIButton>();
        }

        // The menu's battle button opens the dungeon's menu over its map.
        private static void OpenDungeon()
        {
            EngineHost.Frames(2);
            Panel<MainMenuController>(EUiPanel.MainMenu).ButtonBattle.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.CurtainMap), 200, 0.1f));
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu));
            Assert.True(GameApp.GuildSystem.PveLevelManager.Map.activeInHierarchy);
        }

        // Get on a level's window starts it through the curtain.
        private static void Start(PveBattleController window)
        {
            window.ButtonGet.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.Curtain), 200, 0.1f));
            Assert.True(GameApp.BattleSystem.IsLiveBattle);
        }

        [Fact]
        public void DungeonLevelsFromTheMenuAreFoughtForAHeartAndSettledWithTheServer()
        {
            using var game = new TestGame();
            Town town = game.StartToTownAtPalace(3);
            OpenDungeon();
            PveBattleController window = Panel<PveBattleController>(EUiPanel.PveBattle);

            // An attack level is fought on its town from the server.
            Level(2).Click();
            Assert.True(window.IsOpen);
            Assert.Equal("5", window.LabelHeart.text);
            Assert.True(TestGame.Wait(() => GameApp.GameWorld.mEnemyTown != null));
            Start(window);
            Assert.Equal("Goblin Camp", GameApp.BattleSystem.Context.EnemyTown.NickName);
            Assert.Equal(EBattleType.NpcAttack, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.Equal(4, town.HeartNumber);
            Assert.True(TestGame.Wait(() => game.Server.Currency("heart") == 4));
            Assert.True(EngineHost.RunUntil(() => !GameApp.BattleSystem.IsLiveBattle, 100, 5f));
            Panel<CombatController>(EUiPanel.Combat).ButtonGoHome.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.Curtain), 200, 0.1f));
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu));
            Assert.True(TestGame.Wait(() => game.Server.PveStar(2) == 0));

            // A defence level is fought on the player's own town.
            Level(1).Click();
            Start(window);
            Assert.Same(town, GameApp.BattleSystem.Context.EnemyTown);
            Assert.Equal(EBattleType.NpcDefense, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.Equal(3, town.HeartNumber);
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
            Town town = game.StartToTownAtPalace(3);
            OpenDungeon();
            town.HeartNumber = 0;
            Level(4).Click();
            PveBattleController window = Panel<PveBattleController>(EUiPanel.PveBattle);
            window.ButtonGet.Click();
            EngineHost.Frames(5);
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.Curtain));
            Assert.False(GameApp.BattleSystem.IsLiveBattle);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.Shop));
            Assert.Equal((int)EShopType.Heart, GameApp.GameGui.GetUI(EUiPanel.Shop).Attribute.Int("ShopType"));
            Assert.Equal(0, game.Count((int)EServerMsgId.LC_START_PVE));
            window.Black.Click();
            Assert.False(window.IsOpen);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
