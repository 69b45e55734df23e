/// <summary>
/// The dungeon's menu, shown over the dungeon map. BackHome goes back to the town through the map
/// curtain (back from the dungeon).
/// </summary>
public class PveMenuController : GuiController
{
    public UIButton ButtonBackHome;

    void Awake()
    {
        ButtonBackHome.onClick.Add(new EventDelegate(OnClickBackHome));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    void OnClickBackHome()
    {
        XTable table = new XTable();
        table["BattleType"] = (int)ECurtainType.ToCastle;
        table["BackType"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, table);
    }
}
