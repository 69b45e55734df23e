/*
 * Turns the server's guild war lists into lookups the battle screens read. SetGuilds fills the
 * four guild tables together, SetTowns fills the town table and SetPlayers fills the player list.
 * Each can be called alone and in any order. A call with a list replaces what that method filled
 * before, while a null list changes nothing.
 */
using System.Collections.Generic;

/// <summary>
/// The guild battle as the server last reported it: each guild's score, which side of the map
/// (orientation 0 to 3) each guild holds, and the towns on the map keyed by process id.
/// </summary>
public class GuildActivityInfo
{
    public int BattleId;

    /// <summary>
    /// Score of each guild, keyed by guild id.
    /// </summary>
    public Dictionary<int, int> UnionInfo = new Dictionary<int, int>();

    /// <summary>
    /// The guild id on each side of the map, keyed by orientation.
    /// </summary>
    public Dictionary<int, int> OrientationIdToGuildID = new Dictionary<int, int>();

    /// <summary>
    /// Guild names by guild id; a null name is stored as an empty string.
    /// </summary>
    public Dictionary<int, string> GuildIdToNameDic = new Dictionary<int, string>();

    public Dictionary<int, Guild> AllGuild = new Dictionary<int, Guild>();

    /// <summary>
    /// Towns keyed by process id; of two towns with the same id, the later one is kept.
    /// </summary>
    public Dictionary<int, EachTownInfo> EachTownInfoDic = new Dictionary<int, EachTownInfo>();

    /// <summary>
    /// Players in the order the server sent them.
    /// </summary>
    public List<EachPlayInfo> PlayerInfos = new List<EachPlayInfo>();

    public void SetGuilds(List<SprotoType.union.WarGuild> guilds)
    {
        if (guilds == null)
        {
            return;
        }
        // The tables are cleared only after the null check, so an empty list empties them but a
        // missing one keeps the last battle's guilds.
        UnionInfo.Clear();
        OrientationIdToGuildID.Clear();
        GuildIdToNameDic.Clear();
        AllGuild.Clear();
        foreach (SprotoType.union.WarGuild warGuild in guilds)
        {
            int guildId = (int)warGuild.guild_id;
            UnionInfo[guildId] = (int)warGuild.score;
            // If two guilds report the same orientation, the later guild takes that side.
            OrientationIdToGuildID[(int)warGuild.orientation] = guildId;
            GuildIdToNameDic[guildId] = warGuild.name ?? string.Empty;

            Guild guild = new Guild();
            guild.GuildBase.GuildId = guildId;
            guild.GuildBase.Name = warGuild.name ?? string.Empty;
            guild.GuildBase.CountryFlag = (int)warGuild.country;
            if (warGuild.banner != null)
            {
                // The banner is at least four long: two entries give [a, b, 0, 0], and six keep
                // all six. Without a banner, the new Guild keeps its own.
                int[] banner = new int[System.Math.Max(4, warGuild.banner.Count)];
                for (int i = 0; i < warGuild.banner.Count; i++)
                {
                    banner[i] = (int)warGuild.banner[i];
                }
                guild.GuildBase.BannerArr = banner;
            }
            AllGuild[guildId] = guild;
        }
    }

    public void SetTowns(List<SprotoType.union.WarTown> towns)
    {
        if (towns == null)
        {
            return;
        }
        // Same rule as the guilds: only a non-null list replaces the towns.
        EachTownInfoDic.Clear();
        foreach (SprotoType.union.WarTown warTown in towns)
        {
            EachTownInfo town = new EachTownInfo();
            town.ProcessId = (int)warTown.process_id;
            town.OrientationId = (int)warTown.orientation;
            town.PlayerId = (int)warTown.uid;
            town.PlayerName = warTown.name ?? string.Empty;
            town.PlayerLevel = (int)warTown.level;
            town.CountryFlag = (int)warTown.country;
            town.PlayerPosition = (int)warTown.position;
            town.AttackStatus = (int)warTown.attack_status;
            EachTownInfoDic[town.ProcessId] = town;
        }
    }

    public void SetPlayers(List<SprotoType.union.WarPlayer> players)
    {
        if (players == null)
        {
            return;
        }
        // Nothing here is keyed, so a player sent twice appears twice.
        PlayerInfos.Clear();
        foreach (SprotoType.union.WarPlayer warPlayer in players)
        {
            EachPlayInfo info = new EachPlayInfo();
            info.PlayerId = (int)warPlayer.uid;
            info.PlayerName = warPlayer.name ?? string.Empty;
            info.PlayerLevel = (int)warPlayer.level;
            info.PlayerCountryFlag = (int)warPlayer.country;
            info.Position = (int)warPlayer.position;
            info.Score = (int)warPlayer.score;
            info.KillKingNum = (int)warPlayer.kill_king;
            info.KillSentryNum = (int)warPlayer.kill_sentry;
            PlayerInfos.Add(info);
        }
    }
}
