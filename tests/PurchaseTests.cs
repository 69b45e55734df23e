using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class PurchaseTests : IDisposable
    {
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        private GameServer mServer;

        public PurchaseTests()
        {
            EngineHost.Reset();
            Directory.CreateDirectory(mFolder);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", mFolder);
            IAPController.TestCloseStore();
        }

        public void Dispose()
        {
            IAPController.TestCloseStore();
            if (mServer != null)
            {
                mServer.Dispose();
            }
        }

        // Starts the game against the server stand-in and runs it until the town is loaded.
        private void StartGame()
        {
            mServer = new GameServer(0, null, Path.Combine(mFolder, "account.state.json"));
            mServer.Start();
            string list = Path.Combine(mFolder, "ServerList.json");
            File.WriteAllText(list, "{\"servers\":[{\"serverId\":1,\"name\":\"Local\",\"serverIp\":\"127.0.0.1\",\"serverPort\":" + mServer.Port + ",\"status\":3}]}");
            CommonSettings.ServerListUrl = new Uri(list).AbsoluteUri;
            CommonSettings.IP = "127.0.0.1";
            CommonSettings.Port = mServer.Port;
            GameScene.Load();
            LoadingController loading = GameScene.UiRoot.transform.Find("Loading").GetComponent<LoadingController>();
            EngineHost.RunUntil(() => loading.m_button_start.gameObject.activeInHierarchy && GameApp.ResLoader.Progress == 1f, 300);
            loading.m_button_start.Click();
            EngineHost.RunUntil(() => loading.m_button_guest.gameObject.activeInHierarchy, 600);
            loading.m_button_guest.Click();
            // Connected, data loaded and logged in (the town itself is the login area's part).
            Assert.True(EngineHost.RunUntil(() => GameApp.ResLoader.Progress == 1f && mServer.Requests.Contains(GameServer.PLATFORM_LOGIN_ID), 3000), string.Join(",", mServer.Requests));
            EngineHost.Frames(5);
        }

        private bool Received(int id, int count = 1)
        {
            return EngineHost.RunUntil(() => mServer.Requests.Count(r => r == id) >= count, 200);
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
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ServerConfirmedPurchaseIsAppliedOnceAndAReplayedReceiptIsRefused()
        {
            StartGame();
            IAPController.TestOpenStore(true, StoreProduct("com.game.crystal1"));
            GameApp.InitPayment();

            GameApp.Pay.CreatePayOrder(1);
            Assert.True(EngineHost.RunUntil(() => IAPController.TestConfirmed.Count == 1, 300));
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
            Assert.Empty(EngineHost.Exceptions);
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
    }
}
