/*
 * Builds a guild profile from the server's GuildInfo, with a default for every field so a profile
 * is usable even when built from nothing. FromInfos maps a list one to one through FromInfo.
 */
using System.Collections.Generic;

/// <summary>
/// A guild's public profile, as search, recommendation, rankings and the members panel show it.
/// </summary>
public class GuildBase
{
    public int GuildId;
    public string Name = string.Empty;
    public string Description = string.Empty;
    /// <summary>
    /// Background banner, its colour, emblem banner and its colour.
    /// </summary>
    public int[] BannerArr = new int[4];
    public int MemberCount;
    public int MemberMax;
    public int CountryFlag;
    public EGuildInviteType InviteType = EGuildInviteType.Open;
    public int MedalMin;
    public int MedalTotal;
    public int Level;

    /// <summary>
    /// "members/maximum", for example "12/30".
    /// </summary>
    public string MembersNumber
    {
        get { return MemberCount + "/" + MemberMax; }
    }

    public static GuildBase FromInfo(SprotoType.union.GuildInfo info)
    {
        GuildBase guildBase = new GuildBase();
        // A null info gives the defaults: id 0, empty texts, a banner of four zeros and Open
        // invitation.
        if (info == null)
        {
            return guildBase;
        }
        guildBase.GuildId = (int)info.guild_id;
        guildBase.Name = info.name ?? string.Empty;
        guildBase.Description = info.description ?? string.Empty;
        if (info.banner != null)
        {
            // The banner is padded to at least four entries, so [3, 7] becomes [3, 7, 0, 0]; a
            // longer banner is kept whole.
            int[] banner = new int[System.Math.Max(4, info.banner.Count)];
            for (int i = 0; i < info.banner.Count; i++)
            {
                banner[i] = (int)info.banner[i];
            }
            guildBase.BannerArr = banner;
        }
        guildBase.MemberCount = (int)info.member_count;
        guildBase.MemberMax = (int)info.member_max;
        guildBase.CountryFlag = (int)info.country;
        // The invite type is cast as sent, so a number no member has is kept as that number.
        guildBase.InviteType = (EGuildInviteType)info.invite_type;
        guildBase.MedalMin = (int)info.medal_min;
        guildBase.MedalTotal = (int)info.medal_total;
        guildBase.Level = (int)info.level;
        return guildBase;
    }

    public static List<GuildBase> FromInfos(List<SprotoType.union.GuildInfo> infos)
    {
        List<GuildBase> list = new List<GuildBase>();
        // A null list gives an empty list. A null entry gives a default profile, so positions stay
        // matched with the input.
        if (infos != null)
        {
            foreach (SprotoType.union.GuildInfo info in infos)
            {
                list.Add(FromInfo(info));
            }
        }
        return list;
    }
}
