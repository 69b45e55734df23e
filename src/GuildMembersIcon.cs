/*
 * Fills one row of a guild member list from a GuildMember and passes clicks on its function button
 * to OnclickIcon. The row shows rank, level, medals with a medal tier sprite, position,
 * contribution, country flag and time since last login. InitInfo stores the member so that
 * UpdateInfo can refresh the localized position after it changes. The function button is shown
 * only when the player has a guild and the row is not the player's own member record.
 */
using UnityEngine;


using System;

public class GuildMembersIcon : MonoBehaviour
{
    public UILabel LabelRank;
    public UILabel LabelName;
    public UILocalize LocalizePosition;
    public UISprite SpritePosition;
    public UILabel LabelLevel;
    public UILabel LabelMedal;
    public UISprite MedalDan;
    public UILabel LabelContribute;
    public UILabel LabelLastLoginTime;
    public UIButton ButtonFunction;

    public Action<GuildMembersIcon> OnclickIcon;

    public GuildMember mGuildMember;
    public UISprite CountryFlag;

    void Start()
    {
        ButtonFunction.onClick.Add(new EventDelegate(OnclickFuction));
    }

    public void InitInfo(int rank, GuildMember member)
    {
        mGuildMember = member;
        LabelRank.text = rank + string.Empty;
        LabelLevel.text = mGuildMember.PlayerLevel + string.Empty;
        LabelMedal.text = mGuildMember.Medal + string.Empty;
        // The tier sprite always comes from the NGUIBig2 atlas. Its name is "medal" followed by
        // whatever GetMedalDanInfo returns for the member's medal count.
        MedalDan.atlas = GameGui.NGUIBig2;
        MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(mGuildMember.Medal);
        LabelName.text = mGuildMember.PlayerName;
        LocalizePosition.SetKey(mGuildMember.PositionType.ToString());
        SpritePosition.spriteName = "pos" + (int)mGuildMember.PositionType;
        LabelContribute.text = mGuildMember.Contribute + string.Empty;
        LabelLastLoginTime.text = GameWorld.GetTimeString(GameApp.GameSystemTime - mGuildMember.LastLoginTime, false);
        CountryFlag.spriteName = GameApp.GetCountryName(member.CountryFlag);

        // When the player has no guild there is no own record to compare against, so the button is
        // hidden.
        if (GameApp.GuildSystem.MyGuild == null)
        {
            ButtonFunction.gameObject.SetActive(false);
        }
        else
        {
            ButtonFunction.gameObject.SetActive(!ReferenceEquals(member, GameApp.GuildSystem.MyGuild.MyMemberInfo));
        }
    }

    /// <summary>
    /// Only the localized position text is refreshed; the pos sprite set by InitInfo is left
    /// unchanged.
    /// </summary>
    public void UpdateInfo()
    {
        LocalizePosition.SetKey(mGuildMember.PositionType.ToString());
    }

    void OnclickFuction()
    {
        Debug.Log("OnclickFuction");
        if (OnclickIcon != null)
        {
            OnclickIcon(this);
        }
    }
}
