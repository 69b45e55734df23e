/*
 * Wraps IAPController's static purchase state. buy stores the result callback and starts a store
 * purchase. confirmBuyProduct later closes the pending transaction and reports revenue to Adjust
 * and, for the product in progress, to GameAnalytics. isIAPEnable must be true before the other
 * calls, which dereference the controller.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace zalsatra
{
    public class IAPManager
    {
        // 判断设备是否支持IAP
        public static bool isIAPEnable()
        {
            if (IAPController.m_Controller != null)
            {
                return true;
            }

            return false;
        }

        public static void buy(string id, string payload, string orderId, IAPController.IAPResultDelegate cb)
        {
            // The callback is static, so a later buy replaces the callback of any purchase still
            // pending.
            IAPController.IAPResultCallBack = cb;
            IAPController.m_Controller.InitiatePurchase(IAPController.m_Controller.products.WithID(id), payload);
        }

        // 确认对某个产品进行购买
        public static void confirmBuyProduct(string id = null)
        {
            Product product = null;
            // With no id, the product currently being processed is confirmed.
            if (id != null)
            {
                Debug.Log("confirmBuyProduct : " + id);
                product = IAPController.m_Controller.products.WithID(id);
            }
            else
            {
                Debug.Log("confirmBuyProduct : " + IAPController.m_currentProcessProduct.definition.id);
                product = IAPController.m_currentProcessProduct;
            }

            IAPController.m_Controller.ConfirmPendingPurchase(product);

            var testEvent = new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN"); // Create event object by passing event token.
            var locaPrice = (double)product.metadata.localizedPrice;
            Debug.Log("localizedPrice = " + locaPrice);

            testEvent.setRevenue(locaPrice, product.metadata.isoCurrencyCode);

            com.adjust.sdk.Adjust.trackEvent(testEvent);

            if (product == IAPController.m_currentProcessProduct)
            {
                var receipt = product.receipt;
                var currency = product.metadata.isoCurrencyCode;
                // The price is sent in cents, so 4.99 becomes 499.
                var cent = decimal.ToInt32(product.metadata.localizedPrice * 100);

                // The receipt's Payload is itself JSON holding the Android purchase data and
                // signature.
                Receipt json = JsonUtility.FromJson<Receipt>(receipt);
                PayloadAndroid android = JsonUtility.FromJson<PayloadAndroid>(json.Payload);
                GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currency, cent, product.definition.type.ToString(), product.definition.id, "shop", android.json, android.signature);
            }

        }

        // 获取商品列表
        public static Product[] getProductsInfo()
        {
           return IAPController.m_Controller.products.all;
        }
    }
}
