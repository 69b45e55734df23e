using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The formation panel: while it is open the town is in edit mode, and buildings taken off the
/// grid wait in its stock until they are placed again. It lists the formations (a tap chooses
/// one) and the stock's buildings by kind (a tap places one); its buttons save the town's layout
/// as the chosen formation, use the chosen formation, and copy it onto another (the next tap).
/// Choosing a formation lays the town out as it; closing the panel lays the town out as the
/// formation in use again and returns to the main menu.
/// </summary>
public class FormationController : GuiController
{
    public enum EFormationState
    {
        Normal,
        Edit,
    }

    public UITable TableFormation;
    public FormationIcon FormationIconModel;
    public UITable TableBuilding;
    public FormationBuildingIcon BuildingIconModel;
    public UIButton ButtonSave;
    public UIButton ButtonUse;
    public UIButton ButtonCopy;
    public UIButton ButtonClose;

    private const int FormationCount = 3;

    private EFormationState mState = EFormationState.Normal;
    private readonly List<Facility> mStock = new List<Facility>();
    private readonly List<FormationIcon> mFormationIcons = new List<FormationIcon>();
    private readonly List<FormationBuildingIcon> mBuildingIcons = new List<FormationBuildingIcon>();
    private int mChooseId;
    private bool mIsCopying;

    public EFormationState State
    {
        get { return mState; }
        set { mState = value; }
    }

    /// <summary>
    /// Buildings taken off the grid during this edit, in the order they were removed.
    /// </summary>
    public List<Facility> Stock
    {
        get { return mStock; }
    }

    public List<FormationIcon> FormationIcons
    {
        get { return mFormationIcons; }
    }

    public List<FormationBuildingIcon> BuildingIcons
    {
        get { return mBuildingIcons; }
    }

    public int ChooseId
    {
        get { return mChooseId; }
    }

    void Start()
    {
        ButtonSave.onClick.Add(new EventDelegate(OnclickSave));
        ButtonUse.onClick.Add(new EventDelegate(OnclickUse));
        ButtonCopy.onClick.Add(new EventDelegate(OnclickCopy));
        ButtonClose.onClick.Add(new EventDelegate(OnclickClose));
    }

    public override void BeforeShow()
    {
        mState = EFormationState.Edit;
        GameApp.GameGui.OpenedUI(gameObject);
        // The formation in use is the town as it stands now, built and moved since the load.
        GameApp.FormationSystem.InitUsingFormation(GameApp.GameWorld.PlayerTown);
        mChooseId = GameApp.FormationSystem.CurrentUseID;
        mIsCopying = false;
        InitFormations();
        InitBuildings();
    }

    public override void BeforeHidden()
    {
        mState = EFormationState.Normal;
        mStock.Clear();
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        OnclickClose();
        return true;
    }

    /// <summary>
    /// Takes a building back into the stock; a building is held once.
    /// </summary>
    public void Remove(Facility facility)
    {
        if (facility != null && !mStock.Contains(facility))
        {
            mStock.Add(facility);
            InitBuildings();
        }
    }

    void InitFormations()
    {
        GameGui.ClearChildren(mFormationIcons);
        FormationIconModel.gameObject.SetActive(false);
        for (int id = 0; id < FormationCount; id++)
        {
            FormationIcon icon = GameGui.CloneChildren(FormationIconModel);
            icon.InitFormation(id);
            icon.Choose.SetActive(id == mChooseId);
            UIEventListener.Get(icon.gameObject).onClick = OnclickFormation;
            mFormationIcons.Add(icon);
        }
        TableFormation.Reposition();
    }

