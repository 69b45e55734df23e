// Stand-in for the game server's guilds and rankings: the guilds of town.json's "social" part, kept in memory with their members and join requests; the guild the player joined is kept with the player's state and named in the town message.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using SprotoType;

/// <summary>
/// Guild recommend and search (by name), visit (members), join (the first member of a guild
/// without a king leads it), the player's guild with its join requests, accepting or refusing a
/// request, positions, and the rankings: players by medals or by world boss score, guilds by medals.
/// The player's own rows carry the kept level, the medals of the kept battle results and the sum of
/// the kept world boss scores.
/// </summary>
public partial class GameServer
{
    private class SocialGuild
    {
        public union.GuildInfo Info;
        public readonly List<union.MemberInfo> Members = new List<union.MemberInfo>();
        public readonly List<union.ApplyInfo> Applies = new List<union.ApplyInfo>();
    }

    private readonly List<SocialGuild> mGuilds = new List<SocialGuild>();
    private long mGuildId;

    /// <summary>
    /// The id of the guild the account is in (0: none).
    /// </summary>
    public long GuildId
    {
        get { lock (mLock) { return mGuildId; } }
    }

    partial void LoadSocial(JsonElement root)
    {
        JsonElement social;
        if (!root.TryGetProperty("social", out social))
        {
            return;
        }
        foreach (JsonElement g in social.GetProperty("guilds").EnumerateArray())
        {
            SocialGuild guild = new SocialGuild();
            guild.Info = new union.GuildInfo
            {
                guild_id = g.GetProperty("guild_id").GetInt64(),
                name = g.GetProperty("name").GetString(),
                description = g.GetProperty("description").GetString(),
                banner = g.GetProperty("banner").EnumerateArray().Select(b => b.GetInt64()).ToList(),
                member_max = g.GetProperty("member_max").GetInt64(),
                country = g.GetProperty("country").GetInt64(),
                invite_type = g.GetProperty("invite_type").GetInt64(),
                medal_min = g.GetProperty("medal_min").GetInt64(),
                level = g.GetProperty("level").GetInt64(),
            };
            foreach (JsonElement m in g.GetProperty("members").EnumerateArray())
            {
                guild.Members.Add(new union.MemberInfo
                {
                    uid = m.GetProperty("uid").GetInt64(),
                    name = m.GetProperty("name").GetString(),
                    level = m.GetProperty("level").GetInt64(),
                    medal = m.GetProperty("medal").GetInt64(),
                    position = m.GetProperty("position").GetInt64(),
                    boss_score = m.TryGetProperty("boss_score", out JsonElement boss) ? boss.GetInt64() : 0,
                    country = g.GetProperty("country").GetInt64(),
                });
            }
            foreach (JsonElement a in g.GetProperty("applies").EnumerateArray())
            {
                guild.Applies.Add(new union.ApplyInfo
                {
                    uid = a.GetProperty("uid").GetInt64(),
                    name = a.GetProperty("name").GetString(),
                    level = a.GetProperty("level").GetInt64(),
                    medal = a.GetProperty("medal").GetInt64(),
                    apply_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - a.GetProperty("age").GetInt64(),
                });
            }
            mGuilds.Add(guild);
        }
        // The guild the player joined, as kept with the player's state.
        JsonNode kept = mPlayer["guild"];
        SocialGuild mine = kept != null ? GuildOf((long)kept["guild_id"]) : null;
        if (mine != null)
        {
            mine.Members.Add(PlayerMember(mine, (long)kept["position"]));
            mGuildId = mine.Info.guild_id;
        }

        mAnswers[(int)EServerMsgId.GC_GUILD_RECOMMEND] = (data, offset) =>
        {
            lock (mLock)
            {
                return new GuildSearch.response { guilds = mGuilds.Where(g => g.Members.Count < g.Info.member_max).Select(InfoOf).ToList() };
            }
        };
        mAnswers[(int)EServerMsgId.GC_GUILD_SEARCH] = (data, offset) =>
        {
            GuildSearch.request request = new GuildSearch.request();
            request.init(data, offset);
            string name = request.name ?? string.Empty;
            lock (mLock)
            {
                return new GuildSearch.response { guilds = mGuilds.Where(g => g.Info.name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Select(InfoOf).ToList() };
            }
        };
        mAnswers[(int)EServerMsgId.GC_GUILD_MEMBERS] = (data, offset) =>
        {
            GuildMembers.request request = new GuildMembers.request();
            request.init(data, offset);
            lock (mLock)
            {
                SocialGuild guild = GuildOf(request.guild_id);
                return guild == null ? new GuildMembers.response { errcode = 1 } : new GuildMembers.response { errcode = 0, guild = InfoOf(guild), members = MembersOf(guild) };
            }
        };
        mAnswers[(int)EServerMsgId.GC_GUILD_LOAD] = (data, offset) =>
        {
            GuildLoad.request request = new GuildLoad.request();
            request.init(data, offset);
            lock (mLock)
            {
                SocialGuild guild = GuildOf(request.guild_id);
                if (guild == null || guild.Members.All(m => m.uid != mUid))
                {
                    return new GuildLoad.response { errcode = 1 };
                }
                // Only the king and riders see the join requests.
                bool leads = MyPosition(guild) == (int)EGuildPostionType.King || MyPosition(guild) == (int)EGuildPostionType.Rider;
                return new GuildLoad.response { errcode = 0, guild = InfoOf(guild), members = MembersOf(guild), applies = leads ? guild.Applies : new List<union.ApplyInfo>() };
            }
        };
        mAnswers[(int)EServerMsgId.GC_GUILD_JOIN] = (data, offset) =>
        {
            GuildJoin.request request = new GuildJoin.request();
            request.init(data, offset);
            lock (mLock)
            {
                SocialGuild guild = GuildOf(request.guild_id);
                // A player joining its own guild again gets it back.
                if (guild != null && mGuildId == guild.Info.guild_id)
                {
                    return new GuildJoin.response { errcode = 0, guild = InfoOf(guild), members = MembersOf(guild) };
                }
                if (guild == null || mGuildId != 0 || guild.Members.Count >= guild.Info.member_max || guild.Info.invite_type == (int)EGuildInviteType.Close)
                {
                    return new GuildJoin.response { errcode = 1 };
                }
                bool kingless = guild.Members.All(m => m.position != (int)EGuildPostionType.King);
                union.MemberInfo me = PlayerMember(guild, kingless ? (int)EGuildPostionType.King : (int)EGuildPostionType.Commoner);
                guild.Members.Add(me);
                mGuildId = guild.Info.guild_id;
                mPlayer["guild"] = new JsonObject { ["guild_id"] = mGuildId, ["position"] = me.position };
                SavePlayer();
                return new GuildJoin.response { errcode = 0, guild = InfoOf(guild), members = MembersOf(guild) };
            }
        };
        mAnswers[(int)EServerMsgId.GC_GUILD_APPLY_HANDLE] = (data, offset) =>
        {
            GuildApplyHandle.request request = new GuildApplyHandle.request();
            request.init(data, offset);
            lock (mLock)
            {
                SocialGuild guild = GuildOf(mGuildId);
                union.ApplyInfo apply = guild == null ? null : guild.Applies.FirstOrDefault(a => a.uid == request.uid);
                if (apply == null || MyPosition(guild) == (int)EGuildPostionType.Commoner || (request.accept == 1 && guild.Members.Count >= guild.Info.member_max))
                {
                    return new GuildApplyHandle.response { errcode = 1 };
                }
                guild.Applies.Remove(apply);
                if (request.accept != 1)
                {
                    return new GuildApplyHandle.response { errcode = 0 };
                }
                union.MemberInfo member = new union.MemberInfo { uid = apply.uid, name = apply.name, level = apply.level, medal = apply.medal, country = apply.country, position = (int)EGuildPostionType.Commoner, last_login = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                guild.Members.Add(member);
                return new GuildApplyHandle.response { errcode = 0, member = member };
            }
        };
        mAnswers[(int)EServerMsgId.GC_GUILD_APPOINT] = (data, offset) =>
        {
            GuildAppoint.request request = new GuildAppoint.request();
            request.init(data, offset);
            return new GuildAppoint.response { errcode = SetPosition(request.uid, request.position) ? 0 : 1 };
        };
        mAnswers[(int)EServerMsgId.GC_GUILD_FIRE] = (data, offset) =>
        {
            GuildFire.request request = new GuildFire.request();
            request.init(data, offset);
            return new GuildFire.response { errcode = SetPosition(request.uid, (int)EGuildPostionType.Commoner) ? 0 : 1 };
        };
        mAnswers[(int)EServerMsgId.GC_RANK_LIST] = (data, offset) =>
        {
            RankList.request request = new RankList.request();
            request.init(data, offset);
            lock (mLock)
            {
                if (request.type == 2)
                {
                    return new RankList.response { guilds = mGuilds.Select(InfoOf).OrderByDescending(g => g.medal_total).ToList() };
                }
                List<union.MemberInfo> players = mGuilds.SelectMany(g => g.Members).Where(m => m.uid != mUid).ToList();
                players.Add(new union.MemberInfo { uid = mUid, name = mTownName, level = (long)mPlayer["level"], medal = Medals(), boss_score = BossScores().Sum(b => (long)b) });
                // Type 4 ranks by world boss score, the others by medals.
                return new RankList.response { players = players.OrderByDescending(m => request.type == 4 ? m.boss_score : m.medal).ToList() };
            }
        };
    }

    // The player's medals: those of the kept battle results.
    private long Medals()
    {
        return mPlayer["results"].AsArray().Sum(r => (long)r["medal"]);
    }

    // The player's own row in a guild.
    private union.MemberInfo PlayerMember(SocialGuild guild, long position)
    {
        return new union.MemberInfo
        {
            uid = mUid,
            name = mTownName,
            level = (long)mPlayer["level"],
            medal = Medals(),
            boss_score = BossScores().Sum(b => (long)b),
            position = position,
            country = guild.Info.country,
            last_login = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
        };
    }

    // The guild's members as an answer shows them: the player's own row built from what is kept.
    private List<union.MemberInfo> MembersOf(SocialGuild guild)
    {
        return guild.Members.Select(m => m.uid == mUid ? PlayerMember(guild, m.position) : m).ToList();
    }

    private SocialGuild GuildOf(long guildId)
    {
        return mGuilds.FirstOrDefault(g => g.Info.guild_id == guildId);
    }

    private long MyPosition(SocialGuild guild)
    {
        union.MemberInfo me = guild.Members.FirstOrDefault(m => m.uid == mUid);
        return me == null ? 0 : me.position;
    }

    // The king or a rider of the player's guild gives a member of it a position.
    private bool SetPosition(long uid, long position)
    {
        lock (mLock)
        {
            SocialGuild guild = GuildOf(mGuildId);
            union.MemberInfo member = guild == null ? null : guild.Members.FirstOrDefault(m => m.uid == uid);
            long mine = guild == null ? 0 : MyPosition(guild);
            if (member == null || (mine != (int)EGuildPostionType.King && mine != (int)EGuildPostionType.Rider))
            {
                return false;
            }
            member.position = position;
            return true;
        }
    }

    // The profile as lists show it: member count and medal total follow the members.
    private union.GuildInfo InfoOf(SocialGuild guild)
    {
        union.GuildInfo info = guild.Info;
        return new union.GuildInfo
        {
            guild_id = info.guild_id, name = info.name, description = info.description, banner = info.banner, member_count = guild.Members.Count,
            member_max = info.member_max, country = info.country, invite_type = info.invite_type, medal_min = info.medal_min,
            medal_total = MembersOf(guild).Sum(m => m.medal), level = info.level,
        };
    }
}
