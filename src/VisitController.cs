/// <summary>
/// The panel over another player's town while it is visited: its home button goes back to the
/// player's own town through the curtain (VisitGoHome).
/// </summary>
public class VisitController : GuiController
{
    public UIButton ButtonGoHome;

    void Awake()
    {
        ButtonGoHome.onClick.Add(new EventDelegate(OnClickGoHome));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    void OnClickGoHome()
    {
        XTable table = new XTable();
        table["BattleType"] = (int)ECurtainType.VisitGoHome;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
    }
}
