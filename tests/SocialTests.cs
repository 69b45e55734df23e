using System;
using System.Collections.Generic;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// Guilds and their wars, rankings, formations and the NPC tools, driven from the main
    /// menu over the loaded town against the server stand-in's guilds.
    /// </summary>
    public class SocialTests : IDisposable
    {
        private readonly TestGame mGame = new TestGame();

        public SocialTests()
        {
            mGame.StartToTown();
            MenuIsBack();
        }

        public void Dispose()
        {
            mGame.Dispose();
        }

        // The main menu is back over the town a frame later.
        private static void MenuIsBack()
        {
            EngineHost.Frame();
            Assert.True(Menu.IsOpen);
        }

        private static MainMenuController Menu { get { return Panel<MainMenuController>(EUiPanel.MainMenu); } }

        // The text of the message window, which is open; then the window is closed.
        private static string Message()
        {
            WindowOneButtonController window = Panel<WindowOneButtonController>(EUiPanel.WindowOneButton);
            Assert.True(window.IsOpen);
            Assert.True(window.ButtonOK.Click());
            return window.Text;
        }

        private static GuildSearchIcon[] Guilds(GuildSearchInfo search)
        {
            return search.GetComponentsInChildren<GuildSearchIcon>().Where(r => r.gameObject.activeSelf && !r.name.EndsWith("IconModel")).ToArray();
        }

        // The guild button shows the no-guild page, whose Join opens the guild search.
        private static GuildSearchInfo OpenGuildSearch()
        {
            Menu.ButtonGuild.Click();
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
        private static Guild JoinAsLeader()
        {
            GuildSearchInfo search = OpenGuildSearch();
            Assert.True(TestGame.Wait(() => Guilds(search).Length == 3));
            EngineHost.Frame();
            Guilds(search).Single(r => r.LabelGuildName.text == "Oak Riders").ButtonJoin.Click();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild != null));
            Assert.Equal(Localization.Get("JoinGuildSuccess"), Message());
            Assert.True(Panel<GuildController>(EUiPanel.Guild).ButtonClose.Click());
            return GameApp.GuildSystem.MyGuild;
        }

        [Fact]
        public void ALeaderAcceptsOneRequestRefusesOneAndSeatsASentryOnceASeatIsFree()
        {
            Guild guild = JoinAsLeader();
            Assert.Equal("Oak Riders", guild.GuildBase.Name);
            Assert.Equal(301, GameApp.GameWorld.PlayerTown.GuildId);
            Assert.Equal(EGuildPostionType.King, guild.MyMemberInfo.PositionType);

            Menu.ButtonGuild.Click();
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
            Assert.True(Panel<GuildController>(EUiPanel.Guild).ButtonClose.Click());
            int loads = mGame.Count((int)EServerMsgId.GC_GUILD_LOAD);
            Menu.ButtonGuild.Click();
            Assert.True(TestGame.Wait(() => mGame.Count((int)EServerMsgId.GC_GUILD_LOAD) > loads));
            EngineHost.Frames(5);
            Assert.Empty(main.ApplyIcons);
            Assert.False(main.ObjNews.activeSelf);
            guild = GameApp.GuildSystem.MyGuild;
            Assert.Equal(6, guild.Members.Count);

            // The four sentry seats are taken: Ann's is refused until one is dismissed.
            main.ButtonMembers.Click();
            GuildMembersController panel = Panel<GuildMembersController>(EUiPanel.GuildMembers);
            Assert.True(panel.IsOpen);
            // The rows come with the server's answer.
            Assert.True(TestGame.Wait(() => panel.Icons.Count == 6));
            EngineHost.Frame();
            Func<int, GuildMembersIcon> row = uid => panel.Icons.Single(i => i.mGuildMember.PlayerId == uid);
            Func<GuildAppointedIcon> sentry = () => panel.AppointedInfo.GetComponentsInChildren<GuildAppointedIcon>().Single(i => i.gameObject.activeSelf && i != panel.AppointedInfo.GuildAppointedIconModel);
            Assert.False(row(GameApp.GameWorld.PlayerTown.PlayerId).ButtonFunction.gameObject.activeSelf);
            row(9101).ButtonFunction.Click();
            EngineHost.Frame();
            Assert.Equal("4/4", sentry().LabelNumber.text);
            sentry().ButtonAppoint.Click();
            Assert.Equal(Localization.Get("GuildPositionFull"), Message());
            Assert.Equal(0, mGame.Count((int)EServerMsgId.GC_GUILD_APPOINT));

            GuildAppointedIconChild seat = sentry().GetComponentsInChildren<GuildAppointedIconChild>().Single(c => c.mPlayerId == 9111);
            seat.ButtonFire.Click();
            Assert.True(TestGame.Wait(() => guild.Members[9111].PositionType == EGuildPostionType.Commoner));
            Assert.Equal("3/4", sentry().LabelNumber.text);
            Assert.True(seat.ObjEmpty.activeSelf);
            EngineHost.Frame();
            sentry().ButtonAppoint.Click();
            Assert.True(TestGame.Wait(() => guild.Members[9101].PositionType == EGuildPostionType.Sentry));
            Assert.Equal("4/4", sentry().LabelNumber.text);
            Assert.Equal("pos4", row(9101).SpritePosition.spriteName);
        }

        [Fact]
        public void AGuildThatAsksMoreMedalsRefusesThePlayerUntilTheServerHoldsThemAndShowsItsMembersOnAVisit()
        {
            GuildSearchInfo search = OpenGuildSearch();
            Assert.True(TestGame.Wait(() => Guilds(search).Length == 3));
            EngineHost.Frame();
            GuildSearchIcon pines = Guilds(search).Single(r => r.LabelGuildName.text == "Iron Pines");
            Assert.Equal("500", pines.LabelInviteMedal.text);
            pines.ButtonJoin.Click();
            Assert.Equal(Localization.Get("条件不符"), Message());
            Assert.DoesNotContain((int)EServerMsgId.GC_GUILD_JOIN, mGame.Server.Requests);

            pines.ButtonVisit.Click();
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.GuildMembers)));
            GuildMembersController members = Panel<GuildMembersController>(EUiPanel.GuildMembers);
            Assert.Equal("Iron Pines", members.LabelGuildName.text);
            Assert.Equal(new[] { "Hal", "Ivy" }, members.Icons.Select(i => i.LabelName.text));
            Assert.False(members.Icons[0].ButtonFunction.gameObject.activeSelf);

            // Once the server holds 600 medals for the player, the town loads them and the guild takes it.
            mGame.Server.SetState("results", "[{\"medal\":600}]");
            mGame.Restart(true);
            MenuIsBack();
            Assert.Equal("600", Menu.MedalValue.text);
            search = OpenGuildSearch();
            Assert.True(TestGame.Wait(() => Guilds(search).Length == 3));
            EngineHost.Frame();
            Guilds(search).Single(r => r.LabelGuildName.text == "Iron Pines").ButtonJoin.Click();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild != null));
        }

        // The player a visit opened the curtain for.
        private static int Visited(string key)
        {
            GuiController curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain);
            Assert.True(curtain.gameObject.activeSelf);
            Assert.Equal((int)EBattleType.VisitOther, curtain.Attribute.Int("BattleType"));
            return curtain.Attribute.Int(key);
        }

        // The visit's curtain plays out (the stand-in holds no town for a guild member) and the
        // menu is back.
        private static void VisitEnds()
        {
            GameObject curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject;
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 200, 0.1f));
            MenuIsBack();
        }

        [Fact]
        public void TheRankPanelShowsPlayersBossScoresAndGuildsAsTheServerRanksThemAndVisitsThem()
        {
            // The player's world boss scores as the server keeps them.
            mGame.Server.SetState("events", "{\"boss_scores\":[700,60]}");
            mGame.Restart();
            MenuIsBack();
            Menu.ButtonRank.Click();
            RankController rank = Panel<RankController>(EUiPanel.Rank);
            Assert.True(TestGame.Wait(() => rank.Rows.Count == 8));
            EngineHost.Frame();
            RankTop100Kid[] players = rank.Rows.Cast<RankTop100Kid>().ToArray();
            Assert.Equal(new[] { "Hal", "Ivy", "Jon", "Cal" }, players.Take(4).Select(r => r.Name.text));
            Assert.Equal(new[] { GameApp.GameWorld.PlayerTown.NickName, "8", "3" }, new[] { players[7].Name.text, players[7].Rank.text, players[7].Level.text });
            Assert.Equal("1800", players[0].Medal.text);
            Assert.Equal("Rank2", players[1].SpriteHonerIcon.spriteName);
            Assert.False(players[7].ButtonVisit.gameObject.activeSelf);
            players[1].ButtonVisit.Click();
            Assert.Equal(9202, Visited("PlayerId"));
            Assert.Equal((int)EVisitType.CheckOther, Visited("VisitType"));
            VisitEnds();

            // A visit that shows no town leaves the panel open.
            Assert.True(rank.IsOpen);
            rank.ButtonBoss.Click();
            Assert.True(TestGame.Wait(() => rank.Rows.Count == 8 && rank.Rows[0] is RankBossPlayerKidInfo));
            EngineHost.Frame();
            RankBossPlayerKidInfo jon = (RankBossPlayerKidInfo)rank.Rows[0];
            Assert.Equal("Jon", jon.LabelName.text);
            RankBossPlayerKidInfo mine = (RankBossPlayerKidInfo)rank.Rows[1];
            Assert.Equal(new[] { GameApp.GameWorld.PlayerTown.NickName, "760" }, new[] { mine.LabelName.text, mine.LabelScore.text });
            jon.ButtonVisit.Click();
            Assert.Equal(9301, Visited("PlayerId"));
            VisitEnds();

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
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.BoxColliderWaitting));
        }

        // A battle with the town the menu's search finds, played out by taps: the results show its
        // stars, destruction, loot, troops and hero, and share its recording to the guild's chat.
        [Fact]
        public void APlayedOutBattleWithAPlayersTownShowsItsResultsAndSharesItsRecording()
        {
            JoinAsLeader();
            GameObject curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject;
            Menu.InputSearchTarget.value = "20003";
            Menu.ButtonSearchTarget.Click();
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 400, 0.05f));
            Assert.Equal(20003, GameApp.GameWorld.mEnemyTown.PlayerId);
            Town mine = GameApp.GameWorld.PlayerTown;
            int gold = mine.GoldStockTotal, meat = mine.MeatStockTotal;
            CombatEndController results = TestGame.PlayOut(5);
            BattleSettlement settlement = GameApp.BattleSystem.Context.Settlement;
            Assert.Equal(EBattleType.Online, settlement.BattleType);
            Assert.True(mine.GoldStockTotal > gold);
            Assert.Equal(string.Format("Stars {0}/3  Destroyed {1}%\nGold +{2}  Meat +{3}  Crystal +0  Medals +{4}", settlement.StarGrade,
                (int)(settlement.BattleCompleteness * 100f), mine.GoldStockTotal - gold, mine.MeatStockTotal - meat, settlement.AttackMedal), results.TextGet.text);
            Assert.Equal("Goblin  sent 5  lost " + (8 - GameApp.GameWorld.PlayerTown.Monsters.GetValueOrDefault(EMonsterType.Goblin)), results.TextTroops.text);
            Assert.StartsWith("Duke  ", results.TextMyhero.text);

            // Share shows once the server has named the recording.
            Assert.True(TestGame.Wait(() => results.ButtonShare.gameObject.activeSelf));
            Assert.Equal("10001-1", settlement.LoadReplay().ReplayId);
            int said = mGame.Server.Chat.Count;
            results.ButtonShare.Click();
            Assert.True(TestGame.Wait(() => mGame.Server.Chat.Count > said));
            Assert.Equal("10001-1", mGame.Server.Chat.Last().op_data);
            Assert.False(results.ButtonShare.gameObject.activeSelf);

            // The town's medals are won: home, and after a load, the player's row in its guild has them.
            Assert.True(settlement.AttackMedal > 0);
            TestGame.HomeFromResults();
            mGame.Restart(true);
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild != null));
            Assert.Equal(settlement.AttackMedal, GameApp.GuildSystem.MyGuild.MyMemberInfo.Medal);
            Assert.Empty(EngineHost.Exceptions);
        }

        // The stand-in's town is a complete formation: saving the formation in use sends it.
        [Fact]
        public void TheFormationButtonOpensTheFormationsUsesAndSavesTheOneInUseAndReturnsToTheMenu()
        {
            Town town = GameApp.GameWorld.PlayerTown;
            MainMenuController menu = Menu;
            menu.ButtonFormation.Click();
            FormationController formation = Panel<FormationController>(EUiPanel.Formation);
            Assert.True(formation.IsOpen);
            Assert.False(menu.IsOpen);
            EngineHost.Frame();
            // The first formation is in use; the second waits for its unlock.
            Assert.Equal(new[] { true, false }, formation.FormationIcons.Take(2).Select(i => i.ObjUsed.activeSelf));
            Assert.Equal(new[] { false, true }, formation.FormationIcons.Take(2).Select(i => i.LocalizeUnlockTips.gameObject.activeSelf));
            Assert.Equal("Formation_Condition", formation.FormationIcons[1].LocalizeUnlockTips.key);

            // The gold mine is tapped, dragged from 0,2 to 1,6 and let go.
            Func<int, int, Vector3> at = (r, c) => Camera.main.WorldToScreenPoint(new Vector3(c * GridManager.Width + 1f, r * GridManager.Height + 1f, 0f));
            EngineHost.Frames(20);
            foreach ((Vector3 from, Vector3 to) in new[] { (at(0, 2), at(0, 2)), (at(0, 2), at(1, 6)), (at(town.RowsNumber + 5, 0), at(town.RowsNumber + 5, 0)) })
            {
                TestGame.Drag(from, to);
            }
            formation.ButtonUse.Click();
            Assert.True(TestGame.Wait(() => mGame.Count(GameServer.USE_LAYOUT_ID) == 1));
            formation.ButtonSave.Click();
            Assert.True(TestGame.Wait(() => mGame.Count(GameServer.SAVE_LAYOUT_ID) == 1));
            Assert.Equal(town.Facilities.Count, GameApp.FormationSystem.GetFormation(0).Count);

            formation.ButtonClose.Click();
            Assert.False(formation.IsOpen);
            Assert.True(menu.IsOpen);
            Assert.Empty(EngineHost.Exceptions);

            // The server keeps the formation in use: after a restart the mine stands there.
            mGame.Restart();
            Facility mine = GameApp.GameWorld.PlayerTown.GetFacilityByID(258);
            Assert.Equal((1, 6), (mine.LocationRows, mine.LocationColumns));
        }

        // The NPC tools list the troops the town arrives with, each with its count.
        [Fact]
        public void TheNpcToolPanelListsTheTroopsOfTheLoadedTown()
        {
            Menu.ButtonNpcTools.Click();
            NpcToolController tools = Panel<NpcToolController>(EUiPanel.NpcTool);
            Assert.True(tools.IsOpen);
            EngineHost.Frame();
            Assert.Equal(new[] { "Goblin 8", "Ghost 4" }, tools.Icons.Where(i => !i.mIsTemporary).Select(i => i.Face.spriteName + " " + i.Number.text));
            // The last place is the empty one for a temporary tool: a cross and no count.
            Assert.Equal(new[] { "but_x", "" }, new[] { tools.Icons.Last().Face.spriteName, tools.Icons.Last().Number.text });
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void AGuildWarBeginsAndEndsByTheServersNoticesItsMapShowsItsTownsAndItsAwardIsCreditedOnce()
        {
            // The server's war is on: a player in no guild hears nothing of it after a restart; one
            // in Iron Pines, its guild second by score, gets its notice and the begin window.
            mGame.WarOn(0);
            mGame.Restart();
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.Event)));
            Assert.NotEqual(EDomainBattleState.Combating, GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus);
            mGame.WarOn();
            GameServer again = mGame.Restart();
            MenuIsBack();
            GuildBattleBeginController begin = Panel<GuildBattleBeginController>(EUiPanel.GuildBattleBegin);
            Assert.True(TestGame.Wait(() => begin.gameObject.activeSelf));
            Assert.Equal(EDomainBattleState.Combating, GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus);
            Assert.Equal(new[] { "Oak Riders", "Iron Pines", "Elm Guard", "Ash Wardens" }, new[] { begin.GuildIcon_1, begin.GuildIcon_2, begin.GuildIcon_3, begin.GuildIcon_4 }.Select(i => i.LabelGuildName.text));
            Assert.Equal("640", begin.GuildIcon_4.LabelGuildScore.text);

            // Fight opens the war's map with the server's towns.
            EngineHost.Frame();
            begin.ButtonFight.Click();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.UnionActivityControl.Map != null && GameApp.GuildSystem.UnionActivityControl.Map.activeSelf));
            Assert.Equal(new[] { "Cal", "Hal", "Raider20002", "Neighbour20003" }, GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic.Values.Select(t => t.PlayerName));
            // The help shown on the first entry closes by its button.
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleHelp));
            TestGame.Tap("GuildBattleHelp/ButtonClose");
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleHelp));

            // Its end comes from the server on its clock, with the award over the main menu.
            int crystal = (int)again.Currency("crystal");
            again.EndEvent("guild_war");
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.End));
            MenuIsBack();
            GuildBattleAwardController award = Panel<GuildBattleAwardController>(EUiPanel.GuildBattleAward);
            Assert.True(TestGame.Wait(() => award.gameObject.activeSelf));
            Assert.Equal("2", award.LabelRank.text);
            Assert.Equal(new[] { "500", "20" }, award.GuildRewardList.Select(r => r.Num.text));
            Assert.Equal(ECurrencyType.Gold.ToString(), award.GuildRewardList[0].ResourceIcon.spriteName);
            EngineHost.Frame();
            award.ButtonGet.Click();
            award.ButtonGet.Click();
            Assert.True(TestGame.Wait(() => again.Requests.Count(r => r == (int)ECaslteProtoID.PT_CS_GETLORDWARRESULT) == 2));

            // Credited once: the crystals after a restart, and no award left to claim.
            mGame.Restart();
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.Event)));
            MenuIsBack();
            EngineHost.Frames(10);
            Assert.Equal(crystal + 20, GameApp.GameWorld.PlayerTown.CrystalNumber);
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleAward));
        }

        [Fact]
        public void BattleResultRowsOnTheGuildPageShowOneKillIconPerKill()
        {
            // The server's war has ended: after a restart its notice brings the players' results, and
            // the player is still in the guild joined before it.
            JoinAsLeader();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            mGame.Server.SetState("guild_war", "{\"battle_id\":4,\"start\":" + (now - 7200) + ",\"end\":" + (now - 3600) + "}");
            mGame.Restart();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.GuildActivityInfo.PlayerInfos.Count == 1));
            MenuIsBack();
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild != null));
            Assert.Equal(EGuildPostionType.King, GameApp.GuildSystem.MyGuild.MyMemberInfo.PositionType);

            Menu.ButtonGuild.Click();
            GuildMainInfo main = Panel<GuildController>(EUiPanel.Guild).GuildMainPanel;
            EngineHost.Frame();
            GuildBattleInfoBody row = main.BattleBodies.Single();
            Assert.Equal("Eve", row.LabelPlayerName.text);
            Assert.Equal("120", row.LabelScore.text);
            Assert.EndsWith("9879", row.name);
            Assert.Equal("3010", main.GetComponentsInChildren<GuildBattleInfoHead>().Single(h => h.gameObject.activeSelf && h.LabelName.text == "Oak Riders").LabelScore.text);
            UISprite[] kills = row.SpriteKillIconModel.transform.parent.GetComponentsInChildren<UISprite>().Where(s => s.gameObject.activeSelf && s != row.CountryFlag && s != row.SpriteKillIconModel).ToArray();
            Assert.Equal(new[] { GuildPositionTemplate.GetTemplate(1).Icon, GuildPositionTemplate.GetTemplate(4).Icon, GuildPositionTemplate.GetTemplate(4).Icon }, kills.Select(s => s.spriteName));
        }
    }
}
