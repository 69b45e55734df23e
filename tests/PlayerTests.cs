/*
 * Checks the player's town against the values GameServer hands out and follows requests from the
 * UI to the server and back across restarts. Search fills the main menu's search box, clicks
 * search, and waits for the curtain to close or an error window to appear; CurtainCloses waits the
 * same way after leaving a battle. Each test makes its own TestGame and disposes it at the end.
 * Restart reloads the game, so the tests can check what was kept.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The player's own state from the server stand-in, and the requests that carry it: searches,
    /// visits, battle results and recordings, and campaign rewards.
    /// </summary>
    public class PlayerTests
    {
        private static bool Shown(EUiPanel panel)
        {
            GuiController ui = GameApp.GameGui.GetUI(panel);
            // GetUI may return null for a panel that was never opened, which counts as not shown.
            return ui != null && ui.gameObject.activeSelf;
        }

        // Searches from the main menu's search box and waits for the curtain to close again.
        private static void Search(string playerId)
        {
            EngineHost.Frames(2);
            MainMenuController menu = TestGame.Panel<MainMenuController>(EUiPanel.MainMenu);
            GameObject curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject;
            menu.InputSearchTarget.value = playerId;
            menu.ButtonSearchTarget.Click();
            Assert.True(curtain.activeSelf);
            // Allows up to 400 frames of 0.05 seconds and stops early if a one-button window
            // appears, so a failed search returns and the caller's asserts report it.
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf || Shown(EUiPanel.WindowOneButton), 400, 0.05f));
        }

        private static void CurtainCloses()
        {
            GameObject curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject;
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 400, 0.05f));
        }

        [Fact]
        public void TheTownShowsTheAccountAndTheServersCurrenciesAndASearchChargesOnceAndIsKeptOverARestart()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            Assert.Equal(game.Server.AccountId, town.PlayerId);
            Assert.Equal(3, town.PlayerLevel);
            Assert.Equal(120, town.ExpNumber);
            // Currencies in order: crystal, gold, meat, Blood1 and hearts.
            Assert.Equal(new[] { 500, 1500, 1200, 20, 5 }, new[] { town.CrystalNumber, town.GoldStockTotal, town.MeatStockTotal, town.Blood1, town.HeartNumber });
            // 40 frames of 0.1 seconds let the main menu's labels fill in.
            EngineHost.Frames(40, 0.1f);
            MainMenuController menu = TestGame.Panel<MainMenuController>(EUiPanel.MainMenu);
            Assert.Equal("500", menu.CrystalValue.text);
            Assert.Equal("1500", menu.GoldValue.text);
            Assert.Equal(town.MonsterPopula + "/20", menu.LabelTrainNumber.text);
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");
            SettingController setting = TestGame.Panel<SettingController>(EUiPanel.Setting);
            Assert.True(setting.IsOpen);
            Assert.Equal("10001", setting.LabelPlayerId.text);
            // Opens the country list, picks GB and confirms; exactly one country update must reach
            // the server.
            setting.CountryFlagButton.Click();
            EngineHost.Frame();
            setting.TableContryList.transform.Find("GB").GetComponent<UIToggle>().value = true;
            Assert.True(setting.ComfireButton.Click());
            Assert.True(TestGame.Wait(() => game.Count(GameServer.UPDATE_COUNTRY_ID) == 1));
            // Escape closes the settings panel after one frame.
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            Assert.False(setting.IsOpen);

            Search("0");
            Assert.True(GameApp.BattleSystem.Context.IsStarted);
            Assert.Equal("Raider20002", GameApp.GameWorld.mEnemyTown.NickName);
            Assert.Equal(20002, GameApp.GameWorld.mEnemyTown.PlayerId);
            // The search charged gold once: 1500 drops to 1400 in both the town and the server,
            // while the enemy found holds 900.
            Assert.Equal(900, GameApp.GameWorld.mEnemyTown.GoldStockTotal);
            Assert.Equal(1400, town.GoldStockTotal);
            Assert.Equal(1400, game.Server.Currency("gold"));

            game.Restart();
            town = GameApp.GameWorld.PlayerTown;
            Assert.Equal(1400, town.GoldStockTotal);
            Assert.Equal(500, town.CrystalNumber);
            // A nonzero flag change time after the restart shows that the country change was kept.
            Assert.NotEqual(0, town.FlagChangeTime);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ABattlesResultAndRecordingReachTheServerAndTheReplayIsFetchedAfterARestart()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            Search("20003");
            Assert.Equal(20003, GameApp.GameWorld.mEnemyTown.PlayerId);
            // Ten frames into the battle the player leaves through Go Home, which ends the battle
            // and sends its result.
            EngineHost.Frames(10, 0.1f);
            TestGame.Panel<CombatController>(EUiPanel.Combat).ButtonGoHome.Click();
            CurtainCloses();
            Replay replay = GameApp.ReplaySystem.mCurrentReplay;
            // The result sent to the server names defender 20003 and the replay id the recording
            // was given.
            Assert.True(TestGame.Wait(() => game.Server.Results.Count == 1 && replay.ReplayId == "10001-1"));
            Assert.Contains("\"uid\":20003", game.Server.Results[0]);
            Assert.Contains("\"replay_id\":\"10001-1\"", game.Server.Results[0]);
            // Both the end-of-war message and at least one recorded action must be sent.
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_TOWN_END_WAR) == 1 && game.Count((int)EServerMsgId.LC_RECORD_ACTION) > 0));
            Assert.False(town.IsExpeditions);

            game.Restart();
            // The restart clears the local replay, so playing it must fetch it from the server.
            Assert.Null(GameApp.ReplaySystem.GetReplay("10001-1"));
            // The settings' hidden replay view plays a recording by its id.
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");
            SettingController setting = TestGame.Panel<SettingController>(EUiPanel.Setting);
            // Ten clicks open the hidden replay view.
            for (int i = 0; i < 10; i++)
            {
                setting.EnterReplayView.Click();
            }
            EngineHost.Frames(2);
            Assert.True(setting.ReplayView.activeSelf);
            // A recording the server does not hold plays nothing.
            setting.ReplayId.text = "10001-9";
            setting.ClickPlay.Click();
            // A query goes out for the unknown id, and nothing is played.
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_QUERY_REPLAY) == 1));
            EngineHost.Frames(5);
            Assert.Null(GameApp.ReplaySystem.mPlayReplay);
            setting.ReplayId.text = "10001-1";
            setting.ClickPlay.Click();
            Assert.True(TestGame.Wait(() => GameApp.ReplaySystem.mPlayReplay != null));
            // The fetched replay matches the recorded info, plays as an online battle, and sets
            // the curtain to the replay type.
            Assert.Equal(replay.ReplayInfo, GameApp.ReplaySystem.mPlayReplay.ReplayInfo);
            Assert.Equal(EBattleType.Online, GameApp.ReplaySystem.mPlayReplay.mBattleType);
            Assert.Equal((int)ECurtainType.Replay, GameApp.GameGui.GetUI(EUiPanel.Curtain).Attribute.Int("BattleType"));
        }
    }
}
