/*
 * Shows one first-purchase offer: its name, price, optional payment score and the first reward
 * item. The buy button hands the stored PayTemplate back to the callback given in Init.
 */
using UnityEngine;
using System;

public class FirstPayIcon : MonoBehaviour {

    public UILabel label_name;
    public UILabel label_desc;
    public UIButton button_buy;
    public UILabel label_price;
    public UILabel LabelPaymentScore;
    public UISprite sprite_item;
    public UISprite sprite_cons_face;
    public UISprite sprite_cons_bg;
    public UILabel label_number;
    PayTemplate m_template;
    Action<PayTemplate> m_onclick;

	void Start () {
        button_buy.onClick.Add(new EventDelegate(OnclickBuy));
    }
    public void Init(PayTemplate template, Action<PayTemplate> onclick)
    {
        m_template = template;

        m_onclick = onclick;

        label_name.text = Localization.Get(template.Name,template.NameParam);
        label_desc.text = Localization.Get("welfare_desc_2");
        // A non-empty pPrice is shown in place of Price.
        label_price.text = template.pPrice.Length > 0 ? template.pPrice : template.Price;
        LabelPaymentScore.text = WelfareManager.Ins.IsShowPaymentScore() ? Localization.Get("PaymentScore", template.Exp) : string.Empty;
        // Only the first item is shown, so the template must yield at least one item.
        Item item = template.GetItems()[0];

        // Consumables are drawn as a face sprite over a background sprite. Any other item type
        // uses its small icon from its own atlas.
        if(item.mTemplate.ItemType == EItemType.Consumable)
        {
            sprite_cons_bg.gameObject.SetActive(true);
            sprite_item.gameObject.SetActive(false);

            ConsumablesTemplate consumable = item.mTemplate.ConsumablesTemplate;

            sprite_cons_face.spriteName = consumable.Icon;
            sprite_cons_bg.spriteName = consumable.BGName;
            label_number.text = item.mCount.ToString();
        }
        else
        {
            sprite_item.gameObject.SetActive(true);
            sprite_cons_bg.gameObject.SetActive(false);
            label_number.text = item.mCount.ToString();
            GuiController.SetUISpriteName(item.mTemplate.Atlas, sprite_item, item.mTemplate.SmallIcon);
        }

    }

    void OnclickBuy () {
        if(m_onclick!=null)
            m_onclick(m_template);
    }
}
