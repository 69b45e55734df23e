/// <summary>
/// A level on the dungeon map (PveLevel/PveLevelInfo/PveMap/Level/S&lt;n&gt;): its tap opens the
/// level's window.
/// </summary>
public class PveLevelItem : UnityEngine.MonoBehaviour
{
    public int TemplateId;

    public void OnClickLevel()
    {
        XTable table = new XTable();
        table["TemplateId"] = TemplateId;
        GameApp.GameGui.OpenUI(EUiPanel.PveBattle, table);
    }
}
