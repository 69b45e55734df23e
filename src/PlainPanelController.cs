/// <summary>
/// A panel that is only opened, closed and read back: it shows its prefab as it is and tells the
/// GUI when it opens and closes, so the opened-panel stack and the active panel follow it.
/// </summary>
public class PlainPanelController : GuiController
{
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }
}
