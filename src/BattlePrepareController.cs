/// <summary>
/// The battle-prepare window, opened with its view in the "Type" attribute: the hero throne view
/// lists the heroes of the chosen throne, to field one on it. Close and Back leave the window.
/// </summary>
public class BattlePrepareController : GuiController
{
    public HeroThroneController HeroThrone;
    public UIButton ButtonClose;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ButtonClose.onClick.Clear();
        ButtonClose.onClick.Add(new EventDelegate(GameApp.GameWorld.CloseBattlePrepare));
        HeroThrone throne = GameApp.GameGui.ChoisedFacility as HeroThrone;
        bool isThrone = Attribute != null && Attribute.Int("Type") == (int)EBattlePrepareType.HeroThrone && throne != null;
        HeroThrone.gameObject.SetActive(isThrone);
        if (isThrone)
        {
            HeroThrone.Open(throne);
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
}
