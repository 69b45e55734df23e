using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop tab of Crystal packs: one card cloned from IconModel for each crystal product of the
/// channel, in the sheet's Order; a card's button asks the server for an order, and the crystals
/// come only with the server's confirmation of the paid purchase.
/// </summary>
public class ShopCrystal : MonoBehaviour
{
    public GameObject IconModel;
    public UIGrid Grid;

    /// <summary>
    /// The cards shown, in the order of the products.
    /// </summary>
    public readonly List<GameObject> Icons = new List<GameObject>();

    void OnEnable()
    {
        if (IconModel != null)
        {
            UpdateIcons();
        }
    }

    /// <summary>
    /// Rebuilds the cards: the store's local price when known, else the sheet's, and the first-pay
    /// bonus while the product was never bought.
    /// </summary>
    public void UpdateIcons()
    {
        foreach (GameObject icon in Icons)
        {
            Destroy(icon);
        }
        Icons.Clear();

        List<PayTemplate> products = new List<PayTemplate>(PayTemplate.PayCrystalList.Values);
        products.Sort((a, b) => a.Order.CompareTo(b.Order));

        GameObject parent = Grid != null ? Grid.gameObject : gameObject;
        foreach (PayTemplate template in products)
        {
            if (template.Disable != 0)
            {
                continue;
            }
            GameObject icon = NGUITools.AddChild(parent, IconModel);
            icon.name = template.ProductId;
            icon.SetActive(true);

            UILabel label = icon.GetComponentInChildren<UILabel>(true);
            if (label == null)
            {
                label = icon.AddComponent<UILabel>();
            }
            string price = template.pPrice.Length > 0 ? template.pPrice : template.Price;
            string text = template.Crystal + " " + ECurrencyType.Crystal + " : " + price;
            if (template.FirstGift > 0 && GameApp.ActivitiesSystem.PayManager.CanFirstPayed(template.ProductId))
            {
                text += " +" + template.FirstGift;
            }
            label.text = text;

            UIButton button = icon.GetComponent<UIButton>();
            if (button == null)
            {
                button = icon.AddComponent<UIButton>();
            }
            int templateId = template.TemplateID;
            button.onClick.Clear();
            button.onClick.Add(new EventDelegate(() => GameApp.Pay.CreatePayOrder(templateId)));
            Icons.Add(icon);
        }
        if (Grid != null)
        {
            Grid.Reposition();
        }
    }
}
