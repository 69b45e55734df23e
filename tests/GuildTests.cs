using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sproto;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GuildTests : IDisposable
    {
        private readonly TestGame mGame = new TestGame();
        private GameServer mServer { get { return mGame.Server; } }

        public GuildTests()
        {
            mGame.StartToTown();
            ShowMenu();
        }

        public void Dispose()
        {
            mGame.Dispose();
        }

        // The main menu over the town shows pending battle windows (the guide may have hidden it).
        private static void ShowMenu()
        {
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            EngineHost.Frame();
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu));
        }

        private Town Me { get { return GameApp.GameWorld.PlayerTown; } }

        private static T Row<T>() where T : MonoBehaviour
        {
            T row = null;
            EngineHost.LoadScene(() => row = new GameObject(typeof(T).Name).AddComponent<T>());
            EngineHost.Frame();
            return row;
        }

        private static union.MemberInfo Member(int uid, string name, int medal, EGuildPostionType pos)
        {
            return new union.MemberInfo { uid = uid, name = name, level = 5, medal = medal, position = (int)pos };
        }

        private static union.GuildInfo Info(int id, string name, int medalMin)
        {
            return new union.GuildInfo { guild_id = id, name = name, banner = new List<long> { 1, 2, 3, 3 }, member_max = 20, invite_type = (int)EGuildInviteType.Open, medal_min = medalMin };
        }

        // Loads the player's guild the way the game does: the town names a guild, the system loads it.
        private Guild LoadMyGuild(List<union.MemberInfo> members, List<union.ApplyInfo> applies = null)
        {
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_LOAD, (b, o) => new GuildLoad.response { guild = Info(77, "Oaks", 0), members = members, applies = applies ?? new List<union.ApplyInfo>() });
            Me.GuildId = 77;
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild != null));
            return GameApp.GuildSystem.MyGuild;
        }

        private bool Sent(int id)
        {
            return TestGame.Wait(() => mServer.Requests.Contains(id));
        }

        [Fact]
        public void AcceptRefusedByTheServerAddsNoMember()
        {
            Guild guild = LoadMyGuild(new List<union.MemberInfo> { Member(Me.PlayerId, "me", 100, EGuildPostionType.King) },
                new List<union.ApplyInfo> { new union.ApplyInfo { uid = 501, name = "Ann" } });
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_APPLY_HANDLE, (b, o) => new GuildApplyHandle.response { errcode = 3 });

            GameApp.GuildSystem.ApplyHandle(501, true);

            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.LastTips == "GuildOperationFailed"));
            Assert.False(guild.Members.ContainsKey(501));
        }

        [Fact]
        public void MemberPanelAppointsAndDismissesASentryAndRefusesAFullPosition()
        {
            List<union.MemberInfo> list = new List<union.MemberInfo> { Member(Me.PlayerId, "me", 900, EGuildPostionType.King), Member(700, "new", 50, EGuildPostionType.Commoner), Member(701, "late", 40, EGuildPostionType.Commoner) };
            for (int i = 0; i < 3; i++)
            {
                list.Add(Member(710 + i, "s" + i, 1, EGuildPostionType.Sentry));
            }
            Guild guild = LoadMyGuild(list);
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_APPOINT, (b, o) => new GuildAppoint.response());
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_FIRE, (b, o) => new GuildFire.response());
            GameApp.GameGui.OpenUI(EUiPanel.GuildMembers);
            GuildMembersController panel = (GuildMembersController)GameApp.GameGui.GetUI(EUiPanel.GuildMembers);
            EngineHost.Frame();
            Assert.Equal(new[] { "me", "new", "late" }, panel.Icons.Take(3).Select(i => i.LabelName.text));
            Assert.False(panel.Icons[0].ButtonFunction.gameObject.activeSelf);
            Func<GuildAppointedIcon> sentry = () => panel.AppointedInfo.GetComponentsInChildren<GuildAppointedIcon>().Single(i => i.gameObject.activeSelf && i != panel.AppointedInfo.GuildAppointedIconModel);

            panel.Icons[1].ButtonFunction.Click();
            EngineHost.Frame();
            Assert.Equal("3/4", sentry().LabelNumber.text);
            sentry().ButtonAppoint.Click();
            Assert.True(TestGame.Wait(() => guild.Members[700].PositionType == EGuildPostionType.Sentry));
            Assert.Equal("4/4", sentry().LabelNumber.text);
            Assert.Equal("pos4", panel.Icons.Single(i => i.mGuildMember.PlayerId == 700).SpritePosition.spriteName);

            EngineHost.Frame();
            panel.Icons.Single(i => i.mGuildMember.PlayerId == 701).ButtonFunction.Click();
            EngineHost.Frame();
            sentry().ButtonAppoint.Click();
            EngineHost.Frames(3);
            Assert.Equal("GuildPositionFull", GameApp.GuildSystem.LastTips);
            Assert.Equal(1, mGame.Count((int)EServerMsgId.GC_GUILD_APPOINT));
            Assert.Equal(EGuildPostionType.Commoner, guild.Members[701].PositionType);

            GuildAppointedIconChild seat = sentry().GetComponentsInChildren<GuildAppointedIconChild>().Single(c => c.mPlayerId == 700);
            seat.ButtonFire.Click();
            Assert.True(TestGame.Wait(() => guild.Members[700].PositionType == EGuildPostionType.Commoner));
            Assert.Equal("3/4", sentry().LabelNumber.text);
            Assert.True(seat.ObjEmpty.activeSelf);
        }

        [Fact]
        public void BattleEndPushOpensTheRewardWindowAndItsClaimReachesTheServer()
        {
            mServer.Push((int)EServerMsgId.GC_LORDWAR_NOTIFY, new LordWarNotify.request { state = 2, battle_id = 9, rank = 3,
                rewards = new List<union.Reward> { new union.Reward { type = (int)ECurrencyType.Gold, num = 500 }, new union.Reward { type = (int)ECurrencyType.Crystal, num = 20 } } });

            // The main menu over the town shows the pending window once.
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleAward)));
            Assert.Null(GameApp.GuildSystem.ShowBattleEndReward);
            GuildBattleAwardController award = (GuildBattleAwardController)GameApp.GameGui.GetUI(EUiPanel.GuildBattleAward);
            Assert.Equal("3", award.LabelRank.text);
            Assert.Equal(new[] { "500", "20" }, award.GuildRewardList.Select(r => r.Num.text));
            Assert.Equal(ECurrencyType.Gold.ToString(), award.GuildRewardList[0].ResourceIcon.spriteName);
            Assert.Equal(EDomainBattleState.End, GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus);

            EngineHost.Frame();
            award.ButtonGet.Click();
            Assert.True(Sent((int)ECaslteProtoID.PT_CS_GETLORDWARRESULT));
        }

        private static union.WarGuild War(int id, int side)
        {
            return new union.WarGuild { guild_id = id, name = "G" + id, orientation = side, score = id * 10, banner = new List<long> { 1, 2, 3, 3 } };
        }

        [Fact]
        public void BattleStartPushOpensTheBeginWindowWithTheFourGuilds()
        {
            mServer.Push((int)EServerMsgId.GC_LORDWAR_NOTIFY, new LordWarNotify.request { state = 1, battle_id = 4,
                guilds = new List<union.WarGuild> { War(61, 0), War(62, 1), War(63, 2), War(64, 3) } });

            GuildBattleBeginController begin = (GuildBattleBeginController)GameApp.GameGui.GetUI(EUiPanel.GuildBattleBegin);
            Assert.True(TestGame.Wait(() => begin.gameObject.activeSelf));
            Assert.Null(GameApp.GuildSystem.ShowBattleStartView);
            Assert.Equal(EDomainBattleState.Combating, GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus);
            Assert.Equal(4, GameApp.GuildSystem.UnionActivityControl.BattleId);
            Assert.Equal(new[] { "G61", "G62", "G63", "G64" }, new[] { begin.GuildIcon_1, begin.GuildIcon_2, begin.GuildIcon_3, begin.GuildIcon_4 }.Select(i => i.LabelGuildName.text));
            Assert.Equal("640", begin.GuildIcon_4.LabelGuildScore.text);

            EngineHost.Frame();
            begin.ButtonFight.Click();
            Assert.True(Sent((int)EServerMsgId.GC_LORDWAR_INFO));
            Assert.False(begin.gameObject.activeSelf);
        }

        [Fact]
        public void BattleResultRowsOnTheGuildPageShowOneKillIconPerKill()
        {
            LoadMyGuild(new List<union.MemberInfo> { Member(Me.PlayerId, "me", 100, EGuildPostionType.King) });
            mServer.Push((int)EServerMsgId.GC_LORDWAR_NOTIFY, new LordWarNotify.request { state = 2, battle_id = 9, rank = 1, guilds = new List<union.WarGuild> { War(77, 0) },
                players = new List<union.WarPlayer> { new union.WarPlayer { uid = 5, name = "Eve", position = (int)EGuildPostionType.Sentry, score = 120, kill_king = 1, kill_sentry = 2 } } });
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.GuildActivityInfo.PlayerInfos.Count == 1));

            ((MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu)).ButtonGuild.Click();
            GuildMainInfo main = ((GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild)).GuildMainPanel;
            EngineHost.Frame();
            GuildBattleInfoBody row = main.BattleBodies.Single();
            Assert.Equal("Eve", row.LabelPlayerName.text);
            Assert.Equal("120", row.LabelScore.text);
            Assert.EndsWith("9879", row.name);
            Assert.Equal("770", main.GetComponentsInChildren<GuildBattleInfoHead>().Single(h => h.gameObject.activeSelf).LabelScore.text);
            UISprite[] kills = row.SpriteKillIconModel.transform.parent.GetComponentsInChildren<UISprite>().Where(s => s.gameObject.activeSelf && s != row.CountryFlag && s != row.SpriteKillIconModel).ToArray();
            Assert.Equal(new[] { GuildPositionTemplate.GetTemplate(1).Icon, GuildPositionTemplate.GetTemplate(4).Icon, GuildPositionTemplate.GetTemplate(4).Icon }, kills.Select(s => s.spriteName));
        }

        [Fact]
        public void RecommendSearchVisitAndJoinAGuildRefusedBelowTheMedalMinimum()
        {
            Me.Medal = 100;
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_RECOMMEND, (b, o) => new GuildSearch.response { guilds = new List<union.GuildInfo> { Info(90, "Pines", 50), Info(91, "Elms", 5000) } });
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_SEARCH, (b, o) => new GuildSearch.response { guilds = new List<union.GuildInfo> { Info(92, "Firs", 0) } });
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_MEMBERS, (b, o) => new GuildMembers.response { guild = Info(90, "Pines", 50), members = new List<union.MemberInfo> { Member(901, "Hal", 400, EGuildPostionType.King) } });
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_JOIN, (b, o) => new GuildJoin.response { guild = Info(90, "Pines", 50), members = new List<union.MemberInfo> { Member(901, "Hal", 400, EGuildPostionType.King) } });
            GuildSearchInfo search = ((GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild)).GuildSearchPanel;
            GameApp.GameGui.OpenUI(EUiPanel.Guild);
            ((GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild)).ButtonJoin.Click();
            Func<GuildSearchIcon[]> rows = () => search.GetComponentsInChildren<GuildSearchIcon>().Where(r => r.gameObject.activeSelf && r != search.GuildSearchIconModel && r != search.GuildRecommendIconModel).ToArray();
            Assert.True(TestGame.Wait(() => rows().Length == 2));
            GuildSearchIcon pines = rows()[0], elms = rows()[1];
            Assert.Equal("Pines", pines.LabelGuildName.text);
            Assert.Equal("5000", elms.LabelInviteMedal.text);

            EngineHost.Frame();
            elms.ButtonJoin.Click();
            EngineHost.Frames(5);
            Assert.Equal("条件不符", GameApp.GuildSystem.LastTips);
            Assert.DoesNotContain((int)EServerMsgId.GC_GUILD_JOIN, mServer.Requests);

            search.OpenGuildSearch(true);
            search.LabelSearchValue.value = "Fi";
            search.ButtonSearch.Click();
            search.ButtonSearch.Click();
            // The search shows its own list in place of the recommended one.
            Assert.True(TestGame.Wait(() => rows().Length == 1));
            Assert.Equal("Firs", rows()[0].LabelGuildName.text);
            Assert.Single(mServer.Requests, (int)EServerMsgId.GC_GUILD_SEARCH);

            GameApp.GameGui.CloseUI(EUiPanel.Guild);
            GameApp.GameGui.OpenUI(EUiPanel.Guild);
            ((GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild)).ButtonJoin.Click();
            GuildSearchIcon before = pines;
            Assert.True(TestGame.Wait(() => rows().Length == 2 && rows()[0] != before));
            pines = rows()[0];
            EngineHost.Frame();

            pines.ButtonVisit.Click();
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildMembers)));
            GuildMembersController members = (GuildMembersController)GameApp.GameGui.GetUI(EUiPanel.GuildMembers);
            Assert.Equal("Pines", members.LabelGuildName.text);
            Assert.Equal("Hal", members.Icons.Single().LabelName.text);
            Assert.False(members.Icons[0].ButtonFunction.gameObject.activeSelf);

            pines.ButtonJoin.Click();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild != null));
            Assert.Equal(90, Me.GuildId);
            Assert.Equal("Pines", GameApp.GuildSystem.MyGuild.GuildBase.Name);
            Assert.Same(GameApp.GuildSystem.MyGuild.Members[Me.PlayerId], GameApp.GuildSystem.MyGuild.MyMemberInfo);
            Assert.False(pines.gameObject.activeSelf);
        }

        private KakaoFriendController OpenFriends()
        {
            GameApp.GameGui.OpenUI(EUiPanel.KakaoTalk);
            EngineHost.Frame();
            return (KakaoFriendController)GameApp.GameGui.GetUI(EUiPanel.KakaoTalk);
        }

        [Fact]
        public void FriendsPanelGivesAndTakesHeartsUnderTheFriendsId()
        {
            GameApp.FriendSystem.AddFriend(new Friend { mFBid = "fb-1", mPlayerId = 801, mPlayerName = "Fay", mMedal = 90000, mIsSendHeart = true, mIsReceiveHeart = true });
            GameApp.FriendSystem.AddFriend(new Friend { mFBid = "fb-2", mPlayerId = 802, mPlayerName = "Gil", mMedal = 0 });
            Me.Medal = 500;
            int hearts = Me.HeartNumber;

            KakaoFriendController panel = OpenFriends();
            RankFriendKidInfo[] rows = panel.GetComponentsInChildren<RankFriendKidInfo>().Where(r => r.gameObject.activeSelf && r != panel.MyInfo).ToArray();
            Assert.Equal(new[] { "Fay", Me.NickName, "Gil" }, rows.Select(r => r.PlayerName.text));
            Assert.Equal("1", rows[0].Rank.text);
            Assert.False(rows[1].ButtonGive.gameObject.activeSelf);
            Assert.False(rows[2].ButtonGive.gameObject.activeSelf);

            rows[0].ButtonGive.Click();
            rows[0].BottonGet.Click();
            Assert.False(GameApp.FriendSystem.mFriends["fb-1"].mIsSendHeart);
            Assert.False(GameApp.FriendSystem.mFriends["fb-1"].mIsReceiveHeart);
            Assert.Equal(hearts + 1, Me.HeartNumber);
            Assert.True(Sent((int)EServerMsgId.GC_FRIEND_HEART));
            Assert.False(rows[0].BottonGet.gameObject.activeSelf);

            rows[2].ButtonVisit.Click();
            Assert.Equal(802, Visited("PlayerId"));
            Assert.Equal((int)EVisitType.CheckFriend, Visited("VisitType"));
        }

        [Fact]
        public void ABattleLogRowInTheMailBoxSharesOnceAndOnlyFromAGuild()
        {
            // In a palace-4 town, past the guide whose hero lesson hides the palace-2 town's mail
            // button once the player is home from a battle.
            using TestGame game = new TestGame();
            game.StartToTownAtPalace(4);
            ShowMenu();

            // A defence level fought from the campaign, and back home: its log is in the mail box.
            List<int> before = GameApp.MailSystem.mMailLogs.Keys.ToList();
            GameObject curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject;
            XTable battle = new XTable();
            battle["BattleType"] = (int)ECurtainType.BattleNpc;
            battle["TemplateId"] = 4;
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, battle);
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 200, 0.1f));
            XTable home = new XTable();
            home["BattleType"] = (int)ECurtainType.CombatEndGoHome;
            home["BackType"] = 1;
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, home);
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 200, 0.1f));
            ShowMenu();
            ((MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu)).ButtonMail.Click();
            FriendWarLog row = ((MailController)GameApp.GameGui.GetUI(EUiPanel.Mail)).Rows[0];
            MailLog mail = GameApp.MailSystem.mMailLogs.Values.Single(m => !before.Contains(m.Id));
            Assert.Equal(new[] { true, true, true }.Take(mail.Star).Concat(new[] { false, false, false }.Skip(mail.Star)), row.Star.Select(s => s.activeSelf));
            Assert.Equal(mail.DestroyPartion + "%", row.Progress.text);
            Assert.False(row.AttackVictory.activeSelf || row.AttackLost.activeSelf);

            UIEventListener.Get(row.ButtonShare.gameObject).onClick(row.ButtonShare.gameObject);
            Assert.Equal("ShareReplayFailed", GameApp.GuildSystem.LastTips);
            Me.GuildId = 77;
            UIEventListener.Get(row.ButtonShare.gameObject).onClick(row.ButtonShare.gameObject);
            Assert.True(TestGame.Wait(() => game.Server.Requests.Contains(530)));
            Assert.False(row.ButtonShare.gameObject.activeSelf);
            GameApp.MailSystem.InitMail();
            Assert.Equal(0, GameApp.MailSystem.mMailLogs[mail.Id].Share);
        }

        // The player a visit opened the curtain for.
        private static int Visited(string key)
        {
            GuiController curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain);
            Assert.True(curtain.gameObject.activeSelf);
            Assert.Equal((int)EBattleType.VisitOther, curtain.Attribute.Int("BattleType"));
            return curtain.Attribute.Int(key);
        }

        // The rank panel from the main menu, once the ranking shown has its rows.
        private static RankController OpenRank(int count)
        {
            ((MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu)).ButtonRank.Click();
            RankController rank = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            Assert.True(TestGame.Wait(() => rank.Rows.Count == count));
            EngineHost.Frame();
            return rank;
        }

        // The visit's curtain plays out (the stand-in shows no town) and the menu is back.
        private static void VisitEnds()
        {
            GameObject curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject;
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 200, 0.1f));
            ShowMenu();
        }

        [Fact]
        public void RankingRowsShowTheirRankAndAGuildRowVisitsTheGuild()
        {
            // The player second and Jon 150th by medals; Kim 7th by world boss score.
            List<union.MemberInfo> players = Enumerable.Range(0, 150).Select(i => Member(900 + i, "p" + i, 0, EGuildPostionType.Commoner)).ToList();
            players[1] = Member(Me.PlayerId, Me.NickName, 0, EGuildPostionType.Commoner);
            players[149] = Member(811, "Jon", 0, EGuildPostionType.Commoner);
            List<union.MemberInfo> boss = Enumerable.Range(0, 7).Select(i => Member(812 - 6 + i, i == 6 ? "Kim" : "b" + i, 0, EGuildPostionType.Commoner)).ToList();
            mServer.SetHandler((int)EServerMsgId.GC_RANK_LIST, (b, o) =>
            {
                RankList.request request = new RankList.request();
                request.init(b, o);
                return request.type == 2 ? new RankList.response { guilds = new List<union.GuildInfo> { Info(93, "Yews", 0) } } : new RankList.response { players = request.type == 4 ? boss : players };
            });
            mServer.SetHandler((int)EServerMsgId.GC_GUILD_MEMBERS, (b, o) => new GuildMembers.response { guild = Info(93, "Yews", 0), members = new List<union.MemberInfo> { Member(931, "Ivy", 10, EGuildPostionType.King) } });

            RankController rank = OpenRank(150);
            RankTop100Kid mine = (RankTop100Kid)rank.Rows[1];
            Assert.False(mine.ButtonVisit.gameObject.activeSelf);
            Assert.Equal("Rank2", mine.SpriteHonerIcon.spriteName);
            RankTop100Kid top = (RankTop100Kid)rank.Rows[149];
            Assert.Equal("100+", top.Rank.text);
            top.ButtonVisit.Click();
            Assert.Equal(811, Visited("PlayerId"));
            Assert.Equal((int)EVisitType.CheckOther, Visited("VisitType"));
            VisitEnds();

            // A visit that shows no town leaves the panel open.
            Assert.True(rank.IsOpen);
            rank.ButtonBoss.Click();
            Assert.True(TestGame.Wait(() => rank.Rows.Count == 7));
            EngineHost.Frame();
            RankBossPlayerKidInfo kim = (RankBossPlayerKidInfo)rank.Rows[6];
            Assert.True(kim.LabelRank.gameObject.activeSelf);
            Assert.Equal("Kim", kim.LabelName.text);
            kim.ButtonVisit.Click();
            Assert.Equal(812, Visited("PlayerId"));
            VisitEnds();

            rank.ButtonGuilds.Click();
            Assert.True(TestGame.Wait(() => rank.Rows.Count == 1));
            EngineHost.Frame();
            ((RankGuildKidInfo)rank.Rows[0]).ButtonVisit.Click();
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildMembers)));
            GuildMembersController members = (GuildMembersController)GameApp.GameGui.GetUI(EUiPanel.GuildMembers);
            Assert.Equal("Ivy", members.Icons.Single().LabelName.text);
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.BoxColliderWaitting));
        }

        [Fact]
        public void ReplayListRowsShowTheArmyAndHeroIconsShowStarsAndSkills()
        {
            ReplayListGuildInfo list = Row<ReplayListGuildInfo>();
            list.PlayerModel.IconModel = Row<MailArmyIcon>();
            list.PlayerModel.IconModel.transform.parent = list.PlayerModel.Table.transform;
            List<fight.CombatUnit> units = new List<fight.CombatUnit> {
                new fight.CombatUnit { combat_type = (int)ECombatUnitType.Monster, unit_type = 1, level = 2, count = 10, dead_count = 3, shadow_count = 2, shadow_dead_count = 1 },
                new fight.CombatUnit { combat_type = (int)ECombatUnitType.Dragon, level = 4, count = 1 } };
            list.InitInfo("Oaks", 300, 12, 77);
            list.InitPlayerInfo(units, 8, 1, "Lee", "r2", 821);
            list.InitPlayerInfo(units, 8, 1, "Lee", "r2", 821);
            Assert.Equal("12", list.Score.text);
            ReplayListPlayerInfo player = list.ReplayPlayerDic.Values.Single();
            Assert.Equal("Lee", player.PlayerName.text);
            MailArmyIcon[] icons = player.Table.GetComponentsInChildren<MailArmyIcon>().Where(i => i.gameObject.activeSelf).ToArray();
            Assert.Equal(new[] { "Goblin", "SummonDragon" }, icons.Select(i => i.SpriteIcon.spriteName));
            Assert.Equal("x12", icons[0].LabelNumber.text);
            Assert.Equal("-4", icons[0].LabelLose.text);

            ReplayHeroIcon hero = Row<ReplayHeroIcon>();
            hero.InitHeroInfo(12, 3, new List<int> { 1, 2 });
            Assert.Equal("Goblin", hero.SpriteIcon.spriteName);
            Assert.Equal("2", hero.LabelHeroLevel.text);
            Assert.Equal(3, hero.ObjStarModel.transform.parent.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("ObjStarModel") && t.gameObject.activeSelf));
            Assert.Equal(2, hero.GetComponentsInChildren<ReplaySkillIcon>().Count(i => i.gameObject.activeSelf));
        }
    }
}
