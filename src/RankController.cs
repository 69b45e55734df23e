/*
 * Shows one ranking at a time in a single table, clearing the rows and hiding every row model
 * before each change. Players, guilds and boss scores are requested from GuildSystem.QueryRank and
 * built in the reply callback, ranked by their position in the server's list. Friends are built at
 * once from FriendSystem and the player's own town, and sorted here. mType holds the last ranking
 * asked for, which is how late replies for an earlier choice are told apart.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranking panel, opened with the ranking to show in its "Type" attribute: 1 the players by
/// medals, 2 the guilds by medal total and 4 the players by world boss score, as the server ranks
/// them, 3 the player's friends by medals. Its buttons switch between them.
/// </summary>
public class RankController : GuiController
{
    /// <summary>
    /// These numbers are both the Type attribute's values and what QueryRank is sent.
    /// </summary>
    public const int PLAYERS = 1;
    public const int GUILDS = 2;
    public const int FRIENDS = 3;
    public const int BOSS = 4;

    public UITable TableRank;
    public RankTop100Kid PlayerModel;
    public RankGuildKidInfo GuildModel;
    public RankFriendKidInfo FriendModel;
    public RankBossPlayerKidInfo BossModel;
    public UIButton ButtonPlayers;
    public UIButton ButtonGuilds;
    public UIButton ButtonFriends;
    public UIButton ButtonBoss;

    int mType;
    List<MonoBehaviour> mRows = new List<MonoBehaviour>();

    public int Type
    {
        get { return mType; }
    }

    public List<MonoBehaviour> Rows
    {
        get { return mRows; }
    }

    void Start()
    {
        // Handlers are added once in Start; each tap rebuilds the list.
        ButtonPlayers.onClick.Add(new EventDelegate(() => Show(PLAYERS)));
        ButtonGuilds.onClick.Add(new EventDelegate(() => Show(GUILDS)));
        ButtonFriends.onClick.Add(new EventDelegate(() => Show(FRIENDS)));
        ButtonBoss.onClick.Add(new EventDelegate(() => Show(BOSS)));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // With no Attribute, or a Type of 0, the players ranking is shown.
        int type = Attribute == null ? PLAYERS : Attribute.Int("Type");
        Show(type == 0 ? PLAYERS : type);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Rank);
        return true;
    }

    /// <summary>
    /// Shows a ranking: the friends at once, the others when the server's ranking arrives.
    /// </summary>
    public void Show(int type)
    {
        // mType is set before asking, so a reply still on its way for an earlier choice fails the
        // check in the callback. For example, choosing Guilds then Boss drops the guild reply,
        // since mType is 4 by the time it arrives.
        mType = type;
        // Clearing now empties the table while the reply is awaited.
        Clear();
        if (type == FRIENDS)
        {
            ShowFriends();
            return;
        }
        GameApp.GuildSystem.QueryRank(type, delegate(SprotoType.RankList.response response)
        {
            // A reply for a ranking no longer shown is dropped.
            if (response == null || mType != type)
            {
                return;
            }
            // Cleared again because two accepted replies can overlap. Choosing Players, Friends,
            // Players sends two player requests, and both match mType 1 when they arrive. Clearing
            // first makes the later one replace the earlier instead of doubling the rows.
            Clear();
            if (type == GUILDS)
            {
                // A missing list is treated as empty, so the table just shows no rows.
                ShowGuilds(response.guilds ?? new List<SprotoType.union.GuildInfo>());
            }
            else if (type == BOSS)
            {
                ShowBoss(response.players ?? new List<SprotoType.union.MemberInfo>());
            }
            else
            {
                // Any type other than guilds and boss is shown as players.
                ShowPlayers(response.players ?? new List<SprotoType.union.MemberInfo>());
            }
            TableRank.Reposition();
        });
    }

    void Clear()
    {
        // All four models are hidden, since rows are only ever clones of them.
        GameGui.ClearChildren(mRows);
        PlayerModel.gameObject.SetActive(false);
        GuildModel.gameObject.SetActive(false);
        FriendModel.gameObject.SetActive(false);
        BossModel.gameObject.SetActive(false);
    }

    void ShowPlayers(List<SprotoType.union.MemberInfo> players)
    {
        for (int i = 0; i < players.Count; i++)
        {
            RankKid kid = new RankKid();
            // Rank is the position in the server's list plus one; the order is not checked against
            // medals.
            kid.mRank = i + 1;
            kid.mPlayerId = (int)players[i].uid;
            kid.mName = players[i].name ?? string.Empty;
            kid.mMedal = (int)players[i].medal;
            kid.mLevel = (int)players[i].level;
            kid.mCountryFlag = (int)players[i].country;
            RankTop100Kid row = GameGui.CloneChildren(PlayerModel);
            row.InitKid(kid);
            mRows.Add(row);
        }
    }

    void ShowBoss(List<SprotoType.union.MemberInfo> players)
    {
        for (int i = 0; i < players.Count; i++)
        {
            RankBossPlayerKid kid = new RankBossPlayerKid();
            kid.Rank = i + 1;
            kid.PlayerID = (int)players[i].uid;
            kid.PlayerName = players[i].name ?? string.Empty;
            kid.Level = (int)players[i].level;
            kid.Flag = (int)players[i].country;
            kid.Scores = (int)players[i].boss_score;
            RankBossPlayerKidInfo row = GameGui.CloneChildren(BossModel);
            row.InitInfo(kid);
            mRows.Add(row);
        }
    }

    void ShowGuilds(List<SprotoType.union.GuildInfo> guilds)
    {
        for (int i = 0; i < guilds.Count; i++)
        {
            // Decoding through GuildBase.FromInfo gives the same null handling and banner padding
            // used elsewhere.
            GuildBase guild = GuildBase.FromInfo(guilds[i]);
            RankGuildKid kid = new RankGuildKid();
            kid.mRank = i + 1;
            kid.mGuildId = guild.GuildId;
            kid.mGuildName = guild.Name;
            kid.mDescription = guild.Description;
            kid.mBanner = guild.BannerArr;
            kid.mLevel = guild.Level;
            kid.mMembers = guild.MembersNumber;
            kid.mMedalTotal = guild.MedalTotal;
            kid.mCountryFlag = guild.CountryFlag;
            RankGuildKidInfo row = GameGui.CloneChildren(GuildModel);
            row.InitInfo(kid);
            mRows.Add(row);
        }
    }

    // The player among the friends, highest medals first.
    void ShowFriends()
    {
        Town town = GameApp.GameWorld.PlayerTown;
        List<RankFriendKid> kids = new List<RankFriendKid>();
        // The player's own row sets only id, name, level and medals.
        RankFriendKid me = new RankFriendKid();
        me.mPlayerId = town.PlayerId;
        me.mPlayerName = town.NickName;
        me.mLevel = town.PlayerLevel;
        me.mMedal = town.Medal;
        kids.Add(me);
        foreach (Friend friend in GameApp.FriendSystem.mFriends.Values)
        {
            RankFriendKid kid = new RankFriendKid();
            kid.mPlayerId = friend.mPlayerId;
            kid.mFBId = friend.mFBid;
            kid.mFrdID = friend.mFBid;
            kid.mPlayerName = friend.mPlayerName;
            kid.mLevel = friend.mLevel;
            kid.mMedal = friend.mMedal;
            kid.mIsGive = friend.mIsSendHeart;
            kid.mIsGet = friend.mIsReceiveHeart;
            kid.attacked = friend.attacked;
            kids.Add(kid);
        }
        // List.Sort is not stable, so friends with equal medals may come in any order, yet ranks
        // still run from 1 to n without ties.
        kids.Sort((a, b) => b.mMedal.CompareTo(a.mMedal));
        for (int i = 0; i < kids.Count; i++)
        {
            kids[i].mRank = i + 1;
            RankFriendKidInfo row = GameGui.CloneChildren(FriendModel);
            row.InitKid(kids[i]);
            mRows.Add(row);
        }
        // The table is repositioned here because this path has no callback to do it.
        TableRank.Reposition();
    }
}
