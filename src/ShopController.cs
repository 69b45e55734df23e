/*
 * Switches a shop panel between five tabs, each a UIToggle paired with its page. Start hides every
 * page's IconModel and adds an mEvent handler that refreshes the crystal icons and the resource,
 * blood and heart info. BeforeShow reads the ShopType attribute, turns every tab off, and then
 * turns on the matching one.
 */
using System;
using UnityEngine;

public class ShopController : GuiController
{
    public UIToggle             ToggleCrystal;
    public ShopCrystal          ShopCrystal;

    public UIToggle             ToggleBlood;
    public ShopBlood            ShopBlood;

    public UIToggle             ToggleShield;
    public ShopShield           ShopShield;

    public UIToggle             ToggleHeart;
    public ShopHeart            ShopHeart;

    public UIToggle             ToggleResource;
    public ShopResource         ShopResource;

    public void Start()
    {
        ShopCrystal.IconModel.gameObject.SetActive(false);
        ShopBlood.IconModel.gameObject.SetActive(false);
        ShopShield.IconModel.gameObject.SetActive(false);
        ShopHeart.IconModel.gameObject.SetActive(false);
        ShopResource.IconModel.gameObject.SetActive(false);

        // Added once in Start and refreshes four of the five pages; ShopShield is not in the list.
        mEvent += delegate
        {
            ShopCrystal.UpdateIcons();
            ShopResource.UpdateInfo();
            ShopBlood.UpdateInfo();
            ShopHeart.UpdateInfo();
        };
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(base.gameObject);
        EShopType type = (EShopType)Attribute.Int("ShopType");
        ToggleCrystal.Set(false);
        ToggleBlood.Set(false);
        ToggleHeart.Set(false);
        ToggleShield.Set(false);
        ToggleResource.Set(false);
        // A ShopType outside the five cases leaves all tabs off.
        switch (type)
        {
            case EShopType.Crystal:
                ToggleCrystal.Set(true);
                break;
            case EShopType.Blood:
                ToggleBlood.Set(true);
                break;
            case EShopType.Heart:
                ToggleHeart.Set(true);
                break;
            case EShopType.Shield:
                ToggleShield.Set(true);
                break;
            case EShopType.Resource:
                ToggleResource.Set(true);
                break;
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(base.gameObject);
    }

    /// <summary>
    /// Deactivates the panel directly rather than closing it through GameGui, and returns true.
    /// </summary>
    public override bool ReturnBack()
    {
        gameObject.SetActive(false);
        return true;
    }
}
