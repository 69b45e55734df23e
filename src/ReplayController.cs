/// <summary>
/// The panel over a replay as it plays. Its home button leaves the replay at once through the
/// curtain (ReplayEndNow); when the playback ends, the ReplayEnd panel takes its place. Both go
/// back where the curtain that started the replay says (its BackType; the main menu without one).
/// </summary>
public class ReplayController : GuiController
{
    public UIButton ButtonGoHome;

    int mBackType = 1;

    void Awake()
    {
        ButtonGoHome.onClick.Add(new EventDelegate(OnClickGoHome));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // The replay's curtain is still up when this panel opens.
        XTable curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).Attribute;
        mBackType = curtain != null && curtain.Contains("BackType") ? curtain.Int("BackType") : 1;
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override void PresentData(float elapsed)
    {
        if (!GameApp.BattleSystem.Player.IsRunning)
        {
            XTable table = new XTable();
            table["BackType"] = mBackType;
            GameApp.GameGui.CloseUI(EUiPanel.Replay);
            GameApp.GameGui.OpenUI(EUiPanel.ReplayEnd, table);
        }
    }

    void OnClickGoHome()
    {
        XTable table = new XTable();
        table["BattleType"] = (int)ECurtainType.ReplayEndNow;
        table["BackType"] = mBackType;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
    }
}
