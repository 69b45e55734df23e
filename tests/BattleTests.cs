using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests : IDisposable
    {
        private readonly GameServer mServer;

        public BattleTests()
        {
            EngineHost.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
            mServer = new GameServer(0);
            mServer.Start();
            string list = Path.Combine(dir, "ServerList.json");
            File.WriteAllText(list, "{\"servers\":[{\"serverId\":1,\"name\":\"Local\",\"serverIp\":\"127.0.0.1\",\"serverPort\":" + mServer.Port + ",\"status\":3}]}");
            CommonSettings.ServerListUrl = new Uri(list).AbsoluteUri;
            CommonSettings.IP = "127.0.0.1";
            CommonSettings.Port = mServer.Port;
        }

        public void Dispose()
        {
            mServer.Dispose();
        }

        private static bool TownLoaded()
        {
            return GameApp.GameWorld.PlayerTown != null && GameApp.GameWorld.PlayerTown.mIsInitOver;
        }

        // Starts the game and loads the player's town as the town-load reply does.
        private Town LogIn()
        {
            GameScene.Load();
            EngineHost.Frames(2);
            GameApp.ResLoader.LoadAsyc();
            Assert.True(EngineHost.RunUntil(() => GameApp.ResLoader.Progress == 1f, 300));
            GameApp.msInstance.InitTemplateConfig();
            Town town = GameApp.GameWorld.LoadPlayerTown(mServer.BuildTown());
            EngineHost.RunUntil(TownLoaded, 100);
            EngineHost.Frames(3);
            return town;
        }

        // A unit of the given id and side with a health bar, registered with the battle player.
        private static AttackTarget Unit(int id, BattleUnitSide side)
        {
            GameObject go = new GameObject("Unit" + id);
            BattleUnit unit = go.AddComponent<BattleUnit>();
            unit.InstanceId = id;
            unit.Side = side;
            AttackTarget target = go.AddComponent<AttackTarget>();
            target.HealthMax = target.Health = 100f;
            return target;
        }

        [Fact]
        public void BeginRefusesAMissingVersionTagOrABadLengthAndPlaysEachKeyframeWhenDue()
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
            AttackTarget hero = Unit(1, BattleUnitSide.SideA);
            ShieldBuff shield = hero.gameObject.AddComponent<ShieldBuff>();
            shield.EffectShield = new GameObject("Shield");
            shield.EffectShield.AddComponent<Animation>();
            shield.EffectShield.SetActive(false);
            shield.EffectShieldAppear = new GameObject("Appear");
            shield.EffectShieldDisAppear = new GameObject("Disappear");
            player.InsertActor(1, hero.GetComponent<BattleUnit>());
            Recorder recorder = new Recorder();
            recorder.Start();
            recorder.Record_EnterBattle(EBattleType.Replay, BattleSystem.TownTable(town));
            recorder.Update(0.5f);
            recorder.Record_ShowHideShield(hero, true);

            Assert.True(player.Begin(recorder.GetRecord()));
            player.InsertActor(1, hero.GetComponent<BattleUnit>());
            player.Update(1f);

            Assert.True(shield.EffectShield.activeSelf);
        }
    }
}
