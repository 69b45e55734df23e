using System;
using System.Collections.Generic;
using System.IO;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ActivitiesTests : IDisposable
    {
        private readonly GameServer mServer;

        public ActivitiesTests()
        {
            EngineHost.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
            mServer = new GameServer(0);
            mServer.Start();
            CommonSettings.IP = "127.0.0.1";
            CommonSettings.Port = mServer.Port;
        }

        public void Dispose()
        {
            mServer.Dispose();
        }

        // Starts the game and connects its own client to the server stand-in.
        private void StartGame()
        {
            GameScene.Load();
            EngineHost.Frames(2);
            GameApp.Client.Connect("127.0.0.1", mServer.Port);
            Assert.True(EngineHost.RunUntil(() => GameApp.Client.IsConnected() && mServer.ClientCount > 0, 20000));
        }

        private bool Arrived(int id)
        {
            return EngineHost.RunUntil(() => mServer.Requests.Contains(id), 20000);
        }

        [Fact]
        public void WorldBossNoticeDeclareHpQueryAndScoreThroughTheDispatcher()
        {
            StartGame();
            GameApp.GameSystemTime = 200000;
            ChallengeWorldBoss boss = GameApp.ActivitiesSystem.ChallengeWorldBoss;

            BossNotify.request notice = new BossNotify.request();
            notice.boss = new BossNotify.Boss { boss_end_ts = 120000, declare_end_ts = 1050000, declare_limit_num = 3, declare_cd_time = 600, fight_cd_time = 300 };
            notice.user = new BossNotify.BossUser { score = 100, declare_num = 1, status = 0, fight_last_end_ts = 999900 };
            mServer.Push((int)EServerMsgId.SC_BOSS_NOTIFY, notice);
            Assert.True(EngineHost.RunUntil(() => boss.Score == 100, 20000));
            GameApp.GameSystemTime = 1000000;
            // Last fight ended 100 s ago with a 600 s cooldown.
            Assert.Equal(50000, boss.DeclareEndTimeLeft);
            Assert.Equal(500, boss.DeclareCoolEndTimeLeft);
            Assert.Equal(1, boss.DeclareCount);

            boss.SendDeclareBoss();
            Assert.True(Arrived((int)EServerMsgId.LC_BOSS_DECLARE));
            GameApp.GameSystemTime = 1000000;
            Assert.Equal(300, boss.WarEndTimeLeft);
            Assert.Equal(2, boss.DeclareCount);

            mServer.SetHandler((int)EServerMsgId.LC_BOSS_HP_QUERY, (b, o) => new QueryBossHp.response { boss_hp = 5000, scores = new List<long> { 10, 20, 30, 40, 50 } });
            boss.SendQueryBossHp();
            Assert.True(EngineHost.RunUntil(() => boss.BossHp == 5000, 20000));
            Assert.Equal(150, boss.TotalScore);

            // A full list: a better score replaces the lowest, a worse one changes nothing.
            boss.AddBossScore(35);
            Assert.Equal(175, boss.TotalScore);
            Assert.Equal(125, boss.Score);
            Assert.DoesNotContain(10L, boss.BossScoreList);
            boss.AddBossScore(5);
            Assert.Equal(175, boss.TotalScore);
            Assert.Equal(125, boss.Score);

            // An incomplete notice keeps the earlier state.
            mServer.Push((int)EServerMsgId.SC_BOSS_NOTIFY, new BossNotify.request { boss = notice.boss });
            EngineHost.Frames(20);
            Assert.Equal(125, boss.Score);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void HeroTreasureSelectionSetBeforeAnyReadIsKeptAndSaved()
        {
            LocalSaved.Instance.SamHeroMonsters = "101,102,";
            SamHeroTreasure treasure = new SamHeroTreasure();

            treasure.HeroList = new List<int> { 107 };

            Assert.Equal(new[] { 107 }, treasure.HeroList);
            Assert.Equal("107,", LocalSaved.Instance.SamHeroMonsters);
        }
    }
}
