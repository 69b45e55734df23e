using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Guilds, rankings, mail, formations and the NPC tools, driven from the main menu over the
    /// loaded town against the server stand-in's guilds.
    /// </summary>
    public class SocialTests : IDisposable
    {
        private readonly TestGame mGame = new TestGame();
        private readonly MainMenuController mMenu;

        public SocialTests()
        {
            mGame.StartToTown();
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            EngineHost.Frame();
            mMenu = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
        }

        public void Dispose()
        {
            mGame.Dispose();
        }

        private static T Panel<T>(EUiPanel panel) where T : GuiController
        {
            return (T)GameApp.GameGui.GetUI(panel);
        }

        private static GuildSearchIcon[] Guilds(GuildSearchInfo search)
        {
            return search.GetComponentsInChildren<GuildSearchIcon>().Where(r => r.gameObject.activeSelf && r != search.GuildSearchIconModel && r != search.GuildRecommendIconModel).ToArray();
        }

        // The guild button shows the no-guild page, whose Join opens the guild search.
        private GuildSearchInfo OpenGuildSearch()
        {
            mMenu.ButtonGuild.Click();
            GuildController guild = Panel<GuildController>(EUiPanel.Guild);
            Assert.True(guild.NoGuild.activeSelf);
            Assert.False(guild.GuildSearchPanel.gameObject.activeSelf);
            guild.ButtonJoin.Click();
            Assert.False(guild.NoGuild.activeSelf);
            return guild.GuildSearchPanel;
        }

        [Fact]
        public void AGuildSearchByNameFromTheSearchTabListsTheMatchingGuilds()
        {
            GuildSearchInfo search = OpenGuildSearch();
            Assert.True(search.ObjRecommend.activeSelf);
            UICamera.Notify(search.ToggleSearch.gameObject, "OnClick", null);
            Assert.True(search.ObjSearch.activeSelf);
            Assert.False(search.ObjRecommend.activeSelf);
            EngineHost.Frame();
            search.LabelSearchValue.value = "pines";
            search.ButtonSearch.Click();
            Func<GuildSearchIcon[]> found = () => Guilds(search).Where(r => r.transform.parent == search.TableSearchGuild.transform).ToArray();
            Assert.True(TestGame.Wait(() => found().Length == 1));
            Assert.Equal("Iron Pines", found()[0].LabelGuildName.text);

            // Back on the recommended tab, its list shows again; Close shuts the panel.
            UICamera.Notify(search.ToggleRecommend.gameObject, "OnClick", null);
            Assert.True(search.ObjRecommend.activeSelf);
            Assert.False(search.ObjSearch.activeSelf);
            Panel<GuildController>(EUiPanel.Guild).ButtonClose.Click();
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.Guild));
        }

        // The guild button shows the stand-in's guilds; joining one without a king makes the player
        // its leader.
        private Guild JoinAsLeader()
        {
            GuildSearchInfo search = OpenGuildSearch();
            Assert.True(TestGame.Wait(() => Guilds(search).Length == 3));
            GuildSearchIcon oaks = Guilds(search).Single(r => r.LabelGuildName.text == "Oak Riders");
            EngineHost.Frame();
            oaks.ButtonJoin.Click();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild != null));
            GameApp.GameGui.CloseUI(EUiPanel.Guild);
            return GameApp.GuildSystem.MyGuild;
        }

        [Fact]
        public void ALeaderSeesTheJoinRequestsAcceptsOneRefusesOneAndOpensTheMembers()
        {
            Guild guild = JoinAsLeader();
            Assert.Equal("Oak Riders", guild.GuildBase.Name);
            Assert.Equal(301, GameApp.GameWorld.PlayerTown.GuildId);
            Assert.Equal(EGuildPostionType.King, guild.MyMemberInfo.PositionType);

            mMenu.ButtonGuild.Click();
            GuildMainInfo main = Panel<GuildController>(EUiPanel.Guild).GuildMainPanel;
            Assert.True(TestGame.Wait(() => main.ApplyIcons.Count == 2));
            Assert.Equal(new[] { "Ann", "Bob" }, main.ApplyIcons.Select(i => i.LabelName.text));
            Assert.Equal("2", main.LabelNews.text);
            Assert.True(GameApp.GuildSystem.mIsNeedTips);
            EngineHost.Frame();
            main.ApplyIcons[0].ButtonPass.Click();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild.Members.ContainsKey(9101)));
            Assert.Equal(300, GameApp.GuildSystem.MyGuild.Members[9101].Medal);
            main.ApplyIcons[1].ButtonNo.Click();
            Assert.True(TestGame.Wait(() => mGame.Count((int)EServerMsgId.GC_GUILD_APPLY_HANDLE) == 2));
            Assert.False(GameApp.GuildSystem.mIsNeedTips);

            // Opened again, the page shows what the server now holds: no requests, Ann a member.
            GameApp.GameGui.CloseUI(EUiPanel.Guild);
            int loads = mGame.Count((int)EServerMsgId.GC_GUILD_LOAD);
            mMenu.ButtonGuild.Click();
            Assert.True(TestGame.Wait(() => mGame.Count((int)EServerMsgId.GC_GUILD_LOAD) > loads));
            EngineHost.Frames(5);
            Assert.Empty(main.ApplyIcons);
            Assert.False(main.ObjNews.activeSelf);
            Assert.Equal(new[] { 9101, GameApp.GameWorld.PlayerTown.PlayerId }.OrderBy(i => i), GameApp.GuildSystem.MyGuild.Members.Keys.OrderBy(i => i));

            main.ButtonMembers.Click();
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.GuildMembers));
            Assert.Contains("Ann", Panel<GuildMembersController>(EUiPanel.GuildMembers).Icons.Select(i => i.LabelName.text));
        }

        [Fact]
        public void JoiningAGuildThatAsksMoreMedalsShowsTheRefusalInTheMessageWindow()
        {
            GuildSearchInfo search = OpenGuildSearch();
            Assert.True(TestGame.Wait(() => Guilds(search).Length == 3));
            EngineHost.Frame();
            Guilds(search).Single(r => r.LabelGuildName.text == "Iron Pines").ButtonJoin.Click();

            Assert.True(Panel<WindowOneButtonController>(EUiPanel.WindowOneButton).IsOpen);
            Assert.Equal(Localization.Get("条件不符"), Panel<WindowOneButtonController>(EUiPanel.WindowOneButton).Text);
            Assert.DoesNotContain((int)EServerMsgId.GC_GUILD_JOIN, mGame.Server.Requests);
        }

        [Fact]
        public void TheRankPanelShowsThePlayersAndTheGuildsAsTheServerRanksThem()
        {
            mMenu.ButtonRank.Click();
            RankController rank = Panel<RankController>(EUiPanel.Rank);
            Assert.True(TestGame.Wait(() => rank.Rows.Count == 4));
            RankTop100Kid[] players = rank.Rows.Cast<RankTop100Kid>().ToArray();
            Assert.Equal(new[] { "Hal", "Ivy", "Jon", GameApp.GameWorld.PlayerTown.NickName }, players.Select(r => r.Name.text));
            Assert.Equal(new[] { "1", "2", "3", "4" }, players.Select(r => r.Rank.text));
            Assert.Equal("1800", players[0].Medal.text);
            Assert.False(players[3].ButtonVisit.gameObject.activeSelf);

            rank.ButtonGuilds.Click();
            Assert.True(TestGame.Wait(() => rank.Rows.Count == 3 && rank.Rows[0] is RankGuildKidInfo));
            RankGuildKidInfo[] guilds = rank.Rows.Cast<RankGuildKidInfo>().ToArray();
            Assert.Equal(new[] { "Iron Pines", "Elm Guard", "Oak Riders" }, guilds.Select(r => r.LabelName.text));
            Assert.Equal(new[] { "2700", "2/30" }, new[] { guilds[0].LabelMedalTotal.text, guilds[0].LabelMembers.text });

            // A guild row visits the guild's members.
            EngineHost.Frame();
            guilds[1].ButtonVisit.Click();
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildMembers)));
            Assert.Equal("Jon", Panel<GuildMembersController>(EUiPanel.GuildMembers).Icons.Single().LabelName.text);
        }

        [Fact]
        public void ABattlesLogShowsInTheMailBoxAndItsReplayPlays()
        {
            // The guide of the palace-2 town (barracks, no hero yet) resumes its hero lesson once the
            // menu is back after a battle, and that lesson hides the menu's mail button: the mail
            // box is played in a new player's palace-4 town, which has no guide left.
            using TestGame game = new TestGame();
            game.StartToTownAtPalace(4);
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            EngineHost.Frame();
            MainMenuController menu = Panel<MainMenuController>(EUiPanel.MainMenu);

            // A defence level fought from the campaign, and back home.
            int defences = GameApp.MailSystem.mDefenseNewMails;
            XTable battle = new XTable();
            battle["BattleType"] = (int)ECurtainType.BattleNpc;
            battle["TemplateId"] = 4;
            GameObject curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject;
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, battle);
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 200, 0.1f));
            EngineHost.Frames(5, 0.1f);
            XTable home = new XTable();
            home["BattleType"] = (int)ECurtainType.CombatEndGoHome;
            home["BackType"] = 1;
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, home);
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 200, 0.1f));
            Assert.Equal(defences + 1, GameApp.MailSystem.mDefenseNewMails);

            menu.ButtonMail.Click();
            MailController mail = Panel<MailController>(EUiPanel.Mail);
            Assert.True(mail.IsOpen);
            Assert.Equal(GameApp.MailSystem.mMailLogs.Count, mail.Rows.Count);
            FriendWarLog row = mail.Rows[0];
            Assert.True(row.DefenseVictory.activeSelf || row.DefenseLost.activeSelf);
            Assert.False(mail.NoMail.activeSelf);
            Assert.Equal(0, GameApp.MailSystem.mDefenseNewMails);

            UIEventListener.Get(row.ButtonReplay.gameObject).onClick(row.ButtonReplay.gameObject);
            Assert.Same(GameApp.ReplaySystem.mCurrentReplay, GameApp.ReplaySystem.mPlayReplay);
            Assert.Equal((int)ECurtainType.Replay, GameApp.GameGui.GetUI(EUiPanel.Curtain).Attribute.Int("BattleType"));
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 200, 0.1f));
            Assert.False(mail.IsOpen);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TheFormationButtonOpensTheFormationsUsesOneAndReturnsToTheMenu()
        {
            mMenu.ButtonFormation.Click();
            FormationController formation = Panel<FormationController>(EUiPanel.Formation);
            Assert.True(formation.IsOpen);
            Assert.False(mMenu.IsOpen);
            Assert.Equal(3, formation.FormationIcons.Count);
            Assert.True(formation.FormationIcons[0].ObjUsed.activeSelf);

            // Using the formation tells the server.
            EngineHost.Frame();
            formation.ButtonUse.Click();
            Assert.True(TestGame.Wait(() => mGame.Server.Requests.Contains(703)));

            formation.ButtonClose.Click();
            Assert.False(formation.IsOpen);
            Assert.True(mMenu.IsOpen);
        }

        [Fact]
        public void TheNpcToolPanelListsTheTownsTroopsAndAnEmptySlot()
        {
            mMenu.ButtonNpcTools.Click();
            NpcToolController tools = Panel<NpcToolController>(EUiPanel.NpcTool);
            Assert.True(tools.IsOpen);
            Assert.Equal(GameApp.GameWorld.PlayerTown.Monsters.Count + 1, tools.Icons.Count);
            Assert.True(tools.Icons.Last().mIsTemporary);
        }

        [Fact]
        public void TheResearchPanelShowsATroopsTechsWithTheOneInUseChosen()
        {
            // The laboratory's tap opens the research panel.
            GameApp.GameGui.OpenUI(EUiPanel.Research);
            ResearchController research = Panel<ResearchController>(EUiPanel.Research);
            Assert.Equal(new[] { "MonsterIconModel(Clone)Goblin", "MonsterIconModel(Clone)Ghost" }, research.MonsterIcons.Select(i => i.name));
            UIEventListener.Get(research.MonsterIcons[0].gameObject).onClick(research.MonsterIcons[0].gameObject);
            Assert.False(research.Window1.activeSelf);

            WeaponController weapon = research.Window2;
            Assert.Equal(new[] { 1, 2 }, weapon.Icons.Select(i => i.mTechType));
            Assert.Equal(new[] { true, false }, weapon.Icons.Select(i => i.ObjChosed.activeSelf));
            Assert.False(weapon.Icons[0].LabelLevel.gameObject.activeSelf);

            // The fire tech is not researched: it cannot be chosen.
            UIEventListener.Get(weapon.Icons[1].gameObject).onClick(weapon.Icons[1].gameObject);
            EngineHost.Frame();
            weapon.ButtonUse.Click();
            Assert.Equal(new[] { true, false }, weapon.Icons.Select(i => i.ObjChosed.activeSelf));
            Assert.Equal("Tech_Goblin_Fire_Info", weapon.LocalizeTechInfo.key);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
