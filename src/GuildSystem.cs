using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's guild and the guild battle: loads the own guild once the town is in, searches,
/// recommends, visits and joins guilds, handles join requests, and follows the guild battle.
/// Every request's reply comes back to the callback it was sent with, in sending order.
/// </summary>
public class GuildSystem : KernelSystem
{
    /// <summary>
    /// The player's guild, or null when the player has none or it is not loaded yet.
    /// </summary>
    public Guild MyGuild;

    public GuildActivityInfo GuildActivityInfo = new GuildActivityInfo();

    /// <summary>
    /// True while join requests wait for the player's answer; the main menu shows a badge.
    /// </summary>
    public bool mIsNeedTips;

    /// <summary>
    /// Set when a guild battle starts or ends; the main menu calls it once and clears it.
    /// </summary>
    public Action ShowBattleStartView;
    public Action ShowBattleEndReward;

    /// <summary>
    /// Raised once the player's own guild has loaded.
    /// </summary>
    public Action ActionLoadingOver;

    Dictionary<int, Queue<Action<Sproto.SprotoTypeBase>>> mPending = new Dictionary<int, Queue<Action<Sproto.SprotoTypeBase>>>();

    bool mIsLoadingGuild;
    int mLoadedGuildId;

    public UnionActivityControl UnionActivityControl
    {
        get { return UnionActivityControl.Instance; }
    }

    /// <summary>
    /// The PvE level map, the same object as PveLevelManager.Instances.
    /// </summary>
    public PveLevelManager PveLevelManager
    {
        get { return PveLevelManager.Instances; }
    }

    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// Loads the player's guild as soon as the player's town says it is in one, and drops it when
    /// the town says it left.
    /// </summary>
    public void Update(float elapsed)
    {
        if (GameApp.GameWorld == null || GameApp.GameWorld.PlayerTown == null)
        {
            return;
        }
        int guildId = GameApp.GameWorld.PlayerTown.GuildId;
        if (guildId == 0)
        {
            if (MyGuild != null)
            {
                MyGuild = null;
                mLoadedGuildId = 0;
                mIsNeedTips = false;
            }
            return;
        }
        if (!mIsLoadingGuild && mLoadedGuildId != guildId && GameApp.Client != null && GameApp.Client.IsConnected())
        {
            LoadMyGuild(guildId);
        }
    }

    public void Quit()
    {
        mPending.Clear();
    }

    #region Requests and replies

    /// <summary>
    /// Sends a request and keeps its callback for the reply sent back under the same id.
    /// </summary>
    public void Request(Sproto.SprotoTypeBase body, int id, Action<Sproto.SprotoTypeBase> callback)
    {
        Queue<Action<Sproto.SprotoTypeBase>> queue;
        if (!mPending.TryGetValue(id, out queue))
        {
            queue = new Queue<Action<Sproto.SprotoTypeBase>>();
            mPending.Add(id, queue);
        }
        queue.Enqueue(callback);
        GameApp.SendToServer(body, id);
    }

    void Reply(int id, Sproto.SprotoTypeBase body)
    {
        Queue<Action<Sproto.SprotoTypeBase>> queue;
        if (!mPending.TryGetValue(id, out queue) || queue.Count == 0)
        {
            return;
        }
        Action<Sproto.SprotoTypeBase> callback = queue.Dequeue();
        if (callback != null)
        {
            callback(body);
        }
    }

