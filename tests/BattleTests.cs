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

        private static bool Shown(EUiPanel panel)
        {
            return GameObject.Find("UI Root/UIPanel").transform.Find(panel.ToString()).gameObject.activeSelf;
        }

        // No button of the game ends a replay back to the guild war's map (BackType 3): the war map
        // starts a fight with one of its towns, so this curtain is opened by hand.
        [Fact]
        public void EndingAReplayDuringADomainBattleOpensTheMapCurtain()
        {
            // The server's guild war is on and tells of it; a battle from the menu's search is left
            // by its home button and its recording played from the mail box.
            mGame.WarOn();
            mGame.StartToTown();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating));
            // The day's event panel and the war's begin window closed by the back key.
            Assert.True(TestGame.Wait(() => Shown(EUiPanel.GuildBattleBegin)));
            for (int i = 0; i < 2; i++)
            {
                Input.SetKeyDown(KeyCode.Escape);
                EngineHost.Frames(2);
            }
            Assert.False(Shown(EUiPanel.Event) || Shown(EUiPanel.GuildBattleBegin));
            GameObject curtain = GameObject.Find("UI Root/UIPanel").transform.Find("Curtain").gameObject;
            MainMenuController menu = TestGame.Panel<MainMenuController>(EUiPanel.MainMenu);
            // The menu's war button still leads to the war.
            Assert.True(menu.ButtonGuildisDoing.gameObject.activeSelf);
            menu.InputSearchTarget.value = "20003";
            Assert.True(menu.ButtonSearchTarget.Click());
            Assert.True(curtain.activeSelf);
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 400, 0.05f));
            Assert.True(TestGame.Panel<CombatController>(EUiPanel.Combat).ButtonGoHome.Click());
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 400, 0.05f));
            Assert.True(TestGame.Wait(() => mGame.Server.Results.Count == 1));
            EngineHost.Frame();
            Assert.True(menu.ButtonMail.Click());
            FriendWarLog row = (FriendWarLog)TestGame.Panel<MailController>(EUiPanel.Mail).Rows[0];
            UIEventListener.Get(row.ButtonReplay.gameObject).onClick(row.ButtonReplay.gameObject);
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 400, 0.05f));
            Assert.True(TestGame.Panel<ReplayController>(EUiPanel.Replay).IsOpen);
            GameObject curtainMap = GameObject.Find("UI Root/UIPanel").transform.Find("CurtainMap").gameObject;

            Curtain(ECurtainType.ReplayEnd, 3);
            Assert.True(curtainMap.activeSelf);
            Assert.True(EngineHost.RunUntil(() => !curtainMap.activeSelf, 200, 0.1f), "map curtain stays closed");
            Assert.True(TestGame.Wait(() => mGame.Count((int)EServerMsgId.GC_LORDWAR_INFO) > 0));
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.UnionActivityControl.Map.activeSelf));
            Assert.False(Shown(EUiPanel.MainMenu));
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
