/*
 * Lazily created singleton holding the player's welfare, or gift offer, state. RequestWelfare asks
 * the server for the state. ResponseWelfare stores the purchase fields, rebuilds the active offers
 * from WelfareTemplate through loadData and refreshes or closes the related panels. Update
 * requests again when a timed offer expires, but not while a request is outstanding. loadData
 * parses each enabled template's Configs text by offer type and starts image downloads. LoadImage
 * hands the textures to callers either at once or when the download completes.
 */
using UnityEngine;
using System.Collections.Generic;
using SprotoType;

public class WelfareManager
{
    /// <summary>
    /// Created on the first access to Ins.
    /// </summary>
    private static WelfareManager _ins;
    public static WelfareManager Ins 
    {
        get
        {
            if (_ins == null)
            {
                _ins = new WelfareManager();
            }
            return _ins;
        }
    }

    public string m_w_1_payed;                  //钻石礼包是否购买
    public List<string> m_w_2_payed;            //新手礼包是否购买
    public int m_w_3_exp;                       //仙境礼包----剩余时间
    public int m_w_4_exp;                       //远景礼包----剩余时间
    public List<string> m_w_5_ids;              //超值礼包----活动的productid
    public List<string> m_w_5_payed;            //超值礼包----购买状态
    public int m_w_5_refresh_time;              //超值礼包----下次刷新的时间
    public List<string> m_w_5_next_ids;         //超值礼包----下次和本次购买信息的productid，两个字段一样不影响客户端逻辑，因为客户端的两个字段是分开处理的

    /// <summary>
    /// Downloaded textures keyed by image name; the first texture stored for a name is kept.
    /// </summary>
    private Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();
    /// <summary>
    /// At most one waiting callback per image name; it is called and removed when that image
    /// arrives.
    /// </summary>
    private Dictionary<string, System.Action<Texture2D>> imageLoadEvent = new Dictionary<string, System.Action<Texture2D>>();

    public List<WelfareTemplate> mWelfareEnableList = new List<WelfareTemplate>();

    /// <summary>
    /// True from RequestWelfare until ResponseWelfare. While it is set, Update sends no new
    /// request, so one expiry does not send a request every frame.
    /// </summary>
    private bool init_lisen;
    private int request_code;   //0: 最原始请求, 1: 支付成功后请求
    public bool load_over;

    private List<string> m_SC_pay_ids;  //首充礼包ID列表
    public WelfareTemplate mWelfareTemplate_1;
    private List<string> m_JR_pay_ids;  //今日特惠ID列表
    public WelfareTemplate mWelfareTemplate_2;
    private Dictionary<int, List<Item>> m_XSLC_items; //仙境充值道具
    public WelfareTemplate mWelfareTemplate_3;
    private Dictionary<int, List<Item>> m_YJLC_items; //远景充值道具
    public WelfareTemplate mWelfareTemplate_4;
    public WelfareTemplate mWelfareTemplate_5;

    public void RequestWelfare(int code = 0)
    {
        // Remembered until the response, which closes the pay panels only for code 1.
        request_code = code;
        SprotoType.GetWelfareState.request request = new SprotoType.GetWelfareState.request();
        GameApp.SendToServer(request, GameApp .EGAME_SC_REQ_WARTAG .REQ_GET_PAYMENT_WELFARE_STATE);
        init_lisen = true;
    }

    public void ResponseWelfare(SprotoType.GetWelfareState.response response)
    {
        m_w_1_payed = response.welfare_1_payed;
        m_w_2_payed = response.welfare_2_payed;
        m_w_3_exp = (int)response.welfare_3_exp;
        m_w_4_exp = (int)response.welfare_4_exp;
        m_w_5_ids = response.welfare_5_ids;
        m_w_5_payed = response.welfare_5_payed;
        m_w_5_refresh_time = (int)response.welfare_5_refresh_time;
        m_w_5_next_ids = response.welfare_5_next_ids;

        // The templates are rebuilt before the event panel refreshes, so its icons match the new
        // state.
        loadData();
        init_lisen = false;
        // The event panel, when open, lists the offers as they now stand.
        if (GameApp.GameGui.IsOpenUi(EUiPanel.Event))
        {
            ((EventController)GameApp.GameGui.GetUI(EUiPanel.Event)).RefreshIcon();
        }

        // Code 1 comes from OnPayed; after a payment the pay panels are closed.
        if (request_code == 1)
        {
            if (GameApp.GameGui.IsOpenUi(EUiPanel.EventPay)) GameApp.GameGui.CloseUI(EUiPanel.EventPay);
            if (GameApp.GameGui.IsOpenUi(EUiPanel.FirstPay)) GameApp.GameGui.CloseUI(EUiPanel.FirstPay);
            if (GameApp.GameGui.IsOpenUi(EUiPanel.GiftPay)) GameApp.GameGui.CloseUI(EUiPanel.GiftPay);
        }
        // Stays true after the first response; no code here resets it.
        load_over = true;
    }

