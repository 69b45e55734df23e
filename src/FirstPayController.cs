using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first-pay window: one FirstPayIcon card, cloned from IconModel, for each offer of the
/// first-pay welfare (WelfareManager.SC_pay_ids); a card buys its product through the game's pay
/// path, and a bought one has no buy button.
/// </summary>
public class FirstPayController : GuiController
{
    public FirstPayIcon IconModel;
    public UIButton ButtonClose;

    public readonly List<FirstPayIcon> Icons = new List<FirstPayIcon>();

    void Start()
    {
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        IconModel.gameObject.SetActive(false);
        GameGui.ClearChildren(Icons);
        WelfareManager welfare = WelfareManager.Ins;
        if (welfare.mWelfareTemplate_1 == null)
        {
            return;
        }
        List<string> bought = new List<string>((welfare.m_w_1_payed ?? string.Empty).Split(','));
        foreach (string id in welfare.SC_pay_ids)
        {
            PayTemplate template = PayTemplate.GetTemplate(int.Parse(id));
            if (template == null)
            {
                continue;
            }
            FirstPayIcon icon = GameGui.CloneChildren(IconModel);
            icon.name = "FirstPay" + id;
            icon.Init(template, OnClickBuy);
            icon.button_buy.gameObject.SetActive(!bought.Contains(id));
            Icons.Add(icon);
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

    private void OnClickBuy(PayTemplate template)
    {
        GameApp.Pay.CreatePayOrder(template.TemplateID);
    }

    private void OnClickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.FirstPay);
    }
}
