/// <summary>
/// The guild panel: the player's guild, or for a player with none the no-guild page, whose Join
/// opens the guild search. Close and the black veil close it. While the player visits another
/// town the panel stays shut.
/// </summary>
public class GuildController : GuiController
{
    public GuildMainInfo GuildMainPanel;
    public GuildSearchInfo GuildSearchPanel;
    public UnityEngine.GameObject NoGuild;
    public UIButton ButtonJoin;
    public UIButton ButtonClose;
    public UIButton Black;

    bool mIsVisiting;

    public bool IsVisiting
    {
        get { return mIsVisiting; }
    }

    void Awake()
    {
        ButtonJoin.onClick.Add(new EventDelegate(OnClickJoin));
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
        Black.onClick.Add(new EventDelegate(OnClickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        GuildMainPanel.gameObject.SetActive(GameApp.GuildSystem.MyGuild != null);
        NoGuild.SetActive(GameApp.GuildSystem.MyGuild == null);
        GuildSearchPanel.gameObject.SetActive(false);
        if (GameApp.GuildSystem.MyGuild != null)
        {
            // The page shows what it has and again when the guild's current state arrives.
            GuildMainPanel.UpdateInfo();
            GameApp.GuildSystem.ReloadMyGuild(GuildMainPanel.UpdateInfo);
        }
    }

    void OnClickJoin()
    {
        NoGuild.SetActive(false);
        GuildSearchPanel.OpenGuildSearch(false);
    }

    void OnClickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Guild);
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
