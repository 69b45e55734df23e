/*
 * Shows one guild position with one child slot per seat it allows. Held seats are listed first and
 * empty ones after. Each InitPositionInfo call rebuilds the slots from the guild's current data,
 * so it can be repeated after appointments. Firing a holder asks the guild to remove them and, in
 * the callback, clears that slot in place and updates the count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildAppointedIcon : MonoBehaviour
{
    public UIButton ButtonAppoint;
    public UILocalize LocalizePositionName;
    public UISprite SpritePosition;
    public UILabel LabelNumber;
    public UILocalize LocaizeInfo;
    public UITable TableChildren;
    public GuildAppointedIconChild ChildModel;
    public Action<GuildAppointedIcon> ActionAppoint;

    public EGuildPostionType mPostionType;


    List<GuildAppointedIconChild> mChildrenIcon = new List<GuildAppointedIconChild>();

    void Start()
    {
        ButtonAppoint.onClick.Add(new EventDelegate(OnclickAppoint));

        // The model stays hidden and serves only as the template for clones.
        ChildModel.gameObject.SetActive(false);
    }

    public void InitPositionInfo( EGuildPostionType type)
    {
        mPostionType = type;
        foreach (var v in mChildrenIcon)
        {
            // Detaching first takes the old slots out of the table at once, since Destroy takes
            // effect only at the end of the frame and Reposition below would otherwise still lay
            // them out.
            v.transform.parent = null;
            Destroy(v.gameObject);
        }
        mChildrenIcon.Clear();

        // The position must be present in PositionDic, and every holder id must be in Members.
        List<int> holderIds = GameApp.GuildSystem.MyGuild.PositionDic[type];
        int postionMaxCount = GameApp.GuildSystem.MyGuild.GetPositionCount(type);

        
        // Example: a maximum of 3 with holders [12, 40] gives two named slots and one empty slot
        // with id 0, and the label reads "2/3".
        for (int i = 0; i < postionMaxCount; i++)
        {
            int playerId = 0;
            string playerName = string.Empty;
            if (holderIds.Count > i)
            {
                playerId = holderIds[i];
                playerName = GameApp.GuildSystem.MyGuild.Members[playerId].PlayerName;
            }

            GuildAppointedIconChild child = Instantiate<GuildAppointedIconChild>(ChildModel, ChildModel.transform.position, Quaternion.identity);
            child.transform.parent = ChildModel.transform.parent;
            child.transform.localScale = ChildModel.transform.localScale;
            child.gameObject.SetActive(true);
            child.InitInfo(playerId, playerName);
            child.ActionFire = OnclickChildFire;
            mChildrenIcon.Add(child);
        }
        TableChildren.Reposition();

        GuildPositionTemplate guildPositionTemplate = GuildPositionTemplate.PositionDic[type];
        LocalizePositionName.SetKey(guildPositionTemplate.Name);
        SpritePosition.spriteName = "pos" + (int)guildPositionTemplate.PositionType;
        LabelNumber.text = holderIds.Count + "/" + postionMaxCount;
        LocaizeInfo.SetKey(guildPositionTemplate.Info);

        EGuildPostionType myPositionType = GameApp.GuildSystem.MyGuild.MyMemberInfo.PositionType;

        GuildPositionTemplate myPositionTemplate = GuildPositionTemplate.PositionDic[myPositionType];

        // The appoint button appears only when the viewer's position level is numerically lower
        // than this position's level.
        ButtonAppoint.gameObject.SetActive(myPositionTemplate.PositionLevel < guildPositionTemplate.PositionLevel);

    }

    void OnclickChildFire(GuildAppointedIconChild child)
    {
        // The slot is reset only after FirePosition runs its callback, and the count is re-read
        // from PositionDic at that point.
        GameApp.GuildSystem.MyGuild.FirePosition(child.mPlayerId, () => 
        {
            child.InitInfo(0, string.Empty);

            List<int> holderIds = GameApp.GuildSystem.MyGuild.PositionDic[mPostionType];
            int postionMaxCount = GameApp.GuildSystem.MyGuild.GetPositionCount(mPostionType);
            LabelNumber.text = holderIds.Count + "/" + postionMaxCount;
        });
    }

    void OnclickAppoint()
    {
        if (ActionAppoint != null)
            ActionAppoint(this);
    }
}
