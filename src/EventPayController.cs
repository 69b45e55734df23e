using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event-pay window: a WelfareItemIcon row, cloned from ItemModel, for each pack of the
/// day's offers (WelfareManager.JR_pay_ids), sold out once bought; and a WelfareGiftIcon row,
/// cloned from GiftModel, for each free gift of the payment-score welfares (XSLC_items,
/// YJLC_items), whose key is the score it needs against the score reached.
/// </summary>
public class EventPayController : GuiController
{
    public WelfareItemIcon ItemModel;
    public WelfareGiftIcon GiftModel;
    public UIButton ButtonClose;

    public readonly List<WelfareItemIcon> Items = new List<WelfareItemIcon>();
    public readonly List<WelfareGiftIcon> Gifts = new List<WelfareGiftIcon>();

    void Start()
    {
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ItemModel.gameObject.SetActive(false);
        GiftModel.gameObject.SetActive(false);
        GameGui.ClearChildren(Items);
        GameGui.ClearChildren(Gifts);
        WelfareManager welfare = WelfareManager.Ins;
        if (welfare.mWelfareTemplate_2 != null)
        {
            foreach (string id in welfare.JR_pay_ids)
            {
                PayTemplate template = PayTemplate.GetTemplate(int.Parse(id));
                if (template == null)
                {
                    continue;
                }
                WelfareItemIcon item = GameGui.CloneChildren(ItemModel);
                item.name = "EventPay" + id;
                bool bought = welfare.m_w_2_payed != null && welfare.m_w_2_payed.Contains(id);
                item.Init(template.GetItems(), template, !bought, welfare.mWelfareTemplate_2.Discount);
                Items.Add(item);
            }
        }
        if (welfare.mWelfareTemplate_3 != null)
        {
            AddGifts(welfare.XSLC_items, welfare.m_w_3_exp);
        }
        if (welfare.mWelfareTemplate_4 != null)
        {
            AddGifts(welfare.YJLC_items, welfare.m_w_4_exp);
        }
    }

    private void AddGifts(Dictionary<int, List<Item>> gifts, int score)
    {
        foreach (KeyValuePair<int, List<Item>> gift in gifts)
        {
            WelfareGiftIcon icon = GameGui.CloneChildren(GiftModel);
            icon.name = "Gift" + gift.Key;
            icon.Init(gift.Value, gift.Key, score);
            Gifts.Add(icon);
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        OnClickClose();
        return true;
    }

    private void OnClickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.EventPay);
    }
}
