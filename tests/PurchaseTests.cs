using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class PurchaseTests : IDisposable
    {
        private TestGame mGame;
        private GameServer mServer;

        public PurchaseTests()
        {
            IAPController.TestCloseStore();
        }

        public void Dispose()
        {
            IAPController.TestCloseStore();
            GameApp.msLanguage = LanguageType.English;
            if (mGame != null)
            {
                mGame.Dispose();
                mServer.Dispose();
            }
        }

        // The game and the server started again on the same save files.
        private Town Restart()
        {
            GameApp.Client.CloseConnectionWithoutRetry();
            mServer.Stop();
            EngineHost.Reset();
            mServer = new GameServer(0, null, Path.Combine(mGame.Dir, "server.state.json"));
            mServer.Start();
            File.WriteAllText(Path.Combine(mGame.Dir, "ServerList.json"), "{\"servers\":[{\"serverId\":1,\"name\":\"Local\",\"serverIp\":\"127.0.0.1\",\"serverPort\":" + mServer.Port + ",\"status\":3}]}");
            return mGame.StartToTown();
        }

        // The player's town loaded through the loading screen, against the server stand-in.
        private Town StartGame(Action<TestGame> before = null)
        {
            mGame = new TestGame();
            mServer = mGame.Server;
            if (before != null)
            {
                before(mGame);
            }
            Town town = mGame.StartToTown();
            GameApp.GameGui.PanelContainer.SetActive(true);
            EngineHost.Frames(5);
            NoErrors();
            return town;
        }

        private static void NoErrors()
        {
            Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
        }

        private static bool Opened(EUiPanel panel)
        {
            GuiController ui = GameApp.GameGui.GetUI(panel);
            return ui != null && ui.gameObject.activeSelf;
        }

        // The main menu shown over the town (the guide may have hidden it).
        private static MainMenuController Menu()
        {
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            EngineHost.Frames(2);
            NoErrors();
            return Panel<MainMenuController>(EUiPanel.MainMenu);
        }

        private static GuiController Window(EUiPanel panel)
        {
            return GameApp.GameGui.GetUI(panel);
        }

        private bool Received(int id, int count = 1)
        {
            return TestGame.Wait(() => mGame.Count(id) >= count);
        }

        private static Product StoreProduct(string id)
        {
            return new Product(id, ProductType.Consumable, id, 0.99m, "USD");
        }

        private static T Panel<T>(EUiPanel panel) where T : GuiController
        {
            return (T)GameApp.GameGui.GetUI(panel);
        }

        [Fact]
        public void PurchaseOrderIsCreatedButTheUnpaidStoreGrantsNothing()
        {
            StartGame();

            // The store is never initialised: the order is created, nothing is bought.
            GameApp.Pay.CreatePayOrder(1);
            Assert.True(Received(GameServer.CREATE_PAY_ORDER_ID));
            EngineHost.Frames(10);

            // A store that answers unpaid: the result is refused and no receipt reaches the server.
            IAPController.TestOpenStore(false, StoreProduct("com.game.crystal1"));
            GameApp.InitPayment();
            GameApp.Pay.CreatePayOrder(1);
            Assert.True(Received(GameServer.CREATE_PAY_ORDER_ID, 2));
            EngineHost.Frames(10);

            Assert.DoesNotContain(GameServer.PAY_PRODUCT_ID, mServer.Requests);
            Assert.False(ThridManager.Ins.HasPurchase);
            Assert.Empty(IAPController.TestConfirmed);
            Assert.True(GameApp.ActivitiesSystem.PayManager.CanFirstPayed("com.game.crystal1"));
            Assert.Equal(500, GameApp.GameWorld.PlayerTown.CrystalNumber);
            Assert.Equal(500, mServer.Currency("crystal"));
            NoErrors();
        }

        [Fact]
        public void CrystalPackPaidFromTheMenusShopAddsItsCrystalsAtOnceAndAfterARestart()
        {
            Town town = StartGame();
            IAPController.TestOpenStore(true, StoreProduct("com.game.crystal1"));
            GameApp.InitPayment();
            Menu().ButtonCrystalAdd.Click();
            ShopController shop = Panel<ShopController>(EUiPanel.Shop);
            Assert.True(shop.ToggleCrystal.value);
            shop.ShopCrystal.Icons[0].GetComponent<UIButton>().Click();
            Assert.True(TestGame.Wait(() => town.CrystalNumber == 560));
            Assert.Equal(560, mServer.Currency("crystal"));
            EngineHost.Frames(100, 0.05f);
            Assert.Equal(560, town.CrystalNumber);

            Assert.Equal(560, Restart().CrystalNumber);
            NoErrors();
        }

        [Fact]
        public void ServerConfirmedPurchaseIsAppliedOnceAndAReplayedReceiptIsRefused()
        {
            StartGame();
            IAPController.TestOpenStore(true, StoreProduct("com.game.crystal1"));
            GameApp.InitPayment();

            GameApp.Pay.CreatePayOrder(1);
            Assert.True(TestGame.Wait(() => IAPController.TestConfirmed.Count == 1));
            EngineHost.Frames(5);
            Assert.Equal(new[] { "com.game.crystal1" }, IAPController.TestConfirmed);
            Assert.False(ThridManager.Ins.HasPurchase);
            int settle = (int)ECaslteProtoID.PT_CR_ADJUSTVP;
            Assert.True(Received(settle));

            // The same receipt sent again: the server refuses it and nothing more is confirmed.
            string receipt = IAPController.m_currentProcessProduct.receipt;
            ThridManager.Ins.onPayResult(true, 1, receipt);
            Assert.True(Received(GameServer.PAY_PRODUCT_ID, 2));
            EngineHost.Frames(10);
            Assert.Single(IAPController.TestConfirmed);
            Assert.Single(mServer.Requests, r => r == settle);
            NoErrors();
        }

        [Fact]
        public void PaymentChecksSkipAProductOutsideTheChannel()
        {
            StartGame();
            PayManager pay = GameApp.ActivitiesSystem.PayManager;

            // Template 6 sells in another channel: its product id is not in the channel's table.
            Assert.False(pay.CanPurchasePayed("com.game.ios.crystal1"));
            pay.PaySuccess("com.game.ios.crystal1");
            Assert.True(pay.CanFirstPayed("com.game.ios.crystal1"));

            // A paid result for it still sends the receipt and finishes without throwing.
            IAPController.TestOpenStore(false, StoreProduct("com.game.ios.crystal1"));
            ThridManager.Ins.onPayResult(true, 6, "receipt");
            Assert.True(Received(GameServer.PAY_PRODUCT_ID));
            EngineHost.Frames(5);
            Assert.Empty(IAPController.TestConfirmed);
        }

        [Fact]
        public void PurchaseHistoryOfTheTownCountsAndMarksProductsAsPaid()
        {
            // The server holds the products bought: one of this channel three times, one unknown.
            StartGame(g => g.Server.SetState("purchase_payed", "{\"2\":{\"id\":2,\"count\":3},\"99\":{\"id\":99,\"count\":1}}"));
            PayManager pay = GameApp.ActivitiesSystem.PayManager;
            Assert.Equal(3, pay.mPurchasePayed["com.game.crystal2"]);
            Assert.Single(pay.mPurchasePayed);
            Assert.False(pay.CanFirstPayed("com.game.crystal2"));
            Assert.True(pay.CanFirstPayed("com.game.crystal1"));
        }

        [Fact]
        public void VipCardsListEveryLevelAndGreyAllButThePlayersLevel()
        {
            Town town = StartGame();
            town.VIPLevel = 2;
            VIPController vip = Panel<VIPController>(EUiPanel.VIP);
            GameApp.GameGui.OpenUI(EUiPanel.VIP);
            EngineHost.Frames(2);
            NoErrors();
            Assert.Equal(VIPTemplate.msTemplates.Count, vip.VIPIcons.Count);
            Assert.Equal("2", vip.LabelVIPLevel.text);
            Assert.All(vip.VIPIcons, icon => Assert.Equal(icon.Level == 2 ? GameGui.NGUI : GameGui.NGUIGray, icon.GetComponent<UISprite>().atlas));
            vip.ButtonClose.Click();
            Assert.False(Opened(EUiPanel.VIP));
            NoErrors();
        }

        [Fact]
        public void VipPointsAreBoughtWithCrystalAndRefusedWhenShort()
        {
            Town town = StartGame();
            GuiController confirm = Window(EUiPanel.WindowUseCrystal);
            GuiController getCrystal = Window(EUiPanel.WindowGetCrystal);
            GameApp.GameGui.OpenUI(EUiPanel.VIP);
            EngineHost.Frames(2);
            VIPPointAddInfo offer = Panel<VIPController>(EUiPanel.VIP).BuyPointIcons[0];
            VIPPointProductTemplate product = VIPPointProductTemplate.GetTemplate(offer.TemplateID);
            Assert.Equal(product.Price.ToString(), offer.PointCost.text);

            town.CrystalNumber = product.Price - 1;
            offer.SureBuy.Click();
            Assert.True(getCrystal.gameObject.activeSelf);
            Assert.False(confirm.gameObject.activeSelf);

            town.CrystalNumber = product.Price * 3;
            int points = town.VipPointShow;
            offer.SureBuy.Click();
            Assert.True(confirm.gameObject.activeSelf);
            confirm.OnClickYes();
            Assert.Equal(product.Price * 2, town.CrystalNumber);
            Assert.Equal(points + product.VIPPoint, town.VipPointShow);
            NoErrors();
        }

        [Fact]
        public void FirstPayAndEventPayPanelsListTheirOffersAndABoughtPackShowsAsBought()
        {
            StartGame();
            IAPController.TestOpenStore(true, StoreProduct("com.game.crystal1"), StoreProduct("com.game.package1"));
            GameApp.InitPayment();
            MainMenuController menu = Menu();
            Assert.True(TestGame.Wait(() => menu.ButtonWelfareSC.gameObject.activeSelf));
            menu.ButtonWelfareSC.Click();
            EngineHost.Frame();
            FirstPayController first = Panel<FirstPayController>(EUiPanel.FirstPay);
            Assert.Equal(new[] { "60", "330" }, first.Icons.Select(i => i.label_number.text));
            first.Icons[0].button_buy.Click();
            Assert.True(TestGame.Wait(() => !first.gameObject.activeSelf && !menu.ButtonWelfareSC.gameObject.activeSelf));

            // The day's packs: the bought one is sold out when the window opens again.
            EventPayController offers = Panel<EventPayController>(EUiPanel.EventPay);
            menu.ButtonEventPay.Click();
            EngineHost.Frame();
            Assert.Equal(new[] { true, true }, offers.Items.Select(i => i.button_buy.gameObject.activeSelf));
            offers.Items[0].button_buy.Click();
            Assert.True(TestGame.Wait(() => !offers.gameObject.activeSelf));
            menu.ButtonEventPay.Click();
            Assert.Equal(new[] { false, true }, offers.Items.Select(i => i.button_buy.gameObject.activeSelf));
            // The two packs paid 260 points: the gift for 200 is reached, the one for 500 not.
            Assert.Equal(new[] { "260/200", "260/500" }, offers.Gifts.Select(g => g.label_score_now.text));
            Assert.Equal(new[] { true, false }, offers.Gifts.Select(g => g.obj_done.activeSelf));
            // The pack's worker joins the town's two worker huts, kept by the server over a restart.
            Assert.True(Received((int)ECaslteProtoID.PT_CR_ADJUSTVP, 2));
            Assert.Equal(3, Restart().WorkerMaxNumber);
            NoErrors();
        }

        [Fact]
        public void ShopOpensFromEachMenuButtonOnItsKindAndABuyIsKeptOverARestart()
        {
            Town town = StartGame();
            MainMenuController menu = Menu();
            ShopController shop = Panel<ShopController>(EUiPanel.Shop);
            foreach ((UIButton button, UIToggle tab) in new[] { (menu.ButtonShop, shop.ToggleCrystal), (menu.ButtonCrystalAdd, shop.ToggleCrystal), (menu.ButtonGoldAdd, shop.ToggleResource), (menu.ButtonMeatAdd, shop.ToggleResource), (menu.ButtonShield, shop.ToggleShield) })
            {
                Assert.True(button.Click());
                Assert.True(shop.gameObject.activeSelf);
                Assert.True(tab.value);
                Assert.True(shop.ReturnBack());
            }

            // 1000 gold for 10 crystals, then one short of the price: refused, nothing sent.
            menu.ButtonGoldAdd.Click();
            shop.ShopResource.Icons[0].GetComponent<UIButton>().Click();
            Assert.True(Received((int)EServerMsgId.LC_SHOP_BUY));
            Assert.Equal(490, town.CrystalNumber);
            int gold = town.GoldStockTotal;
            Assert.True(gold > 1500);
            // A summon key for 100 crystals.
            Assert.True(shop.ReturnBack());
            menu.ButtonShield.Click();
            shop.ShopShield.Icons.Single(i => i.name == "Goods3").GetComponent<UIButton>().Click();
            Assert.True(Received((int)EServerMsgId.LC_SHOP_BUY, 2));
            Assert.True(shop.ReturnBack());
            menu.ButtonGoldAdd.Click();
            town.CrystalNumber = 9;
            shop.ShopResource.Icons[0].GetComponent<UIButton>().Click();
            Assert.True(Window(EUiPanel.WindowGetCrystal).gameObject.activeSelf);
            Assert.Equal(gold, town.GoldStockTotal);
            EngineHost.Frames(5);
            Assert.Equal(2, mGame.Count((int)EServerMsgId.LC_SHOP_BUY));
            Assert.Equal(390, mServer.Currency("crystal"));

            // The server keeps what was bought: the summon panel shows the key after a restart.
            town = Restart();
            Assert.Equal(390, town.CrystalNumber);
            Assert.Equal(gold, town.GoldStockTotal);
            Menu().ButtonHeroSummon.Click();
            HeroSummonController summon = Panel<HeroSummonController>(EUiPanel.HeroSummon);
            Assert.True(TestGame.Wait(() => summon.IsOpen));
            Assert.Equal("1", summon.LabelKeys[0].text);
            NoErrors();
        }

        [Fact]
        public void SettingsSaveVolumesPushScreenAndLanguage()
        {
            StartGame();
            SettingController setting = Panel<SettingController>(EUiPanel.Setting);
            // The language list: one toggle entry a language.
            UIToggle[] languages = new[] { LanguageType.English, LanguageType.French }.Select(type => setting.ObjLanguageRoot.transform.Find(type.ToString()).GetComponent<UIToggle>()).ToArray();
            GameApp.GameGui.OpenUI(EUiPanel.Setting);
            EngineHost.Frames(2);
            NoErrors();
            Assert.True(languages[0].value);
            Assert.False(languages[1].value);

            setting.MusicSlider.value = 0.25f;
            setting.SoundSlider.value = 0.6f;
            setting.ToggleNotifications.value = false;
            setting.ToggleBangScreen.value = true;
            setting.ToggleFullScreen.value = false;
            languages[1].value = true;
            Assert.Equal(25, LocalSaved.Instance.MusicVolume);
            Assert.Equal(60, LocalSaved.Instance.SoundVolume);
            Assert.Equal(1, LocalSaved.Instance.IsOpenPush);
            Assert.Equal(1, LocalSaved.Instance.BangScreen);
            Assert.Equal(1, LocalSaved.Instance.FullScreen);
            Assert.Equal((int)LanguageType.French, LocalSaved.Instance.Language);
            Assert.Equal(LanguageType.French, GameApp.msLanguage);
            Assert.Equal("French", Localization.language);

            // Saved to disk: the settings come back when the save is read again.
            string saved = File.ReadAllText(Directory.GetFiles(mGame.Dir, "*", SearchOption.AllDirectories).First(f => File.ReadAllText(f).Contains("MusicVolume")));
            Assert.Contains("25", saved);
            NoErrors();
        }

        [Fact]
        public void GiftCodeOfAWrongFormatIsRefusedBeforeSendingAndAValidOneIsSent()
        {
            StartGame();
            GuiController notice = Window(EUiPanel.GuildOneButton);
            GameApp.GameGui.OpenUI(EUiPanel.Setting);
            EngineHost.Frames(2);
            NoErrors();
            SettingController setting = Panel<SettingController>(EUiPanel.Setting);

            foreach (string code in new[] { "", "abc2345", "abcdefgh2345z", "abcdefgo", "abcd-fgh" })
            {
                setting.InputGiftCertificates.value = code;
                setting.ButtonGiftCertificates.Click();
                EngineHost.Frames(70);
                Assert.Equal("GiftCodeRet1", notice.Attribute.String("Key"));
                notice.Attribute = null;
            }
            Assert.Equal(0, mGame.Count(GameServer.CLAIM_CDKEY_ID));

            mServer.AddCdkey("abcd2345");
            setting.InputGiftCertificates.value = "ABCD2345";
            setting.ButtonGiftCertificates.Click();
            Assert.True(TestGame.Wait(() => notice.Attribute != null));
            Assert.Equal("GiftCodeRet0", notice.Attribute.String("Key"));
            Assert.Equal(1, mGame.Count(GameServer.CLAIM_CDKEY_ID));
        }

        [Fact]
        public void CountryFlagIsChosenOnceAndAccountBindingIsRefused()
        {
            StartGame();
            GuiController notice = Window(EUiPanel.GuildOneButton);
            GuiController refused = Window(EUiPanel.WindowOneButton);
            GameApp.GameGui.OpenUI(EUiPanel.Setting);
            EngineHost.Frames(2);
            NoErrors();
            SettingController setting = Panel<SettingController>(EUiPanel.Setting);

            // Signing in to a store account is not available: a notice, nothing bound.
            setting.ButtonGPGSLogin.Click();
            Assert.True(refused.gameObject.activeSelf);
            Assert.Equal(0, LocalSaved.Instance.LoginGP);

            setting.CountryFlagButton.Click();
            Assert.True(setting.CountryListObj.activeSelf);
            EngineHost.Frame();
            setting.TableContryList.transform.Find("US").GetComponent<UIToggle>().value = true;
            Assert.True(setting.WindowTwoButton.activeSelf);
            setting.ComfireButton.Click();
            Assert.Equal(840, LocalSaved.Instance.Flag);
            Assert.True(TestGame.Wait(() => mGame.Count(175) == 1));

            // A second change is refused.
            setting.CountryFlagButton.Click();
            Assert.Equal("FlagChangeUI_Failed", notice.Attribute.String("Key"));
        }

        [Fact]
        public void RenameChecksTheNameAsItIsTypedAndSendsAValidOne()
        {
            StartGame();
            GameApp.GameGui.OpenUI(EUiPanel.InputUserName);
            EngineHost.Frames(2);
            NoErrors();
            InputUserNameController input = Panel<InputUserNameController>(EUiPanel.InputUserName);

            input.NickName.value = "bad name";
            Assert.False(input.Confirm.isEnabled);
            Assert.Equal("Space Key", input.Tips.text);
            input.NickName.value = new string('a', 21);
            Assert.True(input.LengthInvalid.activeSelf);
            Assert.False(input.Confirm.isEnabled);
            input.NickName.value = "";
            Assert.False(input.Confirm.isEnabled);

            input.NickName.value = "Knight";
            Assert.True(input.Confirm.isEnabled);
            Assert.False(input.LengthInvalid.activeSelf);
            input.Confirm.Click();
            Assert.True(TestGame.Wait(() => mServer.TownName == "Knight"));
        }

        [Fact]
        public void MainHudShowsTheTownsFiguresAndBadges()
        {
            Town town = StartGame();
            GameApp.MailSystem.mSystemNewMails = 2;
            GameApp.MailSystem.mAttackNewMails = 0;
            GameApp.MailSystem.mDefenseNewMails = 0;
            GameApp.AchievementSystem.mUnReceivePoint = 0;
            GameApp.TaskSystem.mFinishPoint = 0;
            GameApp.DailyQuestSystem.mFinishPoint = 0;
            MainMenuController menu = Menu();

            Assert.Equal(town.NickName, menu.PlayerName.text);
            Assert.Equal(town.PlayerLevel.ToString(), menu.Level.text);
            // The figures count up to the town's amounts.
            TestGame.Wait(() => menu.CrystalValue.text == town.CrystalNumber.ToString() && menu.GoldValue.text == town.GoldStockTotal.ToString());
            Assert.Equal(town.CrystalNumber.ToString(), menu.CrystalValue.text);
            Assert.Equal(town.GoldStockTotal.ToString(), menu.GoldValue.text);
            Assert.Equal(town.WorkerNumber + "/" + town.WorkerMaxNumber, menu.BuilderValue.text);
            int mails = 2 + (GameApp.GameWorld.mDaily.mIsGet ? 0 : 1);
            Assert.True(menu.MailNew.activeSelf);
            Assert.Equal(mails.ToString(), menu.MailNewPoint.text);
            Assert.False(menu.AchievementNew.activeSelf);

            GameApp.TaskSystem.mFinishPoint = 3;
            EngineHost.Frames(1);
            int points = GameApp.AchievementSystem.mUnReceivePoint + GameApp.TaskSystem.mFinishPoint + GameApp.DailyQuestSystem.mFinishPoint;
            Assert.True(menu.AchievementNew.activeSelf);
            Assert.Equal(points.ToString(), menu.AchievementNewPoint.text);
            NoErrors();
        }

        [Fact]
        public void NavigationButtonsOpenTheirPanelsAndTheBackKeyAsksToLeave()
        {
            StartGame();
            GuiController leave = Window(EUiPanel.WindowTwoButton);
            MainMenuController menu = Menu();
            Assert.True(menu.ReturnBack());
            Assert.True(leave.gameObject.activeSelf);
            Assert.Equal(1, leave.Attribute.Int("Type"));
            var buttons = new (UIButton, EUiPanel)[]
            {
                (menu.ButtonBattle, EUiPanel.CurtainMap),
            };
            foreach ((UIButton button, EUiPanel panel) in buttons)
            {
                Assert.True(button.Click(), panel + " click");
                Assert.True(Opened(panel), panel.ToString());
                GameApp.GameGui.CloseUI(panel);
            }

        }

        [Fact]
        public void GuildIsRecommendedOnceAfterItsDelayAndAMenuWithoutTheInvitationStillStopsAsking()
        {
            StartGame();
            GameApp.CouldRecommendGuild = true;
            MainMenuController menu = Menu();
            menu.guildJoinInvitation.gameObject.SetActive(false);
            menu.CheckGuildRecommend();
            EngineHost.Frame(29f);
            Assert.Equal(0, mGame.Count((int)EServerMsgId.GC_GUILD_RECOMMEND));
            EngineHost.Frame(2f);
            // The server recommends one of its guilds.
            Assert.True(TestGame.Wait(() => menu.guildJoinInvitation.guildId > 300));
            Assert.True(menu.guildJoinInvitation.gameObject.activeSelf);
            Assert.False(GameApp.CouldRecommendGuild);

            // Without the invitation box the reply is still taken and no more are asked for.
            GameApp.CouldRecommendGuild = true;
            menu.guildJoinInvitation = null;
            menu.CheckGuildRecommend();
            EngineHost.Frame(31f);
            Assert.True(TestGame.Wait(() => !GameApp.CouldRecommendGuild));
            NoErrors();
        }

        [Fact]
        public void BannerRotatesFromTheNoticeToTheWelfareOfferAndBack()
        {
            StartGame();
            MainMenuController menu = Menu();
            GameApp.ActivitiesSystem.ActivityInfo = new ActivityInfo();
            GameApp.ActivitiesSystem.ActivityInfo.Data.Add(new ActivityNotice { Id = 1, CountdownVisible = 1, EndTime = int.MaxValue });
            WelfareManager.Ins.mWelfareEnableList.Clear();
            WelfareManager.Ins.mWelfareEnableList.Add(WelfareTemplate.GetTemplate(1));

            // The notice shows its countdown; the first-pay offer (type 1) hides it.
            List<bool> countdown = new List<bool>();
            foreach (float dt in new[] { 1f / 30f, 5f, 5f })
            {
                EngineHost.Frame(dt);
                countdown.Add(menu.EventTimeLeft.gameObject.activeSelf);
            }
            Assert.Equal(new[] { true, false, true }, countdown);
            Assert.True(menu.TextureEvent.gameObject.activeSelf);
            NoErrors();
        }
    }
}
