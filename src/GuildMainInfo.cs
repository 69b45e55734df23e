using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild panel's main page: its news line tells how many join requests wait, the requests
/// are listed with accept and refuse buttons, the members button opens the member panel, and the
/// last guild battle's results are listed, a head per guild and a row per player.
/// </summary>
public class GuildMainInfo : MonoBehaviour
{
    public GameObject ObjNews;
    public UILabel LabelNews;
    public UITable TableApply;
    public GuildApplyIcon ApplyIconModel;
    public UIButton ButtonMembers;
    public UITable TableBattle;
    public GuildBattleInfoHead BattleHeadModel;
    public GuildBattleInfoBody BattleBodyModel;

    List<GuildApplyIcon> mApplyIcons = new List<GuildApplyIcon>();
    List<GuildBattleInfoHead> mBattleHeads = new List<GuildBattleInfoHead>();
    List<GuildBattleInfoBody> mBattleBodies = new List<GuildBattleInfoBody>();

    void Start()
    {
        ButtonMembers.onClick.Add(new EventDelegate(OnclickMembers));
    }

    /// <summary>
    /// Shows the number of waiting join requests, or hides the news when there are none.
    /// </summary>
    public void UpdateApplyNews()
    {
        Guild guild = GameApp.GuildSystem.MyGuild;
        int count = guild == null ? 0 : guild.Applies.Count;
        if (count == 0)
        {
            HideNews();
            return;
        }
        ObjNews.SetActive(true);
        LabelNews.text = count.ToString();
    }

    public void HideNews()
    {
        ObjNews.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the join request rows and the battle result rows.
    /// </summary>
    public void UpdateInfo()
    {
        UpdateApplyNews();
        GameGui.ClearChildren(mApplyIcons);
        ApplyIconModel.gameObject.SetActive(false);
        Guild guild = GameApp.GuildSystem.MyGuild;
        if (guild != null)
        {
            foreach (GuildApply apply in guild.Applies)
            {
                GuildApplyIcon icon = GameGui.CloneChildren(ApplyIconModel);
                icon.InitIcon(apply);
                mApplyIcons.Add(icon);
            }
        }
        TableApply.Reposition();

        GameGui.ClearChildren(mBattleHeads);
        GameGui.ClearChildren(mBattleBodies);
        BattleHeadModel.gameObject.SetActive(false);
        BattleBodyModel.gameObject.SetActive(false);
        GuildActivityInfo info = GameApp.GuildSystem.GuildActivityInfo;
        foreach (Guild battleGuild in info.AllGuild.Values)
        {
            GuildBattleInfoHead head = GameGui.CloneChildren(BattleHeadModel);
            int[] banner = battleGuild.GuildBase.BannerArr;
            head.LabelName.text = battleGuild.GuildBase.Name;
            // A guild the battle names without a banner keeps the blank flag.
            if (banner[0] != 0)
            {
                head.SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(banner[0]).Img;
                head.SpriteFlagBG.color = ColorTemplate.GetTemplate(banner[1]).Color;
                head.SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(banner[2]).Img;
                head.SpriteFlagIcon.color = ColorTemplate.GetTemplate(banner[3]).Color;
            }
            head.LabelScore.text = info.UnionInfo[battleGuild.GuildBase.GuildId].ToString();
            head.CountryFlag.spriteName = GameApp.GetCountryName(battleGuild.GuildBase.CountryFlag);
            mBattleHeads.Add(head);
        }
        foreach (EachPlayInfo player in info.PlayerInfos)
        {
            GuildBattleInfoBody body = GameGui.CloneChildren(BattleBodyModel);
            body.InitInfo(player);
            mBattleBodies.Add(body);
        }
        TableBattle.Reposition();
    }

    public List<GuildApplyIcon> ApplyIcons
    {
        get { return mApplyIcons; }
    }

    public List<GuildBattleInfoBody> BattleBodies
    {
        get { return mBattleBodies; }
    }

    void OnclickMembers()
    {
        GameApp.GameGui.OpenUI(EUiPanel.GuildMembers);
    }
}
