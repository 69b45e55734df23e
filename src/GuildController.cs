/// <summary>
/// The guild panel. While the player visits another town the panel stays shut.
/// </summary>
public class GuildController : GuiController
{
    public GuildMainInfo GuildMainPanel;
    public GuildSearchInfo GuildSearchPanel;

    bool mIsVisiting;

    public bool IsVisiting
    {
        get { return mIsVisiting; }
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        GuildMainPanel.gameObject.SetActive(GameApp.GuildSystem.MyGuild != null);
        if (GameApp.GuildSystem.MyGuild != null)
        {
            // The page shows what it has and again when the guild's current state arrives.
            GuildMainPanel.UpdateInfo();
            GameApp.GuildSystem.ReloadMyGuild(GuildMainPanel.UpdateInfo);
        }
        else
        {
            GuildSearchPanel.OpenGuildSearch(false);
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Guild);
        return true;
    }

    /// <summary>
    /// A visit to another town starts: the panel closes.
    /// </summary>
    public void StartVisit()
    {
        mIsVisiting = true;
        if (IsOpen)
        {
            GameApp.GameGui.CloseUI(EUiPanel.Guild);
        }
    }

    public void EndVisit()
    {
        mIsVisiting = false;
    }
}
