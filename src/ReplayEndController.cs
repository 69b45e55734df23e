/// <summary>
/// Shown when a replay has played to its end: its home button goes back through the curtain
/// (ReplayEnd) where its BackType says.
/// </summary>
public class ReplayEndController : GuiController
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
        table["BattleType"] = (int)ECurtainType.ReplayEnd;
        table["BackType"] = Attribute.Contains("BackType") ? Attribute.Int("BackType") : 1;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
    }
}
