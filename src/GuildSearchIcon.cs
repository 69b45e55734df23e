/*
 * Shows one guild in the search or recommendation list and handles its Visit and Join buttons.
 * InitInfo must run first, because both click handlers read the stored GuildBase. Visiting asks
 * the guild system for that guild's members, rebuilds them into a Guild keyed by player id and
 * opens the guild members panel with it. Joining first checks the invite type and the player's
 * medals locally, and only then sends the join request.
 */
using UnityEngine;


using System.Collections.Generic;

public class GuildSearchIcon : MonoBehaviour
{
    public UIButton ButtonVisit;
    public UIButton ButtonJoin;
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UILabel LabelGuildName;
    public UILabel LabelMembers;
    public UILocalize LocalizeInvite;
    public UILabel LabelInviteMedal;
    public UILabel LabelDescription;
    public UILabel LabelMedalTotal;

    public GuildBase mGuildBase;
    public UISprite CountryFlag;

    void Start()
    {
        ButtonVisit.onClick.Add(new EventDelegate(OnclickVisit));
        ButtonJoin.onClick.Add(new EventDelegate(OnclickJoin));
    }

    public void InitInfo(GuildBase guildBase)
    {
        mGuildBase = guildBase;
        // BannerArr is read as four ids in this order: background image, background color, emblem
        // image and emblem color, so it needs at least four entries.
        int[] bannerIds = mGuildBase.BannerArr;
        SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(bannerIds[0]).Img;
        SpriteFlagBG.color = ColorTemplate.GetTemplate(bannerIds[1]).Color;
        SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(bannerIds[2]).Img;
        SpriteFlagIcon.color = ColorTemplate.GetTemplate(bannerIds[3]).Color;
        LabelGuildName.text = mGuildBase.Name;
        LabelMembers.text = mGuildBase.MembersNumber;
        CountryFlag.spriteName = GameApp.GetCountryName(mGuildBase.CountryFlag);
        LocalizeInvite.SetKey(mGuildBase.InviteType.ToString());

        EGuildInviteType type = mGuildBase.InviteType;

        // The minimum medal label appears only for Apply and Open guilds, which are the same
        // invite types that OnclickJoin accepts.
        if (type == EGuildInviteType.Apply || type == EGuildInviteType.Open)
        {
            LabelInviteMedal.gameObject.SetActive(true);
            LabelInviteMedal.text = mGuildBase.MedalMin + string.Empty;
        }
        else
        {
            LabelInviteMedal.gameObject.SetActive(false);
        }

        LabelDescription.text = mGuildBase.Description;
        LabelMedalTotal.text = mGuildBase.MedalTotal + string.Empty;
    }

    void OnclickVisit()
    {
        GameApp.GuildSystem.QueryGuildMembers(mGuildBase.GuildId,
        delegate(List<GuildMember> members, Guild guild)
        {
            // Dictionary.Add throws on a duplicate PlayerId, so the returned member list must hold
            // each player only once.
            Dictionary<int, GuildMember> membersById = new Dictionary<int, GuildMember>();
            foreach (GuildMember member in members)
            {
                membersById.Add(member.PlayerId, member);
            }
            // A new Guild is built that carries the returned guild's GuildBase, with the members
            // from the list as its Members table.
            Guild searchGuild = new Guild();
            searchGuild.GuildBase = guild.GuildBase;
            searchGuild.Members = membersById;
            GameApp.GameGui.OpenUI(EUiPanel.GuildMembers, null, searchGuild);
        });
    }


    void OnclickJoin()
    {
        if (mGuildBase.InviteType == EGuildInviteType.Open || mGuildBase.InviteType == EGuildInviteType.Apply)
        {
            // A player whose medals equal MedalMin qualifies; 500 medals against a minimum of 500
            // sends the request.
            if (GameApp.GameWorld.PlayerTown.Medal >= mGuildBase.MedalMin)
            {
                GameApp.GuildSystem.JoinGuild(mGuildBase.GuildId, delegate(int resultCode)
                {
                    if (GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu))
                    {
                        MainMenuController controller = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
                        controller.StopGuildRecommend();
                    }
                    // When the callback runs, whatever the resultCode, the main menu's guild
                    // recommendation is stopped if that menu is open, and this row is hidden.
                    gameObject.SetActive(false);
                });
            }
            else
            {
                GameApp.GuildSystem.Tips("条件不符");
            }
        }
        else
        {
            GameApp.GuildSystem.Tips("条件不符");
        }


    }
}
