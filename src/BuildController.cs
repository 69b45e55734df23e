using UnityEngine;

/// <summary>
/// The build window: one tab per EBuildType, chosen by the "BuildType" attribute. The building and
/// defence tabs list what the build menu (BuildTemplate) holds of their kind at the highest level
/// the palace allows; choosing one makes it at the town's first free place and hands it to the
/// placement (BuildOKorNo and Arrows).
/// </summary>
public class BuildController : GuiController
{
    // The tabs, their pages and the pages' grids, in EBuildType order.
    public UIToggle[] Toggles;
    public GameObject[] Pages;
    public UIGrid[] Grids;
    // The item of a grid entry: a button with its name label and face sprite.
    public GameObject Item;
    public UIButton ButtonClose;

    private EBuildType mBuildType = EBuildType.Building;

    public EBuildType BuildType
    {
        get { return mBuildType; }
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        if (Attribute != null && Attribute.Contains("BuildType"))
        {
            mBuildType = (EBuildType)Attribute.Int("BuildType");
        }
        ButtonClose.onClick.Clear();
        ButtonClose.onClick.Add(new EventDelegate(Close));
        for (int i = 0; i < Toggles.Length; i++)
        {
            EBuildType buildType = (EBuildType)(i + 1);
            Toggles[i].onChange.Clear();
            Toggles[i].value = buildType == mBuildType;
            Toggles[i].onChange.Add(new EventDelegate(() => OnChangeTab(buildType)));
        }
        ShowTab(mBuildType);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    private void OnChangeTab(EBuildType buildType)
    {
        if (Toggles[(int)buildType - 1].value && buildType != mBuildType)
        {
            ShowTab(buildType);
        }
    }

    /// <summary>
    /// The tab a building type is listed under; the palace and the hero throne are the town's
    /// own and are not built.
    /// </summary>
    public static EBuildType? TabOf(EBuildingType type)
    {
        if (type == EBuildingType.Palace || type == EBuildingType.HeroThrone || type >= EBuildingType.SmallChest)
        {
            return null;
        }
        return type < EBuildingType.Autoballista ? EBuildType.Building : EBuildType.Defense;
    }

    private void ShowTab(EBuildType buildType)
    {
        mBuildType = buildType;
        for (int i = 0; i < Pages.Length; i++)
        {
            Pages[i].SetActive(i == (int)buildType - 1);
        }
        UIGrid grid = Grids[(int)buildType - 1];
        while (grid.transform.childCount > 0)
        {
            GameObject old = grid.transform.GetChild(0).gameObject;
            old.transform.parent = null;
            Object.Destroy(old);
        }
        int palaceLevel = GameApp.GameWorld.PlayerTown.PalaceLevel;
        foreach (BuildTemplate build in BuildTemplate.msTemplates.Values)
        {
            FacilityTemplate shown = FacilityTemplate.LevelMaxTempalteByPalaceLevel(build.BuildType, palaceLevel);
            if (TabOf(build.BuildType) != buildType || shown == null || FacilityTemplate.GetTemplate(build.Building) == null)
            {
                continue;
            }
            // An entry the player can build is named with a leading asterisk, as the guide finds it.
            GameObject entry = new GameObject("*" + build.TemplateID.ToString("D3"));
            entry.transform.parent = grid.transform;
            GameObject item = (GameObject)Object.Instantiate(Item);
            item.name = "Item";
            item.transform.parent = entry.transform;
            item.SetActive(true);
            item.transform.Find("LabelName").GetComponent<UILabel>().text = Localization.Get(shown.Names[1]);
            item.transform.Find("SpriteFace").GetComponent<UISprite>().spriteName = shown.Face;
            BuildTemplate chosen = build;
            item.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => OnClickBuilding(chosen)));
        }
        grid.Reposition();
    }

    /// <summary>
    /// Makes the chosen building at the first free place and starts placing it.
    /// </summary>
    private void OnClickBuilding(BuildTemplate build)
    {
        GameGui gui = GameApp.GameGui;
        Town town = GameApp.GameWorld.PlayerTown;
        if (gui.IsBuild)
        {
            gui.CancelVirtualBuilding();
        }
        Building building = town.CreateVirtualBuilding(FacilityTemplate.GetTemplate(build.Building));
        if (building == null)
        {
            BuildOKorNoController.Refuse(Town.EBuildRefusal.NoPlace);
            return;
        }
        Close();
        gui.SetVirtualBuildingToChoiseFacility(building);
    }
}