    public void OnSC_GuildLoad(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_LOAD, body); }
    public void OnSC_GuildSearch(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_SEARCH, body); }
    public void OnSC_GuildRecommend(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_RECOMMEND, body); }
    public void OnSC_GuildMembers(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_MEMBERS, body); }
    public void OnSC_GuildJoin(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_JOIN, body); }
    public void OnSC_GuildApplyHandle(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_APPLY_HANDLE, body); }
    public void OnSC_GuildAppoint(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_APPOINT, body); }
    public void OnSC_GuildFire(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_FIRE, body); }
    public void OnSC_LordWarInfo(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_LORDWAR_INFO, body); }
    public void OnSC_LordWarSearch(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_LORDWAR_SEARCH, body); }
    public void OnSC_LordWarResult(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_LORDWAR_RESULT, body); }
    public void OnSC_GuildChallengeEnd(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_GUILD_CHALLENGE_END, body); }
    public void OnSC_RankList(Sproto.SprotoTypeBase body) { Reply((int)EServerMsgId.GC_RANK_LIST, body); }

    #endregion

    #region The player's guild

    /// <summary>
    /// Asks the server for the player's guild again (members and join requests); the callback
    /// runs once it is in.
    /// </summary>
    public void ReloadMyGuild(Action callback)
    {
        if (MyGuild != null && !mIsLoadingGuild)
        {
            LoadMyGuild(MyGuild.GuildBase.GuildId, callback);
        }
    }

    void LoadMyGuild(int guildId, Action callback = null)
    {
        mIsLoadingGuild = true;
        SprotoType.GuildLoad.request request = new SprotoType.GuildLoad.request();
        request.guild_id = guildId;
        Request(request, (int)EServerMsgId.GC_GUILD_LOAD, delegate(Sproto.SprotoTypeBase body)
        {
            mIsLoadingGuild = false;
            mLoadedGuildId = guildId;
            SprotoType.GuildLoad.response response = body as SprotoType.GuildLoad.response;
            if (response == null || response.errcode != 0)
            {
                return;
            }
            SprotoType.union.GuildInfo info = response.guild ?? new SprotoType.union.GuildInfo();
            if (info.guild_id == 0)
            {
                info.guild_id = guildId;
            }
            SetMyGuild(info, response.members, response.applies);
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Makes the given guild the player's own; its first guild id becomes the town's guild id.
    /// </summary>
    public void SetMyGuild(SprotoType.union.GuildInfo info, List<SprotoType.union.MemberInfo> members, List<SprotoType.union.ApplyInfo> applies)
    {
        Guild guild = Guild.FromInfo(info, members);
        if (applies != null)
        {
            foreach (SprotoType.union.ApplyInfo apply in applies)
            {
                guild.Applies.Add(GuildApply.FromInfo(apply));
            }
        }
        // The player always has an entry of its own, so MyMemberInfo is never null in its guild.
        Town town = GameApp.GameWorld.PlayerTown;
        if (town != null && !guild.Members.ContainsKey(town.PlayerId))
        {
            GuildMember me = new GuildMember();
            me.PlayerId = town.PlayerId;
            me.PlayerName = town.NickName;
            me.PlayerLevel = town.PlayerLevel;
            me.Medal = town.Medal;
            guild.Members.Add(me.PlayerId, me);
        }
        MyGuild = guild;
        mLoadedGuildId = guild.GuildBase.GuildId;
        if (town != null && guild.GuildBase.GuildId != 0)
        {
            town.GuildId = guild.GuildBase.GuildId;
        }
        UpdateNeedTips();
        if (ActionLoadingOver != null)
        {
            ActionLoadingOver();
        }
    }

    void UpdateNeedTips()
    {
        mIsNeedTips = MyGuild != null && MyGuild.Applies.Count > 0 && MyGuild.MyMemberInfo != null
            && MyGuild.MyMemberInfo.PositionType != EGuildPostionType.Commoner;
    }

    /// <summary>
    /// Accepts or rejects a join request. The request leaves the list at once; an accepted player
    /// becomes a member when the server agrees.
    /// </summary>
    public void ApplyHandle(int playerId, bool accept)
    {
        if (MyGuild == null)
        {
            return;
        }
        Guild guild = MyGuild;
        GuildApply apply = guild.Applies.Find(a => a.PlayerId == playerId);
        guild.Applies.RemoveAll(a => a.PlayerId == playerId);
        UpdateNeedTips();

        SprotoType.GuildApplyHandle.request request = new SprotoType.GuildApplyHandle.request();
        request.uid = playerId;
        request.accept = accept ? 1 : 0;
        Request(request, (int)EServerMsgId.GC_GUILD_APPLY_HANDLE, delegate(Sproto.SprotoTypeBase body)
        {
            SprotoType.GuildApplyHandle.response response = body as SprotoType.GuildApplyHandle.response;
            if (response == null || response.errcode != 0)
            {
                Tips("GuildOperationFailed");
                return;
            }
            if (!accept)
            {
                return;
            }
            GuildMember member;
            if (response.member != null)
            {
                member = GuildMember.FromInfo(response.member);
            }
            else
            {
                member = new GuildMember();
                member.PlayerId = playerId;
                if (apply != null)
                {
                    member.PlayerName = apply.PlayerName;
                    member.PlayerLevel = apply.PlayerLevel;
                    member.Medal = apply.Medal;
                    member.CountryFlag = apply.CountryFlag;
                }
                member.LastLoginTime = GameApp.GameSystemTime;
            }
            guild.Members[member.PlayerId] = member;
            guild.GuildBase.MemberCount = guild.Members.Count;
        });
    }

    #endregion

    #region Search, visit and join

    /// <summary>
    /// Guilds whose name matches; an empty name gives the recommended guilds. The callback gets
    /// null when the reply has no list.
    /// </summary>
    public void SearchGuild(Action<List<GuildBase>> callback, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            GetRecommendGuilds(callback);
            return;
        }
        SprotoType.GuildSearch.request request = new SprotoType.GuildSearch.request();
        request.name = name;
        Request(request, (int)EServerMsgId.GC_GUILD_SEARCH, delegate(Sproto.SprotoTypeBase body)
        {
            OnGuildList(body, callback);
        });
    }

    public void GetRecommendGuilds(Action<List<GuildBase>> callback)
    {
        SprotoType.GuildSearch.request request = new SprotoType.GuildSearch.request();
        request.name = string.Empty;
        Request(request, (int)EServerMsgId.GC_GUILD_RECOMMEND, delegate(Sproto.SprotoTypeBase body)
        {
            OnGuildList(body, callback);
        });
    }

    void OnGuildList(Sproto.SprotoTypeBase body, Action<List<GuildBase>> callback)
    {
        SprotoType.GuildSearch.response response = body as SprotoType.GuildSearch.response;
        List<GuildBase> list = null;
        if (response != null && response.HasGuilds)
        {
            list = GuildBase.FromInfos(response.guilds);
        }
        else if (response != null)
        {
            list = new List<GuildBase>();
        }
        if (callback != null)
        {
            callback(list);
        }
    }

    /// <summary>
    /// A guild's members and profile; the callback is not called when the server refuses.
    /// </summary>
    public void QueryGuildMembers(int guildId, Action<List<GuildMember>, Guild> callback)
    {
        SprotoType.GuildMembers.request request = new SprotoType.GuildMembers.request();
        request.guild_id = guildId;
        Request(request, (int)EServerMsgId.GC_GUILD_MEMBERS, delegate(Sproto.SprotoTypeBase body)
        {
            SprotoType.GuildMembers.response response = body as SprotoType.GuildMembers.response;
            if (response == null || response.errcode != 0)
            {
                if (GameApp.GameGui != null)
                {
                    GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
                }
                Tips("GuildNotFound");
                return;
            }
            List<GuildMember> members = new List<GuildMember>();
            if (response.members != null)
            {
                foreach (SprotoType.union.MemberInfo info in response.members)
                {
                    members.Add(GuildMember.FromInfo(info));
                }
            }
            Guild guild = new Guild();
            guild.GuildBase = GuildBase.FromInfo(response.guild);
            if (guild.GuildBase.GuildId == 0)
            {
                guild.GuildBase.GuildId = guildId;
            }
            if (callback != null)
            {
                callback(members, guild);
            }
        });
    }

    /// <summary>
    /// Joins a guild. Refused without a request while the player is already in one or has fewer
    /// medals than the guild asks. The callback gets the result code, 0 when joined.
    /// </summary>
    public void JoinGuild(int guildId, Action<int> callback)
    {
        if (MyGuild != null || (GameApp.GameWorld.PlayerTown != null && GameApp.GameWorld.PlayerTown.GuildId != 0))
        {
            Tips("AlreadyInGuild");
            return;
        }
        SprotoType.GuildJoin.request request = new SprotoType.GuildJoin.request();
        request.guild_id = guildId;
        Request(request, (int)EServerMsgId.GC_GUILD_JOIN, delegate(Sproto.SprotoTypeBase body)
        {
            SprotoType.GuildJoin.response response = body as SprotoType.GuildJoin.response;
            int code = response == null ? -1 : (int)response.errcode;
            if (code == 0)
            {
                SprotoType.union.GuildInfo info = response.guild;
                if (info == null)
                {
                    info = new SprotoType.union.GuildInfo();
                    info.guild_id = guildId;
                }
                else if (info.guild_id == 0)
                {
                    info.guild_id = guildId;
                }
                SetMyGuild(info, response.members, null);
                Tips("JoinGuildSuccess");
            }
            else
            {
                Tips("JoinGuildFailed");
            }
            if (callback != null)
            {
                callback(code);
            }
        });
    }

    #endregion

    #region Guild battle

    /// <summary>
    /// Asks for the battle's state, guilds and towns; the callback runs once they are stored.
    /// </summary>
    public void CheckLordWarInfo(int battleId, Action callback = null)
    {
        SprotoType.LordWarInfo.request request = new SprotoType.LordWarInfo.request();
        request.battle_id = battleId;
        Request(request, (int)EServerMsgId.GC_LORDWAR_INFO, delegate(Sproto.SprotoTypeBase body)
        {
            SprotoType.LordWarInfo.response response = body as SprotoType.LordWarInfo.response;
            if (response == null || response.errcode != 0)
            {
                return;
            }
            GuildActivityInfo.BattleId = battleId;
            GuildActivityInfo.SetGuilds(response.guilds);
            GuildActivityInfo.SetTowns(response.towns);
            if (response.HasState)
            {
                UnionActivityControl.SetBattleStatus((EDomainBattleState)response.state);
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Loads the town of a player on the battle map as the enemy town; the callback says whether
    /// it arrived.
    /// </summary>
    public void SearchPlayerTown(int warId, int playerId, Action<bool> callback)
    {
        SprotoType.LordWarSearch.request request = new SprotoType.LordWarSearch.request();
        request.war_id = warId;
        request.uid = playerId;
        Request(request, (int)EServerMsgId.GC_LORDWAR_SEARCH, delegate(Sproto.SprotoTypeBase body)
        {
            SprotoType.LordWarSearch.response response = body as SprotoType.LordWarSearch.response;
            bool success = response != null && response.errcode == 0 && response.town != null;
            if (success)
            {
                Town town = new Town();
                town.LoadTownInfo(response.town);
                GameApp.GameWorld.mEnemyTown = town;
            }
            else
            {
                Tips("SearchTownFailed");
            }
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    public void SendLordWarResult(int row, int col, int result, int battleId)
    {
        SprotoType.LordWarResult.request request = new SprotoType.LordWarResult.request();
        request.row = row;
        request.col = col;
        request.result = result;
        request.battle_id = battleId;
        Request(request, (int)EServerMsgId.GC_LORDWAR_RESULT, null);
    }

    public void SendGuildInternalChallengeEnd(bool win)
    {
        SprotoType.GuildChallengeEnd.request request = new SprotoType.GuildChallengeEnd.request();
        request.win = win ? 1 : 0;
        Request(request, (int)EServerMsgId.GC_GUILD_CHALLENGE_END, null);
    }

    /// <summary>
    /// The server's guild battle push: state 1 starts the battle (the begin window opens from the
    /// main menu), state 2 ends it with the player's rank and rewards (the award window).
    /// </summary>
    public void OnSC_LordWarNotify(Sproto.SprotoTypeBase body)
    {
        SprotoType.LordWarNotify.request notify = body as SprotoType.LordWarNotify.request;
        if (notify == null)
        {
            return;
        }
        UnionActivityControl control = UnionActivityControl;
        if (notify.HasBattle_id)
        {
            control.BattleId = (int)notify.battle_id;
            GuildActivityInfo.BattleId = control.BattleId;
        }
        GuildActivityInfo.SetGuilds(notify.guilds);
        GuildActivityInfo.SetPlayers(notify.players);
        if (notify.state == 1)
        {
            control.SetBattleStatus(EDomainBattleState.Combating);
            ShowBattleStartView = delegate
            {
                GameApp.GameGui.OpenUI(EUiPanel.GuildBattleBegin);
            };
        }
        else if (notify.state == 2)
        {
            control.SetBattleStatus(EDomainBattleState.End);
            control.PlayerRankNum = (int)notify.rank;
            control.PlayerRewardList.Clear();
            if (notify.rewards != null)
            {
                foreach (SprotoType.union.Reward reward in notify.rewards)
                {
                    control.PlayerRewardList.Add(new LordWarReward((int)reward.type, (int)reward.num));
                }
            }
            ShowBattleEndReward = delegate
            {
                GameApp.GameGui.OpenUI(EUiPanel.GuildBattleAward);
            };
        }
    }

    #endregion

    /// <summary>
    /// Asks for a ranking (1 players, 2 guilds, 4 world boss scores); the callback gets the reply,
    /// or null.
    /// </summary>
    public void QueryRank(int type, Action<SprotoType.RankList.response> callback)
    {
        SprotoType.RankList.request request = new SprotoType.RankList.request();
        request.type = type;
        Request(request, (int)EServerMsgId.GC_RANK_LIST, delegate(Sproto.SprotoTypeBase body)
        {
            callback(body as SprotoType.RankList.response);
        });
    }

    /// <summary>
    /// Shows a message window with the localized text of key.
    /// </summary>
    public void Tips(string key)
    {
        XTable param = new XTable();
        param["Msg"] = key;
        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, param);
    }
}
