using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tab of the shop window: a card cloned from IconModel for each ShopTemplate row whose goods
/// belong to the tab, each bought with its cost currency when the player has enough.
/// </summary>
public abstract class ShopTab : MonoBehaviour
{
    public GameObject IconModel;
    public UIGrid Grid;

    /// <summary>
    /// The cards shown, in the order of the ShopTemplate rows.
    /// </summary>
    public readonly List<GameObject> Icons = new List<GameObject>();
    private readonly List<ShopTemplate> mGoods = new List<ShopTemplate>();

    /// <summary>
    /// True for the currency kinds this tab sells.
    /// </summary>
    protected abstract bool Sells(ECurrencyType type);

    void OnEnable()
    {
        if (IconModel != null)
        {
            UpdateInfo();
        }
    }

    /// <summary>
    /// Rebuilds the cards from the shop rows and the player's currencies.
    /// </summary>
    public void UpdateInfo()
    {
        foreach (GameObject icon in Icons)
        {
            Destroy(icon);
        }
        Icons.Clear();
        mGoods.Clear();

        List<int> ids = new List<int>(ShopTemplate.msTemplates.Keys);
        ids.Sort();
        foreach (int id in ids)
        {
            ShopTemplate template = ShopTemplate.GetTemplate(id);
            List<Item> items = Item.LoadItemByString(template.Item);
            if (items.Count == 0 || items[0].mTemplate == null || items[0].mTemplate.Type != (int)EItemType.Resource)
            {
                continue;
            }
            if (!Sells((ECurrencyType)items[0].mTemplate.CSubTypeID))
            {
                continue;
            }
            mGoods.Add(template);
        }

        GameObject parent = Grid != null ? Grid.gameObject : gameObject;
        foreach (ShopTemplate template in mGoods)
        {
            Item item = Item.LoadItemByString(template.Item)[0];
            GameObject icon = NGUITools.AddChild(parent, IconModel);
            icon.name = "Goods" + template.TemplateID;
            icon.SetActive(true);

            UILabel label = icon.GetComponentInChildren<UILabel>(true);
            if (label == null)
            {
                label = icon.AddComponent<UILabel>();
            }
            label.text = item.mCount + " " + (ECurrencyType)item.mTemplate.CSubTypeID + " : " + template.Cost + " " + (ECurrencyType)template.CostType;

            UIButton button = icon.GetComponent<UIButton>();
            if (button == null)
            {
                button = icon.AddComponent<UIButton>();
            }
            ShopTemplate goods = template;
            button.onClick.Clear();
            button.onClick.Add(new EventDelegate(() => Buy(goods)));
            Icons.Add(icon);
        }
        if (Grid != null)
        {
            Grid.Reposition();
        }
    }

    /// <summary>
    /// Spends the cost, gives the goods and tells the server with the town's currencies; with too little Crystal the window for getting Crystal
    /// opens instead, with too little of another currency a tip shows.
    /// </summary>
    public void Buy(ShopTemplate template)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        ECurrencyType costType = (ECurrencyType)template.CostType;
        if (!town.IsEnoughCurrency(costType, template.Cost))
        {
            if (costType == ECurrencyType.Crystal)
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
            else
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreGold);
            }
            return;
        }
        Item item = Item.LoadItemByString(template.Item)[0];
        town.ReductResources(costType, template.Cost, "shop", template.TemplateID);
        town.AddResources((ECurrencyType)item.mTemplate.CSubTypeID, item.mCount, true, "shop");
        SprotoType.ShopBuy.request request = new SprotoType.ShopBuy.request();
        request.template_id = template.TemplateID;
        request.checksum = town.GenResourceCheckSum();
        GameApp.SendToServer(request, (int)EServerMsgId.LC_SHOP_BUY);
        UpdateInfo();
    }
}
