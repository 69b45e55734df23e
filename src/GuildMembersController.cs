using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The member list of a guild: the player's own guild, or the guild passed in when it opens (a
/// searched or ranked guild). Rows are ordered by medals; in the own guild a row's button opens
/// the positions that can be given to that member.
/// </summary>
public class GuildMembersController : GuiController
{
    public UILabel LabelGuildName;
    public UILabel LabelMembers;
    public UITable TableMembers;
    public GuildMembersIcon GuildMembersIconModel;
    public GuildAppointedInfo AppointedInfo;

    Guild mGuild;
    List<GuildMembersIcon> mIcons = new List<GuildMembersIcon>();

    public Guild ShownGuild
    {
        get { return mGuild; }
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        mGuild = ParamS as Guild;
        if (mGuild == null)
        {
            mGuild = GameApp.GuildSystem.MyGuild;
        }
        UpdateInfo();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GuildMembers);
        return true;
    }

    /// <summary>
    /// Rebuilds the rows from the shown guild, highest medals first.
    /// </summary>
    public void UpdateInfo()
    {
        foreach (GuildMembersIcon icon in mIcons)
        {
            icon.transform.parent = null;
            Destroy(icon.gameObject);
        }
        mIcons.Clear();
        GuildMembersIconModel.gameObject.SetActive(false);
        if (mGuild == null)
        {
            return;
        }

        LabelGuildName.text = mGuild.GuildBase.Name;
        LabelMembers.text = mGuild.Members.Count + "/" + mGuild.GuildBase.MemberMax;

        List<GuildMember> members = new List<GuildMember>(mGuild.Members.Values);
        members.Sort(delegate(GuildMember a, GuildMember b)
        {
            int byMedal = b.Medal.CompareTo(a.Medal);
            return byMedal != 0 ? byMedal : a.PlayerId.CompareTo(b.PlayerId);
        });

        bool isOwnGuild = ReferenceEquals(mGuild, GameApp.GuildSystem.MyGuild);
        for (int i = 0; i < members.Count; i++)
        {
            GuildMembersIcon icon = Instantiate<GuildMembersIcon>(GuildMembersIconModel, GuildMembersIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = GuildMembersIconModel.transform.parent;
            icon.transform.localScale = GuildMembersIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.InitInfo(i + 1, members[i]);
            if (!isOwnGuild)
            {
                icon.ButtonFunction.gameObject.SetActive(false);
            }
            icon.OnclickIcon = OnclickMember;
            mIcons.Add(icon);
        }
        TableMembers.Reposition();
    }

    public List<GuildMembersIcon> Icons
    {
        get { return mIcons; }
    }

    void OnclickMember(GuildMembersIcon icon)
    {
        if (!ReferenceEquals(mGuild, GameApp.GuildSystem.MyGuild))
        {
            return;
        }
        AppointedInfo.InitInfo(icon.mGuildMember.PlayerId);
    }
}
