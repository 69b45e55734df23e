/*
 * Handles in-app purchases between the store bridge, the game server and the UI. CreatePayOrder
 * remembers the template id, and OnCreatePayOrder passes the server's payload and order id to
 * ThridManager.buyItem. OnPayResult, registered in Start, sends the receipt to the server, and
 * OnPayProduct acts on the verdict: it confirms with the store, grants goods and shows the result.
 * Crystal grants are polled through CheckCrystalQuery and ReceiveGetCrystal. WindowProductback
 * gets Result 0 on failure, 1 for crystals and 2 for other products.
 */
using System;
using Sproto;
using SprotoType;
using GameAnalyticsSDK;
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using zalsatra;

public class Pay : MonoBehaviour
{
    public PayTemplate PurchaseProduct;
    private bool mIsSupposePurchase;
    public bool mIsReceivePayCheck = false;
    int m_pre_paytemplate_id = 0;
    private string mPublishKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY"; 
    private void Start()
    {
        // OnPayResult is reached only through this delegate, so results are handled only after
        // Start has run.
        ThridManager.Ins.onPayResult = OnPayResult;
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    public void PurchaseIMC( )
    {
        GameApp.GameWorld.mIsPaying = true;
        Debug.Log("PurchaseIMC id:" + PurchaseProduct.ProductId);
        // The waiting curtain opened here is closed by the failure paths or by ReceiveGetCrystal
        // once crystals arrive.
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
    }
    /// <summary>
    /// 购买商品回调
    /// </summary>
    private void PurchaseCallBack(int code)
    {
        bool isSuccess = code == (int)PayReturn.PayReturn_Success;
        if (isSuccess)
        {
            GameApp.ActivitiesSystem.PurchaseComplete(PurchaseProduct);
            StartCoroutine(CheckCrystalQuery(0));
            // Splitting on the currency codes and stripping spaces turns "USD 4.99" into "4.99",
            // which parses as 4.99; a failed parse only logs.
            string[] strs = PurchaseProduct.Price.Split(new string[] { "USD", "KRW" }, StringSplitOptions.RemoveEmptyEntries);
            var str = strs[0].Replace(" ", string.Empty);
            float dollorAmount = 0;
            if (!float.TryParse(str, out dollorAmount))
            {
                Debug.LogError("Parse price failed:" + str);
            }
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            var dic = new XTable();
            dic["Result"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback,dic);
        }
    }
    /// <summary>
    /// 接受服务器返回水晶数
    /// </summary>
    /// <param name="number"></param>
    public void ReceiveGetCrystal(int number)
    {
        if (number > 0)
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, number, true, "IAP");
            var dic = new XTable();
            dic["Result"] = 1;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback,dic);
        }
        else
        {
            // A reply of zero or less schedules another query three seconds later, and this
            // repeats until a positive amount arrives.
            StartCoroutine(CheckCrystalQuery(3));
        }
    }
    /// <summary>
    /// 查询水晶数
    /// </summary>
    public IEnumerator CheckCrystalQuery(int time)
    {
        yield return new WaitForSeconds(time);
        GameApp.SendToServer(null, (int)EServerMsgId.LC_ORDER_QUERY);
    }
    /// <summary>
    /// 购买商品調用MSDK
    /// </summary>
    public void PurchaseMSDK( )
    {
        GameApp.GameWorld.mIsPaying = true;
        Debug.Log("PurchaseMSDK id:" + PurchaseProduct.ProductId);
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
    }
    /// <summary>
    /// 商品购买返回
    /// </summary>
    private void PurchaseMsdkCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            GameApp.ActivitiesSystem.PurchaseComplete(PurchaseProduct);
            StartCoroutine(CheckCrystalQuery(0));
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            var dic = new XTable();
            dic["Result"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback, dic);
        }
    }

    public void CreatePayOrder(int paytemplate_id)
    {
        GameApp.SendToServer(new CreatePayOrder.request
        {
            product_id = paytemplate_id+"",
        },(int)EServerMsgId.LC_CREATE_PAY_ORDER);
        // Only one pending id is held; a second call before OnCreatePayOrder replaces it, and the
        // store is then asked for the later product.
        m_pre_paytemplate_id = paytemplate_id;
    }

    //FOR google payment 
    public void OnCreatePayOrder(SprotoTypeBase body)
    {
        CreatePayOrder.response ret = (CreatePayOrder.response)body;
        // The product comes from the id remembered by the latest CreatePayOrder call, not from
        // anything in the response.
        string ItemTemplateID = global::PayTemplate.GetTemplate(m_pre_paytemplate_id).ProductId;
        string payload = ret.payload;
        string order_id = ret.order_id;
        ThridManager.Ins.buyItem(ItemTemplateID, payload, order_id);
    }

    private void OnPayResult(bool result, int paytemplate_id,string data)
    {
        if (result)
        {
            // The receipt goes to the server for checking; goods are granted only later, in
            // OnPayProduct.
            GameApp.SendToServer(new PayProduct.request
            {
                product_id = paytemplate_id + "",
                receipt = data
            }, (int)EServerMsgId.LC_GOOGLE_PAY_PODUCT);
            
            string product_id = global::PayTemplate.GetTemplate(paytemplate_id).ProductId;
            Product[] productList = IAPManager.getProductsInfo();
            foreach (Product product in productList)
            {
                if (product_id.Equals(product.definition.id))
                {
                    int itemCount = 0;
                    PayTemplate tempPayTemplate = PayTemplate.ProductIdDic[product_id];
                    // Item count for analytics: a crystal pack reports its crystal amount, and
                    // month cards and all other types report 1.
                    switch(tempPayTemplate.PayProductType){
                        case EPayProductType.MonthCard:
                            itemCount = 1;
                            break;
                        case EPayProductType.Crystal:
                            itemCount = tempPayTemplate.Crystal;
                            break;
                        default: 
                            itemCount = 1;
                            break;
                    }

                    TDGAVirtualCurrency.OnChargeRequest(IAPController.m_lastTransactionOrderID,
                        product.metadata.localizedTitle,
                        (double)product.metadata.localizedPrice,
                        product.metadata.isoCurrencyCode,
                        itemCount,
                        "googleplay");
                }
            }
        }
        else
        {
            // HasPurchase is reset here and in OnPayProduct's code 0 and 1 branches, but not for
            // other codes.
            ThridManager.Ins.HasPurchase = false;
        }
    }

    public void OnPayProduct(SprotoTypeBase body)
    {
        var param = (PayProductNotify.request)body;
        if (param.code == 0)
        {
            PayTemplate payTemplate = PayTemplate.GetTemplate(int.Parse(param.product_id));

            // Code 0 is success: the store purchase is confirmed before goods are granted, and
            // crystals are queried at once.
            ThridManager.Ins.confirmBuyProduct(payTemplate.ProductId);
            GameApp.ActivitiesSystem.PurchaseComplete(payTemplate);
            StartCoroutine(CheckCrystalQuery(0));

            if (payTemplate.MonthCardId > 0) {
                MonthCardManager.Ins.OnPruchase(payTemplate);
                var dic1 = new XTable();
                dic1["Msg"] = "PaySuccess";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, dic1);
            } else {
                var dic = new XTable();
                dic["Result"] = 2;
                GameApp.GameGui.OpenUI(EUiPanel.WindowProductback,dic);
            }
            //重置购买状态
            ThridManager.Ins.HasPurchase = false;
            WelfareManager.Ins.OnPayed();

            TDGAVirtualCurrency.OnChargeSuccess(IAPController
                .m_lastTransactionOrderID);

            //GA数据
            GameAnalytics.NewDesignEvent(string.Format("s{0:00}:pay_price:{1}",
                LocalSaved.Instance.ServerId,
                payTemplate.GAPrice));
            // Both events pad the server id to two digits: server 7 with PayId 12 gives
            // "s07:pay_id:12".
            GameAnalytics.NewDesignEvent(string.Format("s{0:00}:pay_id:{1}",
                LocalSaved.Instance.ServerId,
                payTemplate.PayId));
        }
        else if (param.code == 1)//重复订单并且返回product
        {
            // Code 1 is a duplicate order: the purchase is confirmed again when the server names
            // the product, but nothing is granted and no window opens.
            UnityEngine.Debug.Log("OnPayProduct : 重复订单");

            if (param.HasProduct_id)
            {
                PayTemplate payTemplate = PayTemplate.GetTemplate(int.Parse(param.product_id));
                ThridManager.Ins.confirmBuyProduct(payTemplate.ProductId); 
            }
            ThridManager.Ins.HasPurchase = false;
        }
        else
        {
            if (param.code == 2) {
                UnityEngine.Debug.Log("OnPayProduct : 校验失败");
            }
            else if (param.code == -1) {
                UnityEngine.Debug.Log("OnPayProduct : token过期");
            }
            else if (param.code == -2) {
                UnityEngine.Debug.Log("OnPayProduct : 没有透参");
            }

            // Every other code, whether logged or not, shows the failure window.
            var dic = new XTable();
            dic["Result"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback,dic);//订单校验失败
        }
    }
}
