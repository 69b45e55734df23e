using System;
using System.Collections.Generic;

/// <summary>
/// A guild with its members keyed by player id. The player's own guild (GuildSystem.MyGuild) also
/// holds the join requests; MyMemberInfo is the player's own entry in Members, the same object.
/// </summary>
public class Guild
{
    public GuildBase GuildBase = new GuildBase();

    public Dictionary<int, GuildMember> Members = new Dictionary<int, GuildMember>();

    public List<GuildApply> Applies = new List<GuildApply>();

    /// <summary>
    /// Seats of each position; Commoner has as many seats as the guild has members.
    /// </summary>
    static readonly Dictionary<EGuildPostionType, int> msPositionSeats = new Dictionary<EGuildPostionType, int>
    {
        { EGuildPostionType.King, 1 },
        { EGuildPostionType.Rider, 2 },
        { EGuildPostionType.Sentry, 4 },
    };

    /// <summary>
    /// The player's own member entry, or null when the player is not in this guild.
    /// </summary>
    public GuildMember MyMemberInfo
    {
        get
        {
            GuildMember member = null;
            if (GameApp.GameWorld != null && GameApp.GameWorld.PlayerTown != null)
            {
                Members.TryGetValue(GameApp.GameWorld.PlayerTown.PlayerId, out member);
            }
            return member;
        }
    }

    /// <summary>
    /// The player ids holding each position, in member order, with an entry (maybe empty) for
    /// every position.
    /// </summary>
    public Dictionary<EGuildPostionType, List<int>> PositionDic
    {
        get
        {
            Dictionary<EGuildPostionType, List<int>> dic = new Dictionary<EGuildPostionType, List<int>>();
            foreach (EGuildPostionType type in Enum.GetValues(typeof(EGuildPostionType)))
            {
                dic[type] = new List<int>();
            }
            foreach (GuildMember member in Members.Values)
            {
                if (!dic.ContainsKey(member.PositionType))
                {
                    dic[member.PositionType] = new List<int>();
                }
                dic[member.PositionType].Add(member.PlayerId);
            }
            return dic;
        }
    }

    public int GetPositionCount(EGuildPostionType type)
    {
        int count;
        if (msPositionSeats.TryGetValue(type, out count))
        {
            return count;
        }
        return Math.Max(GuildBase.MemberMax, Members.Count);
    }

    /// <summary>
    /// Asks the server to move a member back to Commoner; the member and callback are updated
    /// once it agrees.
    /// </summary>
    public void FirePosition(int playerId, Action callback)
    {
        SprotoType.GuildFire.request request = new SprotoType.GuildFire.request();
        request.uid = playerId;
        GameApp.GuildSystem.Request(request, (int)EServerMsgId.GC_GUILD_FIRE, delegate(Sproto.SprotoTypeBase body)
        {
            SprotoType.GuildFire.response response = body as SprotoType.GuildFire.response;
            if (response != null && response.errcode != 0)
            {
                GameApp.GuildSystem.Tips("GuildOperationFailed");
                return;
            }
            GuildMember member;
            if (Members.TryGetValue(playerId, out member))
            {
                member.PositionType = EGuildPostionType.Commoner;
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Asks the server to appoint a member to a position; refused locally when every seat is taken.
    /// </summary>
    public void AppointPosition(int playerId, EGuildPostionType type, Action callback)
    {
        GuildMember target;
        if (!Members.TryGetValue(playerId, out target))
        {
            return;
        }
        if (target.PositionType != type && PositionDic[type].Count >= GetPositionCount(type))
        {
            GameApp.GuildSystem.Tips("GuildPositionFull");
            return;
        }
        SprotoType.GuildAppoint.request request = new SprotoType.GuildAppoint.request();
        request.uid = playerId;
        request.position = (int)type;
        GameApp.GuildSystem.Request(request, (int)EServerMsgId.GC_GUILD_APPOINT, delegate(Sproto.SprotoTypeBase body)
        {
            SprotoType.GuildAppoint.response response = body as SprotoType.GuildAppoint.response;
            if (response != null && response.errcode != 0)
            {
                GameApp.GuildSystem.Tips("GuildOperationFailed");
                return;
            }
            target.PositionType = type;
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Builds a guild from a profile and member list; duplicated player ids keep the last entry.
    /// </summary>
    public static Guild FromInfo(SprotoType.union.GuildInfo info, List<SprotoType.union.MemberInfo> members)
    {
        Guild guild = new Guild();
        guild.GuildBase = GuildBase.FromInfo(info);
        if (members != null)
        {
            foreach (SprotoType.union.MemberInfo memberInfo in members)
            {
                GuildMember member = GuildMember.FromInfo(memberInfo);
                guild.Members[member.PlayerId] = member;
            }
        }
        return guild;
    }
}
