/*
 * One purchasable VIP point pack, identified by TemplateID in VIPPointProductTemplate. InitInfo
 * shows the pack's points, description and crystal price. Clicking Buy checks the player's
 * crystals and opens either a confirmation window or the get-crystal window. On confirmation,
 * SureByePoint records the purchase, moves the currency and refreshes the VIP panel.
 */
using UnityEngine;
using System;

public class VIPPointAddInfo : MonoBehaviour
{
    public UILabel PointNum;
    public UILocalize BuyInfo;
    public UILabel PointCost;
    public UIButton SureBuy;

    public int TemplateID;

	// Use this for initialization
	void Start ()
    {
        SureBuy.onClick.Add(new EventDelegate(OnSureBuy));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnSureBuy()
    {
        int cost = VIPPointProductTemplate.GetTemplate(TemplateID).Price;
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, cost))
        {
            XTable tab = new XTable();
            // The confirmation window gets the use type, the crystal cost and the point amount,
            // plus SureByePoint to call when confirmed.
            tab["Type"] = (int)EUseDoubleType.AddVIPPoint;
            tab["Crystal"] = cost;
            tab["Point"] = VIPPointProductTemplate.GetTemplate(TemplateID).VIPPoint;

            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, tab, SureByePoint);
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }

    void SureByePoint()
    {
        GameApp.GameWorld.PlayerTown.VIPBuyPoint(TemplateID, VIPPointProductTemplate.GetTemplate(TemplateID).VIPPoint);
        // The crystals are deducted and the VIP points added right here in this callback, using
        // the same template's price and point values.
        GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, VIPPointProductTemplate.GetTemplate(TemplateID).Price, "buy_vip_point");
        GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.VIP_Point, VIPPointProductTemplate.GetTemplate(TemplateID).VIPPoint, true, "buy_vip_point");

        // The cast requires the VIP panel to be a VIPController; otherwise it throws.
        VIPController controller = (VIPController)GameApp.GameGui.GetUI(EUiPanel.VIP);
        controller.UpdateBuyPointIcon();

    }


    public void InitInfo()
    {
        VIPPointProductTemplate template = VIPPointProductTemplate.GetTemplate(TemplateID);
        // Appending string.Empty turns the integers into label text.
        PointNum.text = template.VIPPoint + string.Empty;
        BuyInfo.SetKey(template.InfoKey, template.VIPPoint + string.Empty);
        PointCost.text = template.Price + string.Empty;
    }

}
