using UnityEngine;

/// <summary>
/// The battle-prepare window, opened with its view in the "Type" attribute: the Train view trains
/// troops in the chosen barracks, Previous and Next stepping between the player's barracks; the
/// Magic view shows the magic room's points and the magics a battle casts; the hero throne view
/// lists the heroes of the chosen throne, to field one on it. The Train, HeroThrone and Base
/// toggles switch views. Close and Back leave the window.
/// </summary>
public class BattlePrepareController : GuiController
{
    public HeroThroneController HeroThrone;
    public TrainController Train;
    public GameObject Magic;
    public UILabel LabelMagicPoint;
    public UITable TableMagic;
    public GameObject MagicIconModel;
    public GameObject Base;
    public UIButton ButtonClose;
    public UIButton ButtonPrevious;
    public UIButton ButtonNext;
    public UIButton ToggleBase;
    public UIButton ToggleTrain;
    public UIButton ToggleHeroThrone;

    private bool mIsInit;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ButtonClose.onClick.Clear();
        ButtonClose.onClick.Add(new EventDelegate(GameApp.GameWorld.CloseBattlePrepare));
        if (!mIsInit)
        {
            mIsInit = true;
            ButtonPrevious.onClick.Add(new EventDelegate(OnClickPrevious));
            ButtonNext.onClick.Add(new EventDelegate(OnClickNext));
            ToggleBase.onClick.Add(new EventDelegate(OnClickBase));
            ToggleTrain.onClick.Add(new EventDelegate(OnClickTrain));
            ToggleHeroThrone.onClick.Add(new EventDelegate(OnClickHeroThrone));
        }
        EBattlePrepareType type = Attribute != null && Attribute.Contains("Type") ? (EBattlePrepareType)Attribute.Int("Type") : EBattlePrepareType.Train;
        Facility facility = GameApp.GameGui.ChoisedFacility;
        if (type == EBattlePrepareType.HeroThrone && facility is HeroThrone)
        {
            ShowHeroThrone((HeroThrone)facility);
        }
        else if (type == EBattlePrepareType.Magic)
        {
            ShowMagic();
        }
        else
        {
            Barracks barracks = facility as Barracks;
            ShowTrain(barracks != null && barracks.mTown == GameApp.GameWorld.PlayerTown ? barracks : null);
        }
    }

    public override void PresentData(float elapsed)
    {
        if (Train.gameObject.activeSelf)
        {
            Train.Refresh();
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameWorld.CloseBattlePrepare();
        return true;
    }

    private void Show(GameObject view)
    {
        HeroThrone.gameObject.SetActive(view == HeroThrone.gameObject);
        Train.gameObject.SetActive(view == Train.gameObject);
        Magic.SetActive(view == Magic);
        Base.SetActive(view == Base);
    }

    // The barracks' Train view; with none, the player's first barracks.
    private void ShowTrain(Barracks barracks)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        if ((barracks == null || barracks.mTown != town) && town.Barracks.Count > 0)
        {
            barracks = town.Barracks[0];
        }
        if (barracks == null || barracks.mTown != town)
        {
            Show(Base);
            return;
        }
        Show(Train.gameObject);
        Train.Open(barracks);
    }

    private void ShowHeroThrone(HeroThrone throne)
    {
        Show(HeroThrone.gameObject);
        HeroThrone.Open(throne);
    }

    // The magic room's points, and each magic (its first level) that a battle casts with them.
    private void ShowMagic()
    {
        Show(Magic);
        MagicRoom room = GameApp.GameWorld.PlayerTown.MagicRoom;
        LabelMagicPoint.text = room != null ? room.PointNumber + "/" + room.PointMaxNumber : string.Empty;
        MagicIconModel.SetActive(false);
        foreach (MagicTemplate magic in MagicTemplate.msTemplates.Values)
        {
            string name = magic.TemplateID + MagicIconModel.name + "(Clone)";
            if (magic.Level == 1 && TableMagic.transform.Find(name) == null)
            {
                GameObject icon = NGUITools.AddChild(TableMagic.gameObject, MagicIconModel);
                icon.name = name;
                icon.SetActive(true);
                icon.transform.Find("Icon").GetComponent<UISprite>().spriteName = magic.Face;
            }
        }
        TableMagic.Reposition();
    }

    private void OnClickPrevious()
    {
        StepBarracks(-1);
    }

    private void OnClickNext()
    {
        StepBarracks(1);
    }

    // The player's barracks before or after the one shown.
    private void StepBarracks(int step)
    {
        System.Collections.Generic.List<Barracks> all = GameApp.GameWorld.PlayerTown.Barracks;
        if (!Train.gameObject.activeSelf || all.Count == 0)
        {
            return;
        }
        int index = all.IndexOf(Train.Barracks);
        ShowTrain(all[((index + step) % all.Count + all.Count) % all.Count]);
    }

    private void OnClickBase()
    {
        Show(Base);
    }

    private void OnClickTrain()
    {
        ShowTrain(Train.Barracks);
    }

    // The chosen throne, or the player's first one.
    private void OnClickHeroThrone()
    {
        HeroThrone throne = GameApp.GameGui.ChoisedFacility as HeroThrone;
        if (throne == null)
        {
            throne = GameApp.GameWorld.PlayerTown.Buildings.Find(b => b is HeroThrone) as HeroThrone;
        }
        if (throne != null)
        {
            ShowHeroThrone(throne);
        }
    }
}
