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

        [Fact]
        public void WorldBossNoticeDeclareHpQueryAndScoreThroughTheDispatcher()
        {
            StartGame();
            GameApp.GameSystemTime = 200000;
            ChallengeWorldBoss boss = GameApp.ActivitiesSystem.ChallengeWorldBoss;

            BossNotify.request notice = new BossNotify.request();
            notice.boss = new BossNotify.Boss { boss_end_ts = 1100000, declare_end_ts = 1050000, declare_limit_num = 3, declare_cd_time = 600, fight_cd_time = 300 };
            notice.user = new BossNotify.BossUser { score = 100, declare_num = 1, status = 0, fight_last_end_ts = 999900 };
            mServer.Push((int)EServerMsgId.SC_BOSS_NOTIFY, notice);
            Assert.True(EngineHost.RunUntil(() => boss.Score == 100, 20000));
            GameApp.GameSystemTime = 1000000;
            // Last fight ended 100 s ago with a 600 s cooldown.
            Assert.Equal(50000, boss.DeclareEndTimeLeft);
            Assert.Equal(100000, boss.ActivityEndTimeLeft);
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
        public void CastleIntrudeJimAndHeroTreasureNoticeStartEnemyTownAndStarRewards()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            ActivitiesSystem acts = GameApp.ActivitiesSystem;
            // The stand-in's own notices come first, with the activities.
            Assert.True(TestGame.Wait(() => acts.SamHeroTreasure.IsOpen));
            int end = GameApp.GameSystemTime + 3600;
            game.Server.Push((int)EServerMsgId.SC_CHALLENGE_NOTIFY, new ChallengeNotify.request { end_time = end, star = 1, level = 1, max_level = 2 });
            game.Server.Push((int)EServerMsgId.SC_JIM_NOTIFY, new JimNotify.request { end_time = end, star = 0, level = 1, max_level = 1 });
            game.Server.Push((int)EServerMsgId.SC_HERO_SAM_NOTIFY, new HeroSamNotify.request { end_time = end, star = 0, level = 1, max_level = 1 });
            Assert.True(TestGame.Wait(() => acts.CastleIntrude.mIsOpen && acts.ChallengeJim.mIsOpen && acts.SamHeroTreasure.IsOpen && acts.SamHeroTreasure.TimeLeft <= 3600));
            Assert.Equal(1, acts.CastleIntrude.mCurrentStar);

            game.Server.SetHandler((int)EServerMsgId.LC_CASTLE_CHALLENGEBACK, (b, o) => new StartChallenge.response
            {
                town = game.Server.BuildTown(),
                gifts = new List<common.GiftReward> { new common.GiftReward { type = 3, amount = 7 } },
            });
            game.Server.SetHandler((int)EServerMsgId.JC_STARTJIMBATTLETABLE, (b, o) => new StartJim.response { town = game.Server.BuildTown() });
            game.Server.SetHandler((int)GameApp.EGAME_SC_REQ_WARTAG.REQ_START_HERO_SAM, (b, o) => new StartHeroSam.response { town = game.Server.BuildTown() });
            int started = 0;
            acts.CastleIntrude.Challenge(ok => started++);
            Assert.True(TestGame.Wait(() => started == 1 && GameApp.GameWorld.mEnemyTown != null));
            GameApp.GameWorld.mEnemyTown = null;
            acts.ChallengeJim.Challenge(ok => started++);
            Assert.True(TestGame.Wait(() => started == 2 && GameApp.GameWorld.mEnemyTown != null));
            GameApp.GameWorld.mEnemyTown = null;
            acts.SamHeroTreasure.Challenge(ok => started++);
            Assert.True(TestGame.Wait(() => started == 3 && GameApp.GameWorld.mEnemyTown != null));

            // End: three stars pay the stars not held yet (and the stones), then the next level.
            int crystal = town.CrystalNumber;
            acts.CastleIntrude.SendEndChallenge(3);
            acts.CastleIntrude.UpdateLevel(3);
            Assert.Equal(2, acts.CastleIntrude.mCurrentLevel);
            Assert.Equal(0, acts.CastleIntrude.mCurrentStar);
            Assert.Equal(crystal + 10 + 7, town.CrystalNumber);
            // Fewer stars than held pay nothing.
            acts.CastleIntrude.mCurrentStar = 2;
            acts.CastleIntrude.UpdateLevel(1);
            Assert.Equal(0, acts.CastleIntrude.mReward.GetGiftRewards().Count);
            Assert.Equal(2, acts.CastleIntrude.mCurrentStar);

            // At the last level three stars stay capped.
            acts.ChallengeJim.SendEndChallenge(3);
            acts.ChallengeJim.UpdateLevel(3);
            Assert.Equal(1, acts.ChallengeJim.mCurrentLevel);
            Assert.Equal(3, acts.ChallengeJim.mCurrentStar);
            acts.SamHeroTreasure.SendEndHeroSam(2);
            acts.SamHeroTreasure.UpdateLevel(2);
            Assert.Equal(2, acts.SamHeroTreasure.CurrentStar);
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_CASTLE_CHALLENGERESULT) == 1
                && game.Count((int)EServerMsgId.JC_ENDJIMBATTLETABLE) == 1 && game.Count((int)GameApp.EGAME_SC_REQ_WARTAG.REQ_END_HERO_SAM) == 1));
            Assert.Empty(EngineHost.Exceptions);
        }


        [Fact]
        public void WelfareStateLoadsTheOffersAndIsAskedAgainAfterPayment()
        {
            using var game = new TestGame();
            int code = (int)GameApp.EGAME_SC_REQ_WARTAG.REQ_GET_PAYMENT_WELFARE_STATE;
            game.Server.SetHandler(code, (b, o) => new GetWelfareState.response
            {
                welfare_1_payed = "1", welfare_2_payed = new List<string> { "4" }, welfare_5_refresh_time = 0,
            });
            game.StartToTown();
            WelfareManager welfare = WelfareManager.Ins;
            Assert.True(TestGame.Wait(() => welfare.load_over && welfare.m_w_1_payed == "1"));
            Assert.Equal("1", welfare.m_w_1_payed);
            Assert.Equal(new List<string> { "1", "2" }, welfare.SC_pay_ids);
            Assert.Equal(new List<string> { "4", "5" }, welfare.JR_pay_ids);
            Assert.Contains(welfare.mWelfareTemplate_1, welfare.mWelfareEnableList);

            // A paid offer asks for the state again; the reply closes the purchase windows.
            int asked = game.Count(code);
            GameApp.GameGui.OpenUI(EUiPanel.GiftPay);
            welfare.OnPayed();
            Assert.True(TestGame.Wait(() => game.Count(code) == asked + 1 && !GameApp.GameGui.IsOpenUi(EUiPanel.GiftPay)));
        }

        [Fact]
        public void WorldBossStartBuildsTheBossTownAndEndIsReported()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            ChallengeWorldBoss boss = GameApp.ActivitiesSystem.ChallengeWorldBoss;
            int calls = 0;
            game.Server.SetHandler((int)EServerMsgId.LC_TOWN_STARTBOSS, (b, o) =>
            {
                // The first start is refused.
                long ok = ++calls == 1 ? 1 : 0;
                SprotoType.town.Town t = game.Server.BuildTown();
                return new StartBoss.response { ok = ok, town_id = 77, town = t };
            });
            int started = 0;
            int refused = 0;
            int crystal = town.CrystalNumber;
            // Refused start: no town, no cost, the callback hears of it.
            boss.Challenge(s => { if (s) started++; else refused++; });
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_TOWN_STARTBOSS) == 1));
            EngineHost.Frames(20);
            Assert.Equal(0, started);
            Assert.Equal(1, refused);
            Assert.Null(GameApp.GameWorld.mEnemyTown);
            Assert.Equal(crystal, town.CrystalNumber);

            boss.Challenge(s => started++);
            Assert.True(TestGame.Wait(() => started == 1));
            Assert.NotNull(GameApp.GameWorld.mEnemyTown);

            EndBoss.request sent = null;
            game.Server.SetHandler((int)EServerMsgId.LC_TOWN_ENDBOSS, (b, o) => { EndBoss.request r = new EndBoss.request(); r.init(b, o); sent = r; return null; });
            boss.SendEndBoss(300);
            Assert.True(TestGame.Wait(() => sent != null));
            Assert.Equal(77, sent.town_id);
            Assert.Equal(300, sent.score);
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

        [Fact]
        public void EventWelfareAndGiftIconsShowTheirData()
        {
            using var game = new TestGame();
            game.StartToTown();
            EventIcon ev = Made<EventIcon>();
            ev.InitIcon(new ActivityNotice { Title = "Feast", CountdownVisible = 1, StartTime = GameApp.GameSystemTime, EndTime = GameApp.GameSystemTime + 60 });
            Assert.Equal("Feast", ev.LabelTitle.text);
            Assert.True(ev.Tips.activeSelf);
            GameApp.GameSystemTime += 61;
            EngineHost.Frames(2);
            Assert.True(ev.mTimeOver);
            Assert.True(ev.ObjTimeOver.activeSelf);

            List<Item> items = new List<Item> { new Item(1, 300), new Item(2, 30) };
            WelfareItemIcon offer = Made<WelfareItemIcon>();
            offer.Init(items, PayTemplate.GetTemplate(1), false, 3);
            Assert.Equal(PayTemplate.GetTemplate(1).Price, offer.label_price.text);
            Assert.False(offer.button_buy.gameObject.activeSelf);
            ClientItemIcon[] shown = offer.icon_model.transform.parent.GetComponentsInChildren<ClientItemIcon>();
            Assert.Equal(2, shown.Length);
            Assert.Equal("100X300%", shown[0].LabelTag.text);

            WelfareGiftIcon gift = Made<WelfareGiftIcon>();
            gift.Init(items, 30, 35);
            Assert.Equal("35/30", gift.label_score_now.text);
            Assert.True(gift.obj_done.activeSelf);
            gift.Init(items.GetRange(0, 1), 30, 10);
            Assert.False(gift.obj_done.activeSelf);
            Assert.Single(gift.icon_model.transform.parent.GetComponentsInChildren<ClientItemIcon>());
        }

        // A panel or icon the scene lays out, made under the panel container with its parts filled in.
        private static T Made<T>() where T : MonoBehaviour
        {
            T made = null;
            EngineHost.LoadScene(() =>
            {
                GameObject obj = new GameObject(typeof(T).Name);
                obj.transform.parent = GameObject.Find("UI Root/UIPanel").transform;
                obj.AddComponent<UIButton>();
                made = obj.AddComponent<T>();
            });
            EngineHost.Frames(1);
            return made;
        }
    }
}
