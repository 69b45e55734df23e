/*
 * Builds a panel for appointing a chosen guild member, with one GuildAppointedIcon per position
 * type except Commoner, King and Rider. The icons are stored by type, so that after an appointment
 * the target row and the member's previous row can be refreshed, and then the member list is
 * updated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildAppointedInfo : MonoBehaviour
{
    public UILocalize LocalizeName;
    public UITable TableAppoints;
    public GuildAppointedIcon GuildAppointedIconModel;

    int mTargetPlayerId;

    Dictionary<EGuildPostionType, GuildAppointedIcon> mAppointIcons = new Dictionary<EGuildPostionType, GuildAppointedIcon>();

    void Start()
    {
        GuildAppointedIconModel.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Re-enables the Animation on disable so the panel's animation is ready when it opens
        // again.
        gameObject.GetComponent<Animation>().enabled = true;
    }

    public void InitInfo(int targetPlayerId)
    {
        gameObject.SetActive(true);
        gameObject.GetComponent<Animation>().enabled = true;

        // targetPlayerId must be a key in Members.
        LocalizeName.SetKey("AppointedTo",GameApp.GuildSystem.MyGuild.Members[targetPlayerId].PlayerName);

        foreach (var v in mAppointIcons.Values)
        {
            // Old icons are detached before Destroy so TableAppoints.Reposition does not lay out
            // rows that only disappear at frame end.
            v.transform.parent = null;
            Destroy(v.gameObject);
        }

        mAppointIcons.Clear();

        mTargetPlayerId = targetPlayerId;

        foreach (int value in Enum.GetValues(typeof(EGuildPostionType)))
        {
            EGuildPostionType type = (EGuildPostionType)value;
            if (type == EGuildPostionType.Commoner || type == EGuildPostionType.King || type == EGuildPostionType.Rider)
                continue;

            GuildAppointedIcon icon = Instantiate<GuildAppointedIcon>(GuildAppointedIconModel, GuildAppointedIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = GuildAppointedIconModel.transform.parent;
            icon.transform.localScale = GuildAppointedIconModel.transform.localScale;
            // Appends the enum value, so each clone gets its own name.
            icon.name += "" + value;
            icon.gameObject.SetActive(true);
            icon.InitPositionInfo(type);
            icon.ActionAppoint = OnAppointed;

            mAppointIcons.Add(type, icon);
        }
        TableAppoints.Reposition();
    }

    void OnAppointed(GuildAppointedIcon icon)
    {
        // The member's position is read before the request, because the callback runs after it has
        // changed.
        EGuildPostionType beforeType = GameApp.GuildSystem.MyGuild.Members[mTargetPlayerId].PositionType;

        GameApp.GuildSystem.MyGuild.AppointPosition(mTargetPlayerId, icon.mPostionType, () =>
        {
            icon.InitPositionInfo(icon.mPostionType);

            // Only the old row is refreshed, and only when it is a different type that is shown in
            // the panel. Commoner, King and Rider have no row.
            if (beforeType != icon.mPostionType && mAppointIcons.ContainsKey(beforeType))
            {
                mAppointIcons[beforeType].InitPositionInfo(beforeType);
            }

            //update mamber list;
            GuildMembersController guildMembers = (GuildMembersController)GameApp.GameGui.GetUI(EUiPanel.GuildMembers);
            guildMembers.UpdateInfo();
        });
    }
}
