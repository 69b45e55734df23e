/*
 * Fills one guild member row in a ranking list from a GuildMember and reports clicks on its
 * function button through OnclickIcon. InitIcon must run before UpdatePosition, because
 * UpdatePosition rereads the position from the member that InitIcon stores. The function button is
 * hidden on the row that shows the local player's own member record.
 */
using System;
using UnityEngine;
public class GuildMemberRankIcon : MonoBehaviour
{
    public UILabel LabelRank;
    public UILabel LabelName;
    public UILocalize LocalizePostion;
    public UISprite SpritePosition;
    public UILabel LabelValue;
    public UILabel LabelLevel;
    public UILabel LabelLastOnlineTimeLeft;
    public UIButton ButtonFunction;
    public UISprite CountryFlag;

    public Action<GuildMemberRankIcon> OnclickIcon;

    public GuildMember mMember;
    void Start()
    {
        ButtonFunction.onClick.Add(new EventDelegate(OnclickFuction));
    }

    public void InitIcon(int rank, bool isMedal, GuildMember member, bool isBossScore = false)
    {
        mMember = member;
        LabelRank.text = rank + string.Empty;
        LabelName.text = member.PlayerName;
        LocalizePostion.SetKey(member.PositionType.ToString());
        SpritePosition.spriteName = "pos" + (int)member.PositionType;
        // The value column shows medals or contribution. For boss score rankings it looks the
        // member up by PlayerId in the local guild's member table, so that member must be present
        // there.
        if (!isBossScore)
            LabelValue.text = (isMedal ? member.Medal : member.Contribute) + string.Empty;
        else
            LabelValue.text = GameApp.GuildSystem.MyGuild.Members[member.PlayerId].BossScore.ToString();
        LabelLevel.text = member.PlayerLevel + string.Empty;
        // The last-login label shows the time elapsed, which is the current game time minus the
        // member's login time.
        LabelLastOnlineTimeLeft.text = GameWorld.GetTimeString(GameApp.GameSystemTime - member.LastLoginTime, false);
        CountryFlag.spriteName = GameApp.GetCountryName(member.CountryFlag);
        ButtonFunction.gameObject.SetActive(!ReferenceEquals(member, GameApp.GuildSystem.MyGuild.MyMemberInfo));
    }

    /// <summary>
    /// Call this after the stored member's position changes to refresh the localized title and the
    /// sprite; a PositionType whose numeric value is 2 selects sprite pos2.
    /// </summary>
    public void UpdatePosition()
    {
        LocalizePostion.SetKey(mMember.PositionType.ToString());
        SpritePosition.spriteName = "pos" + (int)mMember.PositionType;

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
