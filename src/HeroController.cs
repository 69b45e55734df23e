/// <summary>
/// The hero panel, opened on a tapped hero throne with the throne's fielded hero: its throne view
/// shows the town's heroes for that throne.
/// </summary>
public class HeroController : GuiController
{
    public HeroThroneController Throne;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        Town town = GameApp.GameWorld.PlayerTown;
        HeroThrone throne = town.GetHeroSationThrone(ParamS as Hero);
        if (throne != null)
        {
            Throne.Open(throne);
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Hero);
        return true;
    }
}
