/// <summary>
/// The results shown when a live battle has come to its end: the battle is settled as they
/// open, and the home button goes back through the curtain where the battle came from.
/// </summary>
public class CombatEndController : GuiController
{
    public UIButton ButtonGoHome;

    void Awake()
    {
        ButtonGoHome.onClick.Add(new EventDelegate(CombatController.GoHome));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        GameApp.BattleSystem.ConfirmBattleResult();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }
}
