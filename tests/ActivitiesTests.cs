using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        // The stand-in's day: shares, both sign-ins claimed today, a bulletin, the day's quests and
        // the promotional package, which the game reports as offered and finds again after a restart.
        [Fact]
        public void TownLoadQueriesActivitiesAndAppliesTheDailyState()
        {
            using var game = new TestGame();
            game.StartToTown();
            ActivitiesSystem activities = GameApp.ActivitiesSystem;
            Assert.True(TestGame.Wait(() => activities.ShareMaxCount == 3 && activities.ActivityInfo != null));
            Assert.Equal(1, activities.SharePVPBattle);
            Assert.Equal(2, GameApp.SignSystem.ProcessID);
            Assert.False(GameApp.SignSystem.CanSign);
            Assert.Equal(IconState.GetAble, GameApp.SignSystem.SignInfoDic[2].State);
            Assert.Equal("Harvest Week", Assert.Single(activities.ActivityInfo.Data).Title);
            Assert.Equal(new[] { 1, 2, 3, 4 }, GameApp.DailyQuestSystem.DailyQuestList.Keys);
            Assert.True(activities.mPayPackageActive);
            Assert.Equal("Pay_Package_Worker", activities.mPayPackageTemplate.Name);
            // The bulletins go before the activity progress query; welfare is asked once.
            Assert.True(game.Server.Requests.IndexOf((int)ProtoID.CS_QueryBulletin) < game.Server.Requests.IndexOf((int)ECaslteProtoID.PT_CS_TXPROGRESS));
            Assert.True(TestGame.Wait(() => game.Count((int)GameApp.EGAME_SC_REQ_WARTAG.REQ_GET_PAYMENT_WELFARE_STATE) >= 1 && game.Count((int)ECaslteProtoID.PT_CR_REFESH_VP) == 1));
            // The event panel that opened with the bulletins lists the welfare offers once they come.
            EventController events = (EventController)GameApp.GameGui.GetUI(EUiPanel.Event);
            Assert.True(TestGame.Wait(() => WelfareManager.Ins.load_over));
            EngineHost.Frame();
            Assert.True(events.IsOpen);
            string[] offers = WelfareManager.Ins.mWelfareEnableList.Select(t => Localization.Get(t.Name)).ToArray();
            Assert.NotEmpty(offers);
            Assert.Equal(new[] { "Harvest Week" }.Concat(offers), events.GetComponentsInChildren<EventIcon>().Select(i => i.LabelTitle.text));

            using GameServer again = game.Restart();
            Assert.True(TestGame.Wait(() => GameApp.ActivitiesSystem.mPayPackageActive));
            Assert.Equal(4, GameApp.ActivitiesSystem.mPayPackageTemplate.TemplateID);
            Assert.Equal(0, again.Requests.Count(r => r == (int)ECaslteProtoID.PT_CR_REFESH_VP));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void CityBuffChangeIsAppliedAndConfirmedWithItsSession()
        {
            using var game = new TestGame();
            game.StartToTown();
            game.Server.Push((int)EServerMsgId.SC_CITYFACTOR_CHANGE_NOTIFY, new CityFactorChangeNotify.request
            {
                factors = new town.Factors { session = 42, factor = new town.TownFactor { res_addition = 25, time_cost_discount = 3 } },
            });
            Assert.True(TestGame.Wait(() => game.Count((int)ECaslteProtoID.PT_SC_CITYFACTOR_CHANGE_CONFIRM) == 1));
            ActivityBuff buff = GameApp.ActivitiesSystem.ActivityBuff;
            Assert.Equal(42, buff.mSessionId);
            Assert.Equal(0.25f, buff.GetBuffValue(EPlayerBuffType.ResourceAddition) - MonthCardManager.Ins.BuildingProduceRateAddition, 3);
            Assert.Equal(3f, buff.GetBuffValue(EPlayerBuffType.TimeCistDiscount));
        }

        [Fact]
        public void ShareRewardsCrystalCountsDownAndIsRefusedWhenSpent()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            EChannelType channel = CommonSettings.ServerType;
            CommonSettings.ServerType = EChannelType.Android_Google_Kakao + 1000;
            try
            {
                GameApp.ActivitiesSystem.ShareMaxCount = 1;
                int crystal = town.CrystalNumber;
                int results = 0;
                GameApp.ActivitiesSystem.Share((EShareType)2, "", ok => results++);
                Assert.Equal(crystal + 10, town.CrystalNumber);
                Assert.Equal(0, GameApp.ActivitiesSystem.ShareMaxCount);
                Assert.True(TestGame.Wait(() => game.Count((int)ECaslteProtoID.PT_CS_REWARD_SHARE) == 1));
                // Spent: nothing is paid, sent or called back.
                GameApp.ActivitiesSystem.Share((EShareType)2, "", ok => results++);
                EngineHost.Frames(5);
                Assert.Equal(1, results);
                Assert.Equal(crystal + 10, town.CrystalNumber);
                Assert.Equal(1, game.Count((int)ECaslteProtoID.PT_CS_REWARD_SHARE));
            }
            finally
            {
                CommonSettings.ServerType = channel;
            }
        }

        [Fact]
        public void DailyQuestsRefreshProgressAndClaimTiers()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            town.Palace.FinishUpgrade();
            Assert.Equal(3, town.PalaceLevel);
            game.Server.NewDay();
            Assert.True(TestGame.Wait(() => game.Count(309) == 1));
            DailyQuestSystem quests = GameApp.DailyQuestSystem;
            Assert.Equal(4, quests.DailyQuestList.Count);
            Assert.Equal(3, GameApp.ActivitiesSystem.ShareMaxCount);
            Assert.Equal(EDailyQuestState.UnFinish, quests.Reward_1.State);

            // Progress: a wrong unit counts nothing, the target caps the value.
            quests.AddPoint(ETaskType.CollectResource, 2, 5000);
            Assert.Equal(0, quests.DailyQuestList[1].mValue);
            quests.AddPoint(ETaskType.CollectResource, 1, 5000);
            Assert.True(quests.DailyQuestList[1].mIsFinish);
            Assert.Equal(EDailyQuestState.UnFinish, quests.Reward_1.State);
            quests.AddPoint(ETaskType.UpgradeBuildingTo, 1, 2);
            Assert.Equal(2, quests.FinishCount);
            Assert.Equal(EDailyQuestState.UnGet, quests.Reward_1.State);
            Assert.Equal(EDailyQuestState.UnFinish, quests.Reward_2.State);

            int sent = game.Count(307);
            quests.GetReward(quests.Reward_1);
            Assert.Equal(EDailyQuestState.WasGet, quests.Reward_1.State);
            Assert.True(TestGame.Wait(() => game.Count(307) == sent + 1));

            // The server keeps the day's progress: the claimed tier and the finished quests.
            using GameServer again = game.Restart();
            quests = GameApp.DailyQuestSystem;
            Assert.True(TestGame.Wait(() => quests.DailyQuestList.Count == 4));
            Assert.Equal(EDailyQuestState.WasGet, quests.Reward_1.State);
            Assert.True(quests.DailyQuestList[1].mIsFinish);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void MonthCardPurchaseDailyRewardAndExpiry()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            PayTemplate pay = PayTemplate.GetTemplate(3);
            MonthCardManager.Ins.OnPruchase(pay);
            MonthCard card = MonthCardManager.Ins.Get(1);
            Assert.NotNull(card);
            Assert.True(MonthCardManager.Ins.IsEnableCards());
            Assert.True(card.left_day >= 29);
            Assert.Equal(0.1f, MonthCardManager.Ins.BuildingProduceRateAddition, 3);

            int crystal = town.CrystalNumber;
            card.Receive();
            Assert.Equal(crystal + 100, town.CrystalNumber);
            Assert.True(card.is_receive_today);
            Assert.True(TestGame.Wait(() => game.Count(2100) == 1));

            // Past its expiry the card is dropped with its bonuses.
            GameApp.GameSystemTime = card.expiry_time + 1;
            MonthCardManager.Ins.Update();
            Assert.Null(MonthCardManager.Ins.Get(1));
            Assert.False(MonthCardManager.Ins.IsEnableCards());
            Assert.Equal(0f, MonthCardManager.Ins.BuildingProduceRateAddition);
        }

        [Fact]
        public void PromotionalPackageActivatesAndItsPurchaseIsSettled()
        {
            using var game = new TestGame();
            game.StartToTown();
            ActivitiesSystem activities = GameApp.ActivitiesSystem;
            PayTemplate package = PayTemplate.PackageList["Pay_Package_Worker"];
            // The server's package of the day is offered with the town.
            Assert.True(TestGame.Wait(() => activities.mPayPackageActive && game.Count((int)ECaslteProtoID.PT_CR_REFESH_VP) == 1));
            Assert.Same(package, activities.mPayPackageTemplate);

            activities.PurchaseComplete(package);
            Assert.False(activities.mPayPackageActive);
            Assert.True(TestGame.Wait(() => game.Count((int)ECaslteProtoID.PT_CR_ADJUSTVP) == 1));
        }

        [Fact]
        public void LevelPackageLoadsFromTheTownAndComesWithThePalaceLevelUp()
        {
            using var game = new TestGame();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            game.Server.SetState("personal", "{\"pay_vp_status\":1,\"pay_vp_level_id\":3,\"pay_vp_level_start\":" + now + ",\"pay_vp_level_end\":" + (now + 3600) + ",\"pay_vp_level_vaild\":1}");
            Town town = game.StartToTown();
            LevelPackage package = GameApp.ActivitiesSystem.LevelPackage;
            Assert.True(package.IsPackageValid);
            Assert.Equal(3, package.PayTemplate.TemplateID);

            // The level 3 package of this channel.
            town.Palace.StartUpgrade(GameApp.GameSystemTime);
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_REFRESH_LEVEL_VP) == 1));
            Assert.Equal(3, town.PalaceLevel);
            Assert.Equal(8, package.PayTemplate.TemplateID);
            Assert.True(package.TimeLeft > 7000);

            // The server keeps the new package.
            using GameServer again = game.Restart();
            Assert.True(GameApp.ActivitiesSystem.LevelPackage.IsPackageValid);
            Assert.Equal(8, GameApp.ActivitiesSystem.LevelPackage.PayTemplate.TemplateID);
        }
    }
}
