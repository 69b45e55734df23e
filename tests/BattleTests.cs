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

        private static string ReplayText(Town town)
        {
            Recorder recorder = new Recorder();
            recorder.Start();
            recorder.Record_EnterBattle(EBattleType.Replay, BattleSystem.TownTable(town));
            recorder.Update(0.5f);
            recorder.Record_CreateMonster(0, false, 1, 100, 11, 40, BattleUnitSide.SideB, false, false, 0, 0);
            return recorder.GetRecord();
        }

        // No button of the game ends a replay back to the guild war's map (BackType 3): the war map
        // starts a fight with one of its towns, so this curtain is opened by hand.
        [Fact]
        public void EndingAReplayDuringADomainBattleOpensTheMapCurtain()
        {
            // The server's guild war is on and tells of it.
            mGame.WarOn();
            Town town = mGame.StartToTown();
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
        }
    }
}
