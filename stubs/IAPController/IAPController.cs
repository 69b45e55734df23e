// Stand-in for the store SDK bridge: the store is never initialised and every purchase is unpaid; only a test's own call (TestOpenStore) opens a store, which pays only when the test says so.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController
{
    public delegate void IAPInitDelegate(bool result);

    public delegate void IAPResultDelegate(bool result, string id, string data);

    /// <summary>
    /// The initialised store; null while the store is not available, which is always, unless a
    /// test opened one.
    /// </summary>
    public static IStoreController m_Controller;

    /// <summary>
    /// The product of the purchase last answered by the store.
    /// </summary>
    public static Product m_currentProcessProduct;

    /// <summary>
    /// The store's transaction id of the last purchase; empty before any.
    /// </summary>
    public static string m_lastTransactionOrderID = string.Empty;

    /// <summary>
    /// Receives the result of each purchase: paid or not, the store id and the receipt.
    /// </summary>
    public static IAPResultDelegate IAPResultCallBack;

    private static TestStore msTestStore;

    /// <summary>
    /// Starts the store: the result callback is kept, and the init callback answers whether a store
    /// is available (never, unless a test opened one).
    /// </summary>
    public void init(IAPInitDelegate initCallBack, IAPResultDelegate resultCallBack)
    {
        IAPResultCallBack = resultCallBack;
        m_Controller = msTestStore;
        bool ready = m_Controller != null;
        Debug.Log("IAPController.init: " + (ready ? "store ready" : "store not available"));
        if (initCallBack != null)
        {
            initCallBack(ready);
        }
    }

    /// <summary>
    /// Test hook: opens a store selling these products. With pays false every purchase is
    /// answered unpaid; with pays true it is answered paid with a receipt carrying the payload the
    /// game passed (the server's), as a store would.
    /// </summary>
    public static void TestOpenStore(bool pays, params Product[] products)
    {
        msTestStore = new TestStore(pays, products);
        m_Controller = msTestStore;
    }

    /// <summary>
    /// Test hook: closes the store again, back to never initialised and unpaid.
    /// </summary>
    public static void TestCloseStore()
    {
        msTestStore = null;
        m_Controller = null;
        m_currentProcessProduct = null;
        m_lastTransactionOrderID = string.Empty;
        IAPResultCallBack = null;
    }

    /// <summary>
    /// The store ids of the purchases confirmed to the store so far (test store only).
    /// </summary>
    public static List<string> TestConfirmed
    {
        get { return msTestStore == null ? new List<string>() : msTestStore.Confirmed; }
    }

    private class TestStore : IStoreController
    {
        private readonly bool mPays;
        private readonly ProductCollection mProducts;
        private int mTransactions;
        public readonly List<string> Confirmed = new List<string>();

        public TestStore(bool pays, Product[] products)
        {
            mPays = pays;
            mProducts = new ProductCollection(products);
        }

        public ProductCollection products
        {
            get { return mProducts; }
        }

        public void InitiatePurchase(Product product, string payload)
        {
            IAPResultDelegate callBack = IAPResultCallBack;
            if (product == null)
            {
                Debug.Log("IAPController: unknown product");
                if (callBack != null)
                {
                    callBack(false, string.Empty, string.Empty);
                }
                return;
            }

            if (!mPays)
            {
                Debug.Log("IAPController: purchase of " + product.definition.id + " not paid");
                if (callBack != null)
                {
                    callBack(false, product.definition.id, string.Empty);
                }
                return;
            }

            ++mTransactions;
            string transaction = "TEST." + mTransactions;
            string purchase = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "orderId", transaction },
                { "productId", product.definition.id },
                { "developerPayload", payload ?? string.Empty },
                { "purchaseToken", "token." + transaction },
            });
            string android = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "json", purchase },
                { "signature", string.Empty },
            });
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", "GooglePlay" },
                { "TransactionID", transaction },
                { "Payload", android },
            });
            product.transactionID = transaction;
            m_currentProcessProduct = product;
            m_lastTransactionOrderID = transaction;
            Debug.Log("IAPController: purchase of " + product.definition.id + " paid, " + transaction);
            if (callBack != null)
            {
                callBack(true, product.definition.id, product.receipt);
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (product == null)
            {
                return;
            }
            Debug.Log("IAPController: confirmed " + product.definition.id);
            Confirmed.Add(product.definition.id);
        }
    }
}
