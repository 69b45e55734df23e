using System;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ActivitiesTests
    {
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

            game.Restart();
            Assert.True(TestGame.Wait(() => GameApp.ActivitiesSystem.mPayPackageActive));
            Assert.Equal(4, GameApp.ActivitiesSystem.mPayPackageTemplate.TemplateID);
            Assert.Equal(0, game.Count((int)ECaslteProtoID.PT_CR_REFESH_VP));
            Assert.Empty(EngineHost.Exceptions);
        }

        // The summoned hero's share needs the channel's sign-in, which the player has not made: a
        // window says so, nothing is paid or sent. On a channel that shares at once, the day's
        // three shares pay their crystal and stay spent after a restart, until the server's new day.
        [Fact]
        public void AHerosShareIsRefusedWithoutTheChannelsSignInAndTheDaysSharesStaySpent()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            int crystal = town.CrystalNumber;
            // The day's event panel closed, the summon from the menu.
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            TestGame.Tap("MainMenu/BottomLeft/Container_BL/ButtonHero");
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.HeroSummon)));
            TestGame.Tap("HeroSummon/Window/Summon3");
            TestGame.Tap("HeroSummon/Summon/Window/Button/ButtonKey");
            GameObject rewards = GameObject.Find("UI Root").transform.Find("UIPanel/HeroSummon/Summon/Window/Rewards").gameObject;
            Assert.True(TestGame.Wait(() => rewards.activeSelf));
            TestGame.Tap("HeroSummon/Summon/Window/Rewards/ButtonGet");
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.GetHero));
            TestGame.Tap("GetHero/Window/Button/ButtonShare");
            Assert.Equal("Login_FB_first", TestGame.Panel<WindowOneButtonController>(EUiPanel.WindowOneButton).Attribute.String("Msg"));
            EngineHost.Frames(5);
            Assert.Equal(crystal, town.CrystalNumber);
            Assert.Equal(3, GameApp.ActivitiesSystem.ShareMaxCount);
            Assert.Equal(0, game.Count((int)ECaslteProtoID.PT_CS_REWARD_SHARE));

            CommonSettings.ServerType = EChannelType.PC;
            Enumerable.Range(0, 3).ToList().ForEach(i => TestGame.Tap("GetHero/Window/Button/ButtonShare"));
            Assert.True(TestGame.Wait(() => game.Count((int)ECaslteProtoID.PT_CS_REWARD_SHARE) == 3));
            game.Restart();
            Assert.True(TestGame.Wait(() => GameApp.ActivitiesSystem.ActivityInfo != null));
            Assert.Equal((0, crystal + 30), (GameApp.ActivitiesSystem.ShareMaxCount, GameApp.GameWorld.PlayerTown.CrystalNumber));
            game.Server.NewDay();
            Assert.True(TestGame.Wait(() => GameApp.ActivitiesSystem.ShareMaxCount == 3));
        }

        [Fact]
        public void PromotionalPackageIsOfferedWithTheTownAndItsPurchaseIsSettled()
        {
            IAPController.TestOpenStore(true, new UnityEngine.Purchasing.Product("com.game.package1", UnityEngine.Purchasing.ProductType.Consumable, "com.game.package1", 1.99m, "USD"));
            try
            {
                // Past palace 2, where the package is shown.
                using var game = new TestGame();
                game.StartToTownAtPalace(3);
                ActivitiesSystem activities = GameApp.ActivitiesSystem;
                // The server's package of the day opens its window once the town is in.
                GiftPayController offer = TestGame.Panel<GiftPayController>(EUiPanel.GiftPay);
                Assert.True(TestGame.Wait(() => offer.gameObject.activeSelf && game.Count((int)ECaslteProtoID.PT_CR_REFESH_VP) == 1));
                Assert.Same(PayTemplate.PackageList["Pay_Package_Worker"], activities.mPayPackageTemplate);

                EngineHost.Frames(2);
                Assert.True(offer.ButtonBuy.Click());
                Assert.True(TestGame.Wait(() => !activities.mPayPackageActive && game.Count((int)ECaslteProtoID.PT_CR_ADJUSTVP) == 1));
                Assert.Equal(new[] { "com.game.package1" }, IAPController.TestConfirmed);
            }
            finally
            {
                IAPController.TestCloseStore();
            }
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

            // The level 3 package of this channel, with the palace's upgrade from its menu, done on
            // the game clock.
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frames(2);
            Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(town.Palace.LocationColumns * GridManager.Width + 1f, town.Palace.LocationRows * GridManager.Height + 1f, 0f));
            TestGame.Drag(at, at);
            Assert.True(TestGame.Panel<BuildFunctionController>(EUiPanel.BuildFunction).ButtonUpgrade.Click());
            Assert.True(TestGame.Panel<BuildingInfoController>(EUiPanel.BuildingInfo).ButtonNow.Click());
            Assert.True(TestGame.Wait(() => town.Palace.BuildingState == EBuildingState.Upgrade));
            EngineHost.Frames(2, 700f);
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_REFRESH_LEVEL_VP) == 1));
            Assert.Equal(3, town.PalaceLevel);
            Assert.Equal(8, package.PayTemplate.TemplateID);
            Assert.True(package.TimeLeft > 7000);

            // The server keeps the new package.
            game.Restart();
            Assert.True(GameApp.ActivitiesSystem.LevelPackage.IsPackageValid);
            Assert.Equal(8, GameApp.ActivitiesSystem.LevelPackage.PayTemplate.TemplateID);
        }
    }
}
