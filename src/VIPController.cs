using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The VIP window: one VIPIcon card per VIP level (only the player's level in colour) and one
/// VIPPointAddInfo offer per VIPPointProductTemplate row for buying VIP points with Crystal.
/// </summary>
public class VIPController : GuiController
{
    public UILabel LabelVIPLevel;
    public UIGrid GridVIP;
    public VIPIcon VIPIconModel;
    public UIGrid GridBuyPoint;
    public VIPPointAddInfo BuyPointModel;
    public UIButton ButtonClose;

    public readonly List<VIPIcon> VIPIcons = new List<VIPIcon>();
    public readonly List<VIPPointAddInfo> BuyPointIcons = new List<VIPPointAddInfo>();

    private bool mIsIconsCreated = false;

    void Start()
    {
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
        CreateIcons();
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        CreateIcons();
        UpdateBuyPointIcon();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.VIP);
        return true;
    }

    /// <summary>
    /// Refreshes the player's VIP level and recolours the cards; runs on opening and after VIP
    /// points were bought.
    /// </summary>
    public void UpdateBuyPointIcon()
    {
        if (GameApp.GameWorld.PlayerTown == null)
        {
            return;
        }
        LabelVIPLevel.text = GameApp.GameWorld.PlayerTown.VIPLevel.ToString();
        foreach (VIPIcon icon in VIPIcons)
        {
            icon.UpdateIcon();
        }
    }

    /// <summary>
    /// Clones the cards and the offers from their models once, in level and id order.
    /// </summary>
    private void CreateIcons()
    {
        if (mIsIconsCreated || VIPIconModel == null || BuyPointModel == null)
        {
            return;
        }
        mIsIconsCreated = true;
        VIPIconModel.gameObject.SetActive(false);
        BuyPointModel.gameObject.SetActive(false);

        List<int> levels = new List<int>();
        foreach (VIPTemplate template in VIPTemplate.msTemplates.Values)
        {
            levels.Add(template.TemplateID);
        }
        levels.Sort();
        foreach (int level in levels)
        {
            GameObject go = NGUITools.AddChild(GridVIP.gameObject, VIPIconModel.gameObject);
            go.name = "VIP" + level;
            go.SetActive(true);
            VIPIcon icon = go.GetComponent<VIPIcon>();
            icon.Level = level;
            icon.InitIcon();
            VIPIcons.Add(icon);
        }
        GridVIP.Reposition();

        List<int> ids = new List<int>(VIPPointProductTemplate.msTemplates.Keys);
        ids.Sort();
        foreach (int id in ids)
        {
            GameObject go = NGUITools.AddChild(GridBuyPoint.gameObject, BuyPointModel.gameObject);
            go.name = "BuyPoint" + id;
            go.SetActive(true);
            VIPPointAddInfo info = go.GetComponent<VIPPointAddInfo>();
            info.TemplateID = id;
            info.InitInfo();
            BuyPointIcons.Add(info);
        }
        GridBuyPoint.Reposition();
    }

    private void OnClickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.VIP);
    }
}
