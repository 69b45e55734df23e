/*
 * Shows the four guild icons for a guild battle and starts the battle from the Fight button. Each
 * icon is filled from GuildActivityInfo by the guild mapped to its position. Fight makes sure the
 * guild map is loaded, asks GuildSystem to check the lord war info, and shows the map in that
 * check's callback. On first entry it also opens the help panel, and then it closes itself.
 */
using XGame;

public class GuildBattleBeginController : GuiController
{
    public UIButton ButtonFight;
    public GuildBattleMenuIcon GuildIcon_1;
    public GuildBattleMenuIcon GuildIcon_2;
    public GuildBattleMenuIcon GuildIcon_3;
    public GuildBattleMenuIcon GuildIcon_4;

    public GuildBattleBeginController()
    {
    }

    public void Start()
    {
        ButtonFight.onClick.Add(new EventDelegate(OnclickFight));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ShowGuildInfo();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattleBegin);
        return true;
    }

    private void OnclickFight()
    {
        // The map is loaded before the war info check, because the check's callback shows the map.
        if (GameApp.GuildSystem.UnionActivityControl.Map == null)
        {
            GameApp.GuildSystem.UnionActivityControl.LoadGuildMap();
        }

        GameApp.GuildSystem.CheckLordWarInfo(GameApp.GuildSystem.UnionActivityControl.BattleId, () =>
        {
            GameApp.GuildSystem.UnionActivityControl.ShowUnionActivityMap();
        });
        // IsFirstIn is cleared right after the help panel opens, so later fights skip it while the
        // flag stays false.
        if (GameApp.GuildSystem.UnionActivityControl.IsFirstIn)
        {
            GameApp.GameGui.OpenUI(EUiPanel.GuildBattleHelp);
            GameApp.GuildSystem.UnionActivityControl.IsFirstIn = false;
        }
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattleBegin);
    }

    /// <summary>
    /// Positions 0 to 3 of OrientationIdToGuildID must all be present. Each guild id they give must
    /// also be present in UnionInfo, GuildIdToNameDic and AllGuild, because every icon indexes all
    /// of them directly.
    /// </summary>
    public void ShowGuildInfo()
    {
       
        GuildActivityInfo info = GameApp.GuildSystem.GuildActivityInfo;
        // Icon 1 shows the guild at position 0, icon 2 position 1, and so on. Each icon gets the
        // guild's union info, name, banner array and country flag.
        GuildIcon_1.InitInfo(info.UnionInfo[info.OrientationIdToGuildID[0]], info.GuildIdToNameDic[info.OrientationIdToGuildID[0]], info.AllGuild[info.OrientationIdToGuildID[0]].GuildBase.BannerArr, info.AllGuild[info.OrientationIdToGuildID[0]].GuildBase.CountryFlag);
        GuildIcon_2.InitInfo(info.UnionInfo[info.OrientationIdToGuildID[1]], info.GuildIdToNameDic[info.OrientationIdToGuildID[1]], info.AllGuild[info.OrientationIdToGuildID[1]].GuildBase.BannerArr, info.AllGuild[info.OrientationIdToGuildID[1]].GuildBase.CountryFlag);
        GuildIcon_3.InitInfo(info.UnionInfo[info.OrientationIdToGuildID[2]], info.GuildIdToNameDic[info.OrientationIdToGuildID[2]], info.AllGuild[info.OrientationIdToGuildID[2]].GuildBase.BannerArr, info.AllGuild[info.OrientationIdToGuildID[2]].GuildBase.CountryFlag);
        GuildIcon_4.InitInfo(info.UnionInfo[info.OrientationIdToGuildID[3]], info.GuildIdToNameDic[info.OrientationIdToGuildID[3]], info.AllGuild[info.OrientationIdToGuildID[3]].GuildBase.BannerArr, info.AllGuild[info.OrientationIdToGuildID[3]].GuildBase.CountryFlag);

    }
}