    // The stock's buildings, one icon for each kind and level, with how many wait.
    void InitBuildings()
    {
        GameGui.ClearChildren(mBuildingIcons);
        BuildingIconModel.gameObject.SetActive(false);
        foreach (BuildingClass buildingClass in GameApp.FormationSystem.BuildingClassList)
        {
            List<Facility> waiting = mStock.FindAll(f => buildingClass.bids.Contains(f.FacilityId));
            if (waiting.Count == 0)
            {
                continue;
            }
            FormationBuildingIcon icon = GameGui.CloneChildren(BuildingIconModel);
            icon.Init(buildingClass);
            icon.SetCount(waiting.Count);
            UIEventListener.Get(icon.ButtonBuilding.gameObject).onClick = delegate
            {
                Place(waiting[0]);
            };
            mBuildingIcons.Add(icon);
        }
        TableBuilding.Reposition();
    }

    // A building of the stock goes back under the finger to be placed on the grid.
    void Place(Facility facility)
    {
        mStock.Remove(facility);
        facility.GameObject.SetActive(true);
        GameApp.GameGui.PlaceFormation(facility);
        InitBuildings();
    }

    void OnclickFormation(GameObject go)
    {
        FormationIcon icon = go.GetComponent<FormationIcon>();
        if (!GameApp.FormationSystem.IsUnlocked(icon.FormationId))
        {
            return;
        }
        if (mIsCopying)
        {
            mIsCopying = false;
            if (icon.FormationId != mChooseId)
            {
                GameApp.FormationSystem.CopyFormation(mChooseId, icon.FormationId);
            }
            InitFormations();
            return;
        }
        mChooseId = icon.FormationId;
        LayOut(mChooseId);
        InitFormations();
    }

    /// <summary>
    /// The town's buildings stand where the formation places them; those it leaves out are taken
    /// off the grid into the stock.
    /// </summary>
    void LayOut(int id)
    {
        Dictionary<int, BuildingProfile> formation = GameApp.FormationSystem.GetFormation(id);
        GameApp.GameGui.OnSaveFacilityNewLocation();
        mStock.Clear();
        Town town = GameApp.GameWorld.PlayerTown;
        foreach (Facility facility in town.Facilities.Values)
        {
            facility.ClearRoomId();
        }
        foreach (Facility facility in town.Facilities.Values)
        {
            BuildingProfile profile;
            if (formation != null && formation.TryGetValue(facility.FacilityId, out profile))
            {
                facility.SaveLocationInEdit(new FacilityLocation(profile.x, profile.y));
                facility.GameObject.SetActive(true);
            }
            else
            {
                facility.ClearLocation();
                facility.GameObject.SetActive(false);
                mStock.Add(facility);
            }
        }
        InitBuildings();
        GlobalEvent.DispatchTownLayoutChanged();
    }

    // The town's buildings where they stand now become the chosen formation.
    void OnclickSave()
    {
        List<BuildingProfile> profiles = new List<BuildingProfile>();
        foreach (Facility facility in GameApp.GameWorld.PlayerTown.Facilities.Values)
        {
            if (mStock.Contains(facility) || facility.IsInClearedLocation())
            {
                continue;
            }
            BuildingProfile profile = new BuildingProfile();
            profile.bid = facility.FacilityId;
            profile.x = facility.LocationRows;
            profile.y = facility.LocationColumns;
            profile.level = facility.FacilityTemplate.Level;
            profiles.Add(profile);
        }
        GameApp.FormationSystem.Save(mChooseId, profiles);
        InitFormations();
    }

    void OnclickUse()
    {
        if (GameApp.FormationSystem.UseFormationState(mChooseId) == FormationUseState.Uncomplete)
        {
            return;
        }
        GameApp.FormationSystem.Use(mChooseId);
        InitFormations();
    }

    // The next tap on another unlocked formation copies the chosen one onto it.
    void OnclickCopy()
    {
        mIsCopying = true;
        foreach (FormationIcon icon in mFormationIcons)
        {
            icon.RefreshCopy(mChooseId);
        }
    }

    // The town stands again as the formation in use.
    void OnclickClose()
    {
        LayOut(GameApp.FormationSystem.CurrentUseID);
        GameApp.GameGui.CloseUI(EUiPanel.Formation);
        GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
    }
}
