/*
 * Drives the game's purchase and main-menu flows end to end through TestGame. Each test boots a
 * town, taps panels and buttons, and advances engine frames. It then checks both the client's town
 * figures and what the game server recorded. The constructor and Dispose both close the test
 * store, so no test inherits one opened by another. StartGame must run before any helper that
 * reads mGame, because Received and every server check go through it. Frames and waits are needed
 * because server replies, menu counters and grants settle over several engine updates rather than
 * on the click itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class PurchaseTests : IDisposable
    {
        /// <summary>
        /// Stays null until StartGame or a test assigns it, which is why Dispose checks it before
        /// releasing the game.
        /// </summary>
        private TestGame mGame;

        public PurchaseTests()
        {
            // Starts every test from a closed store, so a test that calls TestOpenStore before
            // StartGame gets exactly the products it lists.
            IAPController.TestCloseStore();
        }

        public void Dispose()
        {
            // Closed again afterwards so an open store does not carry over into the next test.
            IAPController.TestCloseStore();
            if (mGame != null)
            {
                mGame.Dispose();
            }
        }

        // The player's town loaded through the loading screen, against the server stand-in.
        private Town StartGame(Action<TestGame> before = null)
        {
            // The game is stored before the callback runs so the callback can seed the server
            // state (SetState, Holds, AddCdkey) that StartToTown then loads.
            mGame = new TestGame();
            if (before != null)
            {
                before(mGame);
            }
            Town town = mGame.StartToTown();
            // Every test started here begins on the main menu with no engine exceptions logged.
            CloseTheDaysEvents();
            NoErrors();
            return town;
        }

        // The day's event panel, which opens with the town, closed with the back key.
        private static void CloseTheDaysEvents()
        {
            // The event panel opens some frames after the town loads, so the test waits for it and
            // only then sends the back key that closes it.
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.Event)));
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frames(5);
            Assert.True(Opened(EUiPanel.MainMenu));
        }

        private static void NoErrors()
        {
            // The failure message joins every logged engine exception, so one failed check shows
            // them all.
            Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
        }

        private static bool Opened(EUiPanel panel)
        {
            GuiController ui = GameApp.GameGui.GetUI(panel);
            // A panel counts as opened only when GetUI returns it and its game object is active; a
            // panel never created reads as closed.
            return ui != null && ui.gameObject.activeSelf;
        }

        private static MainMenuController Menu()
        {
            return TestGame.Panel<MainMenuController>(EUiPanel.MainMenu);
        }

        private bool Received(int id, int count = 1)
        {
            // Polls the game's tally of messages with this id until it reaches count. Count 2
            // therefore waits for a second message after an earlier one.
            return TestGame.Wait(() => mGame.Count(id) >= count);
        }

        private static Product StoreProduct(string id)
        {
            // A consumable priced 0.99 USD, built from the id alone so each test only names the
            // products its store sells.
            return new Product(id, ProductType.Consumable, id, 0.99m, "USD");
        }

        [Fact]
        public void ACrystalPackOrderedWithoutAStoreOrFromAnUnpaidStoreGrantsNothing()
        {
            // No store is open here, because the constructor closed it.
            StartGame();
            Menu().ButtonCrystalAdd.Click();
            UIButton pack = TestGame.Panel<ShopController>(EUiPanel.Shop).ShopCrystal.Icons[0].GetComponent<UIButton>();

            // No store: the order is created, nothing is bought.
            pack.Click();
            // The pay order reaches the server even without a store, so this wait passes before
            // any purchase could happen.
            Assert.True(Received(GameServer.CREATE_PAY_ORDER_ID));
            EngineHost.Frames(10);

            // A store that answers unpaid: the result is refused and no receipt reaches the server.
            IAPController.TestOpenStore(false, StoreProduct("com.game.crystal1"));
            pack.Click();
            // Count 2 waits for the order made by this second click, after the one from the first.
            Assert.True(Received(GameServer.CREATE_PAY_ORDER_ID, 2));
            EngineHost.Frames(10);

            // Checks both sides: no pay request was sent, no purchase is pending, nothing was
            // confirmed, the first-pay offer is still available, and the starting 500 crystals are
            // unchanged on client and server.
            Assert.DoesNotContain(GameServer.PAY_PRODUCT_ID, mGame.Server.Requests);
            Assert.False(ThridManager.Ins.HasPurchase);
            Assert.Empty(IAPController.TestConfirmed);
            Assert.True(GameApp.ActivitiesSystem.PayManager.CanFirstPayed("com.game.crystal1"));
            Assert.Equal(500, GameApp.GameWorld.PlayerTown.CrystalNumber);
            Assert.Equal(500, mGame.Server.Currency("crystal"));
            NoErrors();
        }

        [Fact]
        public void CrystalPackPaidFromTheMenusShopIsConfirmedOnceAndAddsItsCrystalsAtOnceAndAfterARestart()
        {
            // The true argument makes the store answer paid. It is opened before StartGame so it
            // is ready when the town loads.
            IAPController.TestOpenStore(true, StoreProduct("com.game.crystal1"));
            Town town = StartGame();
            Menu().ButtonCrystalAdd.Click();
            ShopController shop = TestGame.Panel<ShopController>(EUiPanel.Shop);
            // Opening the shop from the crystal add button selects the crystal tab.
            Assert.True(shop.ToggleCrystal.value);
            shop.ShopCrystal.Icons[0].GetComponent<UIButton>().Click();
            // The starting 500 crystals plus this pack's 60 give 560, and the client total must
            // reach it.
            Assert.True(TestGame.Wait(() => town.CrystalNumber == 560));
            Assert.Equal(560, mGame.Server.Currency("crystal"));
            // Runs 100 frames of 0.05 s (5 s in all) to show the total does not climb again from a
            // repeated grant.
            EngineHost.Frames(100, 0.05f);
            Assert.Equal(560, town.CrystalNumber);
            // One confirmation for the product and one PT_CR_ADJUSTVP message show the purchase
            // was processed only once.
            Assert.Equal(new[] { "com.game.crystal1" }, IAPController.TestConfirmed);
            Assert.False(ThridManager.Ins.HasPurchase);
            Assert.Equal(1, mGame.Count((int)ECaslteProtoID.PT_CR_ADJUSTVP));

            // After the restart the 560 can only come from the server's saved currency.
            mGame.Restart();
            Assert.Equal(560, GameApp.GameWorld.PlayerTown.CrystalNumber);
            NoErrors();
        }

        [Fact]
        public void PurchaseHistoryOfTheTownCountsAndMarksProductsAsPaid()
        {
            // The server holds the products bought: one of this channel three times, one unknown.
            StartGame(g => g.Server.SetState("purchase_payed", "{\"2\":{\"id\":2,\"count\":3},\"99\":{\"id\":99,\"count\":1}}"));
            // The history is keyed by numeric id. Id 2 maps to com.game.crystal2 with its count of
            // 3, and id 99 matches no product here, so it is dropped and one entry remains.
            PayManager pay = GameApp.ActivitiesSystem.PayManager;
            Assert.Equal(3, pay.mPurchasePayed["com.game.crystal2"]);
            Assert.Single(pay.mPurchasePayed);
            // CanFirstPayed is false for a product bought before and true for one never bought.
            Assert.False(pay.CanFirstPayed("com.game.crystal2"));
            Assert.True(pay.CanFirstPayed("com.game.crystal1"));
        }

        [Fact]
        public void VipPanelFromTheBadgeShowsThePlayersLevelAndSellsPointsForCrystalUntilShort()
        {
            // The server holds the player at VIP level 2 with 80 crystals; the badge shows from palace 3.
            mGame = new TestGame();
            // The callback edits the server's starting data, so the town loads with these VIP and
            // crystal values.
            Town town = mGame.StartToTownAtPalace(3, false, d =>
            {
                d["player"]["vip_level"] = 2;
                d["player"]["vip_point"] = 300;
                d["player"]["currencies"]["crystal"] = 80;
            });
            // StartToTownAtPalace leaves the day's event panel open, so it is closed here just as
            // StartGame does.
            CloseTheDaysEvents();
            // The panels are fetched before any tap so later checks can read their state directly.
            VIPController vip = TestGame.Panel<VIPController>(EUiPanel.VIP);
            MessageWindowController confirm = TestGame.Panel<MessageWindowController>(EUiPanel.WindowUseCrystal);
            GuiController getCrystal = TestGame.Panel<GuiController>(EUiPanel.WindowGetCrystal);
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/VIP");
            EngineHost.Frames(2);
            Assert.True(vip.gameObject.activeSelf);
            // There is one icon per VIP template. Only the icon for the player's level 2 uses the
            // full-colour atlas; every other icon uses the gray one.
            Assert.Equal(VIPTemplate.msTemplates.Count, vip.VIPIcons.Count);
            Assert.Equal("2", vip.LabelVIPLevel.text);
            Assert.All(vip.VIPIcons, icon => Assert.Equal(icon.Level == 2 ? GameGui.NGUI : GameGui.NGUIGray, icon.GetComponent<UISprite>().atlas));

            VIPPointAddInfo offer = vip.BuyPointIcons[0];
            VIPPointProductTemplate product = VIPPointProductTemplate.GetTemplate(offer.TemplateID);
            // The offer's label shows the product's crystal price.
            Assert.Equal(product.Price.ToString(), offer.PointCost.text);
            int points = town.VipPointShow;
            offer.SureBuy.Click();
            Assert.True(confirm.IsOpen);
            confirm.ButtonYes.Click();
            // The client deducts the price from 80 and adds the product's VIP points right after
            // Yes. The server's matching figure is waited for on the next checks.
            Assert.Equal(80 - product.Price, town.CrystalNumber);
            Assert.Equal(points + product.VIPPoint, town.VipPointShow);
            Assert.True(TestGame.Wait(() => mGame.Server.Currency("crystal") == 80 - product.Price));
            // The menu's figure counts down to what is left.
            EngineHost.Frames(60, 0.05f);
            // 60 frames of 0.05 s give the menu's counter 3 s to reach the remaining figure.
            Assert.Equal((80 - product.Price).ToString(), Menu().CrystalValue.text);

            // What is left is short of the price: the crystal shop's window instead.
            offer.SureBuy.Click();
            // The get-crystal window opens instead of the confirm, and the crystal count stays at
            // 80 minus the price.
            Assert.True(getCrystal.gameObject.activeSelf);
            Assert.False(confirm.IsOpen);
            Assert.Equal(80 - product.Price, town.CrystalNumber);
            vip.ButtonClose.Click();
            Assert.False(Opened(EUiPanel.VIP));
            NoErrors();
        }

        [Fact]
        public void FirstPayAndEventPayPanelsListTheirOffersAndABoughtPackShowsAsBought()
        {
            // Both the crystal pack and the package pack are sold by a store that answers paid.
            IAPController.TestOpenStore(true, StoreProduct("com.game.crystal1"), StoreProduct("com.game.package1"));
            StartGame();
            MainMenuController menu = Menu();
            // The welfare button shows only once the activities load, so the test waits before
            // clicking it.
            Assert.True(TestGame.Wait(() => menu.ButtonWelfareSC.gameObject.activeSelf));
            menu.ButtonWelfareSC.Click();
            EngineHost.Frame();
            FirstPayController first = TestGame.Panel<FirstPayController>(EUiPanel.FirstPay);
            // The first-pay panel lists its offers by crystal amount, 60 and 330.
            Assert.Equal(new[] { "60", "330" }, first.Icons.Select(i => i.label_number.text));
            first.Icons[0].button_buy.Click();
            // Buying closes the first-pay panel and hides its menu button.
            Assert.True(TestGame.Wait(() => !first.gameObject.activeSelf && !menu.ButtonWelfareSC.gameObject.activeSelf));

            // The day's packs: the bought one is sold out when the window opens again.
            EventPayController offers = TestGame.Panel<EventPayController>(EUiPanel.EventPay);
            menu.ButtonEventPay.Click();
            EngineHost.Frame();
            // Both packs are buyable before any purchase.
            Assert.Equal(new[] { true, true }, offers.Items.Select(i => i.button_buy.gameObject.activeSelf));
            offers.Items[0].button_buy.Click();
            Assert.True(TestGame.Wait(() => !offers.gameObject.activeSelf));
            menu.ButtonEventPay.Click();
            // No frame runs between reopening and this check, so the sold-out state is applied as
            // the panel opens.
            Assert.Equal(new[] { false, true }, offers.Items.Select(i => i.button_buy.gameObject.activeSelf));
            // The two packs paid 260 points: the gift for 200 is reached, the one for 500 not.
            Assert.Equal(new[] { "260/200", "260/500" }, offers.Gifts.Select(g => g.label_score_now.text));
            // obj_done shows only on a gift whose score threshold is reached.
            Assert.Equal(new[] { true, false }, offers.Gifts.Select(g => g.obj_done.activeSelf));
            // The pack's worker joins the town's two worker huts, kept by the server over a restart.
            Assert.True(Received((int)ECaslteProtoID.PT_CR_ADJUSTVP, 2));
            mGame.Restart();
            // After the restart the server's data gives 3 workers: the two huts plus the pack's
            // one.
            Assert.Equal(3, GameApp.GameWorld.PlayerTown.WorkerMaxNumber);
            NoErrors();
        }

        [Fact]
        public void ShopOpensFromEachMenuButtonOnItsKindAndABuyIsKeptOverARestart()
        {
            // The server holds 119 crystals: enough for 1000 gold and a summon key, not for more gold.
            Town town = StartGame(g => g.Holds("crystal", 119));
            MainMenuController menu = Menu();
            ShopController shop = TestGame.Panel<ShopController>(EUiPanel.Shop);
            // Each menu button is paired with the tab it must select. The back key closes the shop
            // after each pair so the next button opens it fresh.
            foreach ((UIButton button, UIToggle tab) in new[] { (menu.ButtonShop, shop.ToggleCrystal), (menu.ButtonCrystalAdd, shop.ToggleCrystal), (menu.ButtonGoldAdd, shop.ToggleResource), (menu.ButtonMeatAdd, shop.ToggleResource), (menu.ButtonShield, shop.ToggleShield) })
            {
                // Click returns whether the button took the click, so an unclickable button fails
                // here.
                Assert.True(button.Click());
                Assert.True(shop.gameObject.activeSelf);
                Assert.True(tab.value);
                Input.SetKeyDown(KeyCode.Escape);
                EngineHost.Frame();
                Assert.False(shop.gameObject.activeSelf);
            }

            // 1000 gold for 10 crystals, then one short of the price: refused, nothing sent.
            menu.ButtonGoldAdd.Click();
            shop.ShopResource.Icons[0].GetComponent<UIButton>().Click();
            Assert.True(Received((int)EServerMsgId.LC_SHOP_BUY));
            // 119 crystals minus 10 for the gold pack leaves 109.
            Assert.Equal(109, town.CrystalNumber);
            int gold = town.GoldStockTotal;
            // The 1000 gold granted lifts the stock above 1500.
            Assert.True(gold > 1500);
            // A summon key for 100 crystals.
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            menu.ButtonShield.Click();
            // The summon key is the icon named Goods3. Its 100 crystals leave 9.
            shop.ShopShield.Icons.Single(i => i.name == "Goods3").GetComponent<UIButton>().Click();
            Assert.True(Received((int)EServerMsgId.LC_SHOP_BUY, 2));
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            menu.ButtonGoldAdd.Click();
            // 9 crystals are one short of the 10 price, so the get-crystal window opens and gold
            // stays as it was.
            shop.ShopResource.Icons[0].GetComponent<UIButton>().Click();
            Assert.True(TestGame.Panel<GuiController>(EUiPanel.WindowGetCrystal).gameObject.activeSelf);
            Assert.Equal(gold, town.GoldStockTotal);
            EngineHost.Frames(5);
            // Still exactly two buy messages after 5 more frames, so the refused buy sent nothing.
            Assert.Equal(2, mGame.Count((int)EServerMsgId.LC_SHOP_BUY));
            // The server agrees: 119 - 10 - 100 = 9.
            Assert.Equal(9, mGame.Server.Currency("crystal"));

            // The server keeps what was bought: the summon panel shows the key after a restart.
            mGame.Restart();
            // A restart builds a new town object, so the reference is fetched again.
            town = GameApp.GameWorld.PlayerTown;
            Assert.Equal(9, town.CrystalNumber);
            Assert.Equal(gold, town.GoldStockTotal);
            // The restarted game opens the day's event panel again, so it is closed before the
            // menu is used.
            CloseTheDaysEvents();
            Assert.True(Menu().ButtonHeroSummon.Click());
            HeroSummonController summon = TestGame.Panel<HeroSummonController>(EUiPanel.HeroSummon);
            Assert.True(TestGame.Wait(() => summon.IsOpen));
            // The summon panel shows the one key bought before the restart.
            Assert.Equal("1", summon.LabelKeys[0].text);
            NoErrors();
        }

        [Fact]
        public void GiftCodeOfAWrongFormatIsRefusedBeforeSendingAndAValidOneIsSent()
        {
            // The server holds a gift code.
            StartGame(g => g.Server.AddCdkey("abcd2345"));
            // The notice is the GuildOneButton panel, read through WindowOneButtonController for
            // its Attribute key.
            WindowOneButtonController notice = TestGame.Panel<WindowOneButtonController>(EUiPanel.GuildOneButton);
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");
            SettingController setting = TestGame.Panel<SettingController>(EUiPanel.Setting);

            // Each of these codes must be refused by the client with GiftCodeRet1, and the count
            // after the loop proves none reached the server.
            foreach (string code in new[] { "", "abc2345", "abcdefgh2345z", "abcdefgo", "abcd-fgh" })
            {
                setting.InputGiftCertificates.value = code;
                setting.ButtonGiftCertificates.Click();
                // 70 frames give the notice time to open after the click.
                EngineHost.Frames(70);
                Assert.True(notice.IsOpen);
                Assert.Equal("GiftCodeRet1", notice.Attribute.String("Key"));
                Assert.True(notice.ButtonOK.Click());
                Assert.False(notice.IsOpen);
            }
            Assert.Equal(0, mGame.Count(GameServer.CLAIM_CDKEY_ID));
            // With the notice closed the back key goes to the settings beneath it; they open again.
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            Assert.False(setting.IsOpen);
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");

            // This code differs from the one the server holds only in letter case, and the claim
            // still succeeds with one message sent.
            setting.InputGiftCertificates.value = "ABCD2345";
            setting.ButtonGiftCertificates.Click();
            Assert.True(TestGame.Wait(() => notice.IsOpen));
            Assert.Equal("GiftCodeRet0", notice.Attribute.String("Key"));
            Assert.Equal(1, mGame.Count(GameServer.CLAIM_CDKEY_ID));
        }

        [Fact]
        public void CountryFlagIsChosenOnceAndAccountBindingIsRefused()
        {
            StartGame();
            GuiController notice = TestGame.Panel<GuiController>(EUiPanel.GuildOneButton);
            GuiController refused = TestGame.Panel<GuiController>(EUiPanel.WindowOneButton);
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");
            SettingController setting = TestGame.Panel<SettingController>(EUiPanel.Setting);

            // Signing in to a store account is not available: a notice, nothing bound.
            setting.ButtonGPGSLogin.Click();
            // The refusal opens the WindowOneButton panel, and the saved LoginGP stays 0.
            Assert.True(refused.gameObject.activeSelf);
            Assert.Equal(0, LocalSaved.Instance.LoginGP);

            setting.CountryFlagButton.Click();
            Assert.True(setting.CountryListObj.activeSelf);
            EngineHost.Frame();
            // Turning on the US toggle in the country list opens the two-button confirm window.
            setting.TableContryList.transform.Find("US").GetComponent<UIToggle>().value = true;
            Assert.True(setting.WindowTwoButton.activeSelf);
            setting.ComfireButton.Click();
            // Confirming saves the flag locally and sends one UPDATE_COUNTRY message.
            Assert.Equal(840, LocalSaved.Instance.Flag);
            Assert.True(TestGame.Wait(() => mGame.Count(GameServer.UPDATE_COUNTRY_ID) == 1));

            // A second change is refused.
            setting.CountryFlagButton.Click();
            // The second press is refused through the GuildOneButton notice with the
            // FlagChangeUI_Failed key.
            Assert.Equal("FlagChangeUI_Failed", notice.Attribute.String("Key"));
        }

        [Fact]
        public void MainHudShowsTheTownsFiguresAndBadges()
        {
            // The server holds the day's quests with the second reward tier reached and not taken.
            Town town = StartGame(g => g.Server.SetState("daily_quests", "{\"quests\":[1,2,3,4],\"status\":\"2,1,0;1,1000;2,10;3,3;4,2\"}"));
            MainMenuController menu = Menu();

            Assert.Equal(town.NickName, menu.PlayerName.text);
            Assert.Equal(town.PlayerLevel.ToString(), menu.Level.text);
            // The figures count up to the town's amounts.
            TestGame.Wait(() => menu.CrystalValue.text == town.CrystalNumber.ToString() && menu.GoldValue.text == town.GoldStockTotal.ToString());
            // The wait's result is not asserted. These checks report which figure fell short if
            // one did.
            Assert.Equal(town.CrystalNumber.ToString(), menu.CrystalValue.text);
            Assert.Equal(town.GoldStockTotal.ToString(), menu.GoldValue.text);
            // The builder figure reads as workers over maximum workers.
            Assert.Equal(town.WorkerNumber + "/" + town.WorkerMaxNumber, menu.BuilderValue.text);
            // The day's unclaimed reward counts as a mail.
            Assert.False(GameApp.GameWorld.mDaily.mIsGet);
            Assert.True(menu.MailNew.activeSelf);
            Assert.Equal("1", menu.MailNewPoint.text);
            // Daily finish points arrive some frames after load. One more frame lets the badge
            // refresh.
            Assert.True(TestGame.Wait(() => GameApp.DailyQuestSystem.mFinishPoint > 0));
            EngineHost.Frames(1);
            // The achievement badge shows the sum of unreceived achievement points, task points
            // and daily quest points.
            int points = GameApp.AchievementSystem.mUnReceivePoint + GameApp.TaskSystem.mFinishPoint + GameApp.DailyQuestSystem.mFinishPoint;
            Assert.True(menu.AchievementNew.activeSelf);
            Assert.Equal(points.ToString(), menu.AchievementNewPoint.text);
            NoErrors();
        }

        [Fact]
        public void GuildIsRecommendedOnceAfterItsDelay()
        {
            StartGame();
            MainMenuController menu = Menu();
            Assert.False(menu.guildJoinInvitation.gameObject.activeSelf);
            // At 29 s no recommendation has been asked for. After 2 s more one arrives, so the
            // delay falls between these times.
            EngineHost.Frame(29f);
            Assert.Equal(0, mGame.Count((int)EServerMsgId.GC_GUILD_RECOMMEND));
            EngineHost.Frame(2f);
            // The server recommends one of its guilds.
            Assert.True(TestGame.Wait(() => menu.guildJoinInvitation.guildId > 300));
            Assert.True(menu.guildJoinInvitation.gameObject.activeSelf);
            // CouldRecommendGuild turns false after the one recommendation.
            Assert.False(GameApp.CouldRecommendGuild);

            // No more are asked for.
            EngineHost.Frame(31f);
            EngineHost.Frames(5);
            Assert.Equal(1, mGame.Count((int)EServerMsgId.GC_GUILD_RECOMMEND));
            NoErrors();
        }

        [Fact]
        public void BannerRotatesFromTheNoticeToTheWelfareOffersAndBack()
        {
            StartGame();
            MainMenuController menu = Menu();
            // The server's bulletin shows its countdown; its welfare offers hide it.
            Assert.True(TestGame.Wait(() => GameApp.ActivitiesSystem.ActivityInfo != null && WelfareManager.Ins.mWelfareEnableList.Count > 0));
            // Welfare types 1, 2 and 3 are enabled, in that order.
            Assert.Equal(new[] { 1, 2, 3 }, WelfareManager.Ins.mWelfareEnableList.Select(w => w.WelfareType));
            List<bool> countdown = new List<bool>();
            // The first frame is 1/30 s, then four steps of 5 s. After each step the test records
            // whether the countdown shows.
            foreach (float dt in new[] { 1f / 30f, 5f, 5f, 5f, 5f })
            {
                EngineHost.Frame(dt);
                countdown.Add(menu.EventTimeLeft.gameObject.activeSelf);
            }
            // The notice, the first-pay offer without a countdown, the two timed offers, the notice.
            Assert.Equal(new[] { true, false, true, true, true }, countdown);
            Assert.True(menu.TextureEvent.gameObject.activeSelf);
            NoErrors();
        }
    }
}
