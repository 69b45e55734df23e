/// <summary>
/// The menu of the chosen building: its name and level, and its upgrade, offered in the
/// building's window; for the magic bean, its harvest; for the player's hero throne, its heroes
/// to field one, and the hero fielded on it; for the player's barracks, its Train view; for the
/// player's laboratory, its research.
/// </summary>
public class BuildFunctionController : GuiController
{
    public UILabel LabelName;
    public UILabel LabelLevel;
    public UIButton ButtonUpgrade;
    public UIButton ButtonHero;
    public UIButton ButtonStationHero;
    public UIButton ButtonTrain;
    public UIButton ButtonResearch;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ButtonUpgrade.onClick.Clear();
        ButtonUpgrade.onClick.Add(new EventDelegate(OnClickUpgrade));
        ButtonHero.onClick.Clear();
        ButtonHero.onClick.Add(new EventDelegate(OnClickHero));
        ButtonStationHero.onClick.Clear();
        ButtonStationHero.onClick.Add(new EventDelegate(OnClickStationHero));
        ButtonTrain.onClick.Clear();
        ButtonTrain.onClick.Add(new EventDelegate(OnClickTrain));
        ButtonResearch.onClick.Clear();
        ButtonResearch.onClick.Add(new EventDelegate(OnClickResearch));
        Facility facility = GameApp.GameGui.ChoisedFacility;
        HeroThrone throne = facility as HeroThrone;
        bool isOwnThrone = throne != null && throne.mTown == GameApp.GameWorld.PlayerTown;
        ButtonStationHero.gameObject.SetActive(isOwnThrone);
        ButtonHero.gameObject.SetActive(isOwnThrone && throne.mStationHero != null);
        ButtonTrain.gameObject.SetActive(facility is Barracks && facility.mTown == GameApp.GameWorld.PlayerTown);
        ButtonResearch.gameObject.SetActive(facility is Laboratory && facility.mTown == GameApp.GameWorld.PlayerTown);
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

    // The upgrade is offered in the building's window.
    private void OnClickUpgrade()
    {
        if (GameApp.GameGui.ChoisedFacility is Building)
        {
            XTable attribute = new XTable();
            attribute["isUpgrade"] = true;
            GameApp.GameGui.OpenUI(EUiPanel.BuildingInfo, attribute);
        }
    }

    // The throne's heroes, in the battle-prepare window's throne view.
    private void OnClickStationHero()
    {
        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.HeroThrone, 0);
    }

    // The hero fielded on the throne, in the hero panel.
    private void OnClickHero()
    {
        XTable attrParam = new XTable();
        attrParam["Hidden"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Hero, attrParam, ((HeroThrone)GameApp.GameGui.ChoisedFacility).mStationHero);
    }

    // The barracks' troops to train, in the battle-prepare window's Train view.
    private void OnClickTrain()
    {
        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Train, 0);
    }

    // The laboratory's techs, in the research panel (the guide's laboratory lesson taps it).
    private void OnClickResearch()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Research);
    }
}
