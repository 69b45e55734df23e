/*
 * Shows one welfare purchase offer: cloned item icons, a tip, the price, an optional payment
 * score, and a buy button that starts a pay order for the stored PayTemplate.
 */
using UnityEngine;
using System.Collections.Generic;

public class WelfareItemIcon : MonoBehaviour
{
	public ClientItemIcon icon_model;
	public UILabel label_tips;
	public UIButton button_buy;
	public UILabel label_price;
    public UILabel LabelPaymentScore;

	private PayTemplate mPayTemplate;
	private List<ClientItemIcon> icons = new List<ClientItemIcon>();

    // Use this for initialization
    void Start()
    {		
		button_buy.onClick.Add(new EventDelegate(OnclickBuy));

		icon_model.gameObject.SetActive(false);
	}

	/// <summary>
	/// Previous icons are cleared first, so Init can be called again for new data.
	/// </summary>
	public void Init(List<Item> items, PayTemplate payTemplate, bool canBuy, int discount, string tips = "welfare_sell_out")
	{
		mPayTemplate = payTemplate;
		GameGui.ClearChildren(icons);

		foreach(Item item in items)
		{
			ClientItemIcon icon = GameGui.CloneChildren<ClientItemIcon>(icon_model);
			// With a discount above 1, each icon gets a tag. For example, count 10 with discount 2
			// gives integer division 5, so the tag reads "5X200%". Otherwise the tag is null.
			icon.Init(item, discount > 1? (item.mCount / discount) + "X" + (discount * 100) + "%" : null);

			icons.Add(icon);
		}

		label_tips.text = Localization.Get(tips);
		button_buy.gameObject.SetActive(canBuy);
		// pPrice is used when it is non-empty; otherwise the plain Price is shown.
		label_price.text = mPayTemplate.pPrice.Length > 0? mPayTemplate.pPrice : mPayTemplate.Price;

        LabelPaymentScore.text = WelfareManager.Ins.IsShowPaymentScore()?  Localization.Get("PaymentScore", payTemplate.Exp) : string.Empty;
    }

	private void OnclickBuy()
	{
		// Uses the template stored by the last Init call, so Init must run before a click.
		GameApp.Pay.CreatePayOrder(mPayTemplate.TemplateID);
	}
}
