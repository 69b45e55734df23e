/// <summary>
/// Confirms the building being placed: OK places it where it stands (a free worker hut is
/// needed) and tells the server; No drops it.
/// </summary>
public class BuildOKorNoController : GuiController
{
    public UIButton ButtonOK;
    public UIButton ButtonNo;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ButtonOK.onClick.Clear();
        ButtonOK.onClick.Add(new EventDelegate(OnClickOK));
        ButtonNo.onClick.Clear();
        ButtonNo.onClick.Add(new EventDelegate(OnClickNo));
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    /// <summary>
    /// Tells the player why a building or an upgrade is refused.
    /// </summary>
    public static void Refuse(Town.EBuildRefusal refusal)
    {
        XTable param = new XTable();
        param["Msg"] = "Build_Refusal_" + refusal;
        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, param);
    }

    private void OnClickOK()
    {
        GameGui gui = GameApp.GameGui;
        Town town = GameApp.GameWorld.PlayerTown;
        if (!gui.IsBuild || gui.ChoisedFacility == null)
        {
            return;
        }
        if (!gui.IsCanMoveNow)
        {
            Refuse(Town.EBuildRefusal.NoPlace);
            return;
        }
        if (town.GetFreeWorkerHut() == null)
        {
            Refuse(Town.EBuildRefusal.NoFreeWorker);
            return;
        }
        FacilityLocation location = gui.ChoisedLocation;
        gui.CancelVirtualBuilding();
        town.PlaceVirtualBuilding(location);
    }

    private void OnClickNo()
    {
        GameApp.GameGui.CancelVirtualBuilding();
        GameApp.GameWorld.PlayerTown.CancelBuild();
    }
}
