using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The month card panel: one row per card of MonthCardTemplate, each either on sale (buy button)
/// or owned (days left and the daily reward button, or the time to the next reward).
/// </summary>
public class MonthCardsController : GuiController
{
    public List<UIButton> ButtonBuy = new List<UIButton>();
    public List<UIButton> ButtonReceive = new List<UIButton>();
    public List<UILabel> LabelLeftDay = new List<UILabel>();
    public List<UILabel> LabelNextTime = new List<UILabel>();

    /// <summary>
    /// Card id of each row: row i shows card i + 1.
    /// </summary>
    int CardId(int row)
    {
        return row + 1;
    }

    void Start()
    {
        for (int i = 0; i < ButtonBuy.Count; i++)
        {
            int row = i;
            ButtonBuy[i].onClick.Add(new EventDelegate(() => OnClickBuy(row)));
        }
        for (int i = 0; i < ButtonReceive.Count; i++)
        {
            int row = i;
            ButtonReceive[i].onClick.Add(new EventDelegate(() => OnClickReceive(row)));
        }
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        RefreshStatus();
    }

    public override void PresentData(float elapsed)
    {
        for (int i = 0; i < LabelNextTime.Count; i++)
        {
            MonthCard card = MonthCardManager.Ins.Get(CardId(i));
            if (card != null && card.next_time_left > 0)
            {
                LabelNextTime[i].text = GameWorld.GetTimeString(card.next_time_left, false);
            }
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MonthCards);
        return true;
    }

    /// <summary>
    /// Shows for each card whether it can be bought, or its days left and whether today's reward
    /// is still to be received.
    /// </summary>
    public void RefreshStatus()
    {
        MonthCardManager.Ins.RefreshTime();
        for (int i = 0; i < ButtonBuy.Count; i++)
        {
            MonthCard card = MonthCardManager.Ins.Get(CardId(i));
            bool owned = card != null;
            ButtonBuy[i].gameObject.SetActive(!owned);
            if (i < ButtonReceive.Count)
            {
                ButtonReceive[i].gameObject.SetActive(owned && card.next_time_left <= 0);
            }
            if (i < LabelLeftDay.Count)
            {
                LabelLeftDay[i].text = owned ? card.left_day.ToString() : string.Empty;
            }
            if (i < LabelNextTime.Count)
            {
                LabelNextTime[i].gameObject.SetActive(owned && card.next_time_left > 0);
            }
        }
    }

    /// <summary>
    /// Orders the pay product that carries this card; the card comes only with the server's
    /// payment confirmation.
    /// </summary>
    void OnClickBuy(int row)
    {
        foreach (PayTemplate template in PayTemplate.msTemplates.Values)
        {
            if (template.MonthCardId == CardId(row) && template.PurchaseType == (int)CommonSettings.ServerType)
            {
                GameApp.Pay.CreatePayOrder(template.TemplateID);
                return;
            }
        }
    }

    /// <summary>
    /// A card's reward can be received once a day; a second click the same day is refused.
    /// </summary>
    void OnClickReceive(int row)
    {
        MonthCard card = MonthCardManager.Ins.Get(CardId(row));
        if (card == null || card.next_time_left > 0)
        {
            return;
        }
        card.Receive();
        RefreshStatus();
    }
}
