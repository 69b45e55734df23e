/// <summary>
/// The chosen building's window. Opened with "isUpgrade" set (from the building's menu), it
/// offers the upgrade: its Now button starts it, with a free worker hut and within the palace's
/// cap, or shows why not. The close button and the backdrop close it.
/// </summary>
public class BuildingInfoController : GuiController
{
    public UIButton ButtonNow;
    public UIButton ButtonClose;
    public UIButton Black;

    void Awake()
    {
        ButtonNow.onClick.Add(new EventDelegate(OnClickNow));
        ButtonClose.onClick.Add(new EventDelegate(Close));
        Black.onClick.Add(new EventDelegate(Close));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ButtonNow.gameObject.SetActive(Attribute.Contains("isUpgrade") && (bool)Attribute["isUpgrade"]);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    void Close()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BuildingInfo);
    }

    void OnClickNow()
    {
        Building building = GameApp.GameGui.ChoisedFacility as Building;
        if (building == null)
        {
            return;
        }
        Town.EBuildRefusal refusal = GameApp.GameWorld.PlayerTown.UpgradeBuilding(building);
        if (refusal != Town.EBuildRefusal.None)
        {
            BuildOKorNoController.Refuse(refusal);
            return;
        }
        Close();
        GameApp.GameGui.OnSaveFacilityNewLocation();
    }
}
