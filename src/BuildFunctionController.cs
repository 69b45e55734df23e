/// <summary>
/// The menu of the chosen building: its name and level, and its upgrade, which takes a free
/// worker hut and is refused at the palace's level cap; for the magic bean, its harvest.
/// </summary>
public class BuildFunctionController : GuiController
{
    public UILabel LabelName;
    public UILabel LabelLevel;
    public UIButton ButtonUpgrade;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ButtonUpgrade.onClick.Clear();
        ButtonUpgrade.onClick.Add(new EventDelegate(OnClickUpgrade));
        Facility facility = GameApp.GameGui.ChoisedFacility;
        if (facility != null)
        {
            LabelName.text = Localization.Get(facility.FacilityTemplate.Names[1]);
            LabelLevel.text = facility.FacilityTemplate.Level.ToString();
            ButtonUpgrade.gameObject.SetActive(facility is Building && facility.mTown == GameApp.GameWorld.PlayerTown);
            // The bean's function is its harvest, once its hunt is done.
            if (facility == GameApp.MagicBeanSystem.MagicBeanBuilding && GameApp.MagicBeanSystem.GetState() == MagicBeanSystem.BeanState.Hunted)
            {
                GameApp.GameGui.OpenUI(EUiPanel.MagicBeansHavestTips);
            }
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    private void OnClickUpgrade()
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
        GameApp.GameGui.OnSaveFacilityNewLocation();
    }
}