    /// <summary>
    /// 定时 请求新手礼包和今日特惠状态更新
    /// </summary>
    public void Update()
    {
        if (init_lisen) return;

        bool result = false;
        // Types 2 and 3 trigger a request once their template stops being enabled at the current
        // time, and type 5 once its refresh time has passed. One request covers any of the three.
        if (mWelfareTemplate_2 != null && !mWelfareTemplate_2.IsEnable(GameApp.GameSystemTime))
        {
            result = true;
        }
        else if (mWelfareTemplate_3 != null && !mWelfareTemplate_3.IsEnable(GameApp.GameSystemTime))
        {
            result = true;
        }
        else if (mWelfareTemplate_5 != null && GameApp.GameSystemTime >= m_w_5_refresh_time)
        {
            result = true;
        }

        if (result)
        {
            RequestWelfare(0);  //请求刷新
        }
    }

    private void loadData()
    {
        // Everything is rebuilt from scratch, so an offer type with no matching template stays
        // null.
        mWelfareEnableList.Clear();

        mWelfareTemplate_1 = null;
        mWelfareTemplate_2 = null;
        mWelfareTemplate_3 = null;
        mWelfareTemplate_4 = null;
        mWelfareTemplate_5 = null;
        foreach (WelfareTemplate template in WelfareTemplate.msTemplates.Values)
        {
            if (template.ClientType != (int)CommonSettings.ServerType || !template.Enable)  //两个过滤条件: 1.是否属于当前平台, 2.是否开启
            {
                continue;
            }

            bool need_load = false;
            // Type 1 has no time check; types 2 and 3 also need IsEnable at the current time.
            if (template.WelfareType == 1) //钻石特惠礼包
            {
                m_SC_pay_ids = new List<string>();
                // Configs is a comma-separated list of product ids, so "a,b" yields two entries.
                string[] ids = template.Configs.Split(',');
                foreach (string id in ids)
                {
                    m_SC_pay_ids.Add(id);
                }

                mWelfareTemplate_1 = template;
                need_load = true;
                mWelfareEnableList.Add(mWelfareTemplate_1);
            }
            if (template.WelfareType == 2 && template.IsEnable(GameApp.GameSystemTime)) //新手礼包
            {
                m_JR_pay_ids = new List<string>();
                string[] ids = template.Configs.Split(',');
                foreach (string id in ids)
                {
                    m_JR_pay_ids.Add(id);
                }

                mWelfareTemplate_2 = template;
                need_load = true;
                mWelfareEnableList.Add(mWelfareTemplate_2);
            }
            if (template.WelfareType == 3 && template.IsEnable(GameApp.GameSystemTime)) //仙境礼包
            {
                m_XSLC_items = new Dictionary<int, List<Item>>();

                // Entries are separated by ';', and each one is payID followed by pairs of
                // numbers. For example, "1,10,5,11,2" maps key 1 to Item(10,5) and Item(11,2). A
                // non-numeric field makes int.Parse throw, and a repeated payID makes Add throw.
                string[] configs = template.Configs.Split(';');
                foreach (string config in configs)
                {
                    string[] ids = config.Split(',');
                    List<Item> items = new List<Item>();
                    int payID = int.Parse(ids[0]);
                    for (int i = 1; i < ids.Length; i += 2)
                    {
                        Item item = new Item(int.Parse(ids[i]), int.Parse(ids[i + 1]));
                        items.Add(item);
                    }
                    m_XSLC_items.Add(payID, items);
                }

                mWelfareTemplate_3 = template;
                need_load = true;
                mWelfareEnableList.Add(mWelfareTemplate_3);
            }
            // Type 4 is parsed like type 3 but without the time check, and it is not added to
            // mWelfareEnableList.
            if (template.WelfareType == 4) //远景礼包
            {
                m_YJLC_items = new Dictionary<int, List<Item>>();

                string[] configs = template.Configs.Split(';');
                foreach (string config in configs)
                {
                    string[] ids = config.Split(',');
                    List<Item> items = new List<Item>();
                    int payID = int.Parse(ids[0]);
                    for (int i = 1; i < ids.Length; i += 2)
                    {
                        Item item = new Item(int.Parse(ids[i]), int.Parse(ids[i + 1]));
                        items.Add(item);
                    }
                    m_YJLC_items.Add(payID, items);
                }

                mWelfareTemplate_4 = template;
                need_load = true;
            }
            if (template.WelfareType == 5)  //超值礼包
            {
                mWelfareTemplate_5 = template;
                need_load = true;
                mWelfareEnableList.Add(mWelfareTemplate_5);
            }

            // Both the big and small images of every matched template are loaded by URL, from the
            // resource loader or by download.
            if (need_load)  //图片下载及加载
            {
                GameApp.ResLoader.LoadOrDownloadResource(CommonSettings.ActivityImageUrl + template.BigImage, Res.ResType.Texture, true, (Res res) =>
                {
                    if (res != null)
                    {
                        // Only the first result for a name is stored; a pending LoadImage callback
                        // receives it and is then removed.
                        if (!images.ContainsKey(template.BigImage))
                        {
                            images.Add(template.BigImage, res.LoadRes<Texture2D>());
                            if (imageLoadEvent.ContainsKey(template.BigImage))
                            {
                                imageLoadEvent[template.BigImage](images[template.BigImage]);
                                imageLoadEvent.Remove(template.BigImage);
                            }
                        }
                    }
                });
                GameApp.ResLoader.LoadOrDownloadResource(CommonSettings.ActivityImageUrl + template.SmallImage, Res.ResType.Texture, true, (Res res) =>
                {
                    if (res != null)
                    {
                        if (!images.ContainsKey(template.SmallImage))
                        {
                            var texture = res.LoadRes<Texture2D>();
                            // The small image is cached, and its waiter called, only when a
                            // texture was produced.
                            if (texture != null)
                            {
                                images.Add(template.SmallImage, texture);
                                if (imageLoadEvent.ContainsKey(template.SmallImage))
                                {
                                    imageLoadEvent[template.SmallImage](images[template.SmallImage]);
                                    imageLoadEvent.Remove(template.SmallImage);
                                }
                            }
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// These four properties run loadData on demand when nothing has been parsed yet, but they
    /// still return null when no matching template is enabled.
    /// </summary>
    public List<string> SC_pay_ids
    {
        get
        {
            if (m_SC_pay_ids == null)
            {
                loadData();
            }
            return m_SC_pay_ids;
        }
    }

    public List<string> JR_pay_ids
    {
        get
        {
            if (m_JR_pay_ids == null)
            {
                loadData();
            }
            return m_JR_pay_ids;
        }
    }

    public Dictionary<int, List<Item>> XSLC_items
    {
        get
        {
            if (m_XSLC_items == null)
            {
                loadData();
            }
            return m_XSLC_items;
        }
    }

    public Dictionary<int, List<Item>> YJLC_items
    {
        get
        {
            if (m_YJLC_items == null)
            {
                loadData();
            }
            return m_YJLC_items;
        }
    }

    public void LoadImage(string image, System.Action<Texture2D> onLoaded)
    {
        // A cached texture is delivered at once. Otherwise the callback waits for the download,
        // unless another callback for that image is already waiting, in which case this one is not
        // kept.
        if (images.ContainsKey(image))
        {
            onLoaded(images[image]);
        }
        else if (!imageLoadEvent.ContainsKey(image))
        {
            imageLoadEvent.Add(image, onLoaded);
        }
    }

    public void OnPayed()   //支付成功后请求，还用request 因为服务器要检测这个标识
    {
        RequestWelfare(1);
    }

    /// <summary>
    /// 是否显示免费领取进度
    /// </summary>
    /// <returns></returns>
    public bool IsShowPaymentScore()
    {
        if (CommonSettings.ServerType == EChannelType.WXHZ_Android || CommonSettings.ServerType == EChannelType.DTYX_Android)  //暂时屏蔽审核专用的包（应改动态配置）
        {
            return false;
        }

        // Shown when a type 3 or type 4 offer was loaded.
        if (mWelfareTemplate_3 != null || mWelfareTemplate_4 != null)
        {
            return true;
        }

        return false;
    }
}
