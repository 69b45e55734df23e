/*
 * Plays each way back to the player's own town through the UI. Each test builds its own TestGame
 * in a using block and drives panels by clicks or direct handler calls. After each tap that starts
 * a scene change it calls CurtainDone, which lets the transition finish before state is checked.
 * Home checks the common end state: the current town is the player's own object, the main menu is
 * open, and nothing threw. Server state changed with SetState or Holds only takes effect after a
 * Restart, so every such change is followed by one and by fresh panel and town lookups.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// The ways back to the player's town: from a defence level (its log shared from the mail
    /// box), a replay and a visit, each by its panel's home button; the search that pays its shortfall in crystals; and the magic room's
    /// lesson with what its live battle's replay shows of it.
    /// </summary>
    public class WayHomeTests
    {
        // The curtain that a tap opened plays out.
        private static void CurtainDone()
        {
            // Requires the curtain to be active already, so it is called right after the tap that
            // starts a transition.
            GameObject curtain = GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject;
            Assert.True(curtain.activeSelf);
            // RunUntil returns false if the curtain is still up when its limit runs out, and the
            // assert then fails.
            Assert.True(EngineHost.RunUntil(() => !curtain.activeSelf, 400, 0.1f));
        }

        // The main menu the start shows, a frame on.
        private static MainMenuController Menu()
        {
            // One frame passes first, so the menu built on start is in place before Panel looks it
            // up.
            EngineHost.Frame();
            return Panel<MainMenuController>(EUiPanel.MainMenu);
        }

        // The back key closes the panel.
        private static void Back(GuiController panel)
        {
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            // The panel must report closed one frame after the key press.
            Assert.False(panel.IsOpen);
        }

        private static void Home(Town town, MainMenuController menu)
        {
            // Same reference, not an equal one: the town object from start, or the one passed in
            // after a restart.
            Assert.Same(town, GameApp.GameWorld.CurrentTown);
            Assert.True(menu.IsOpen);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ADefenceFoughtToItsTimeLimitIsSettledAndItsReplayFromTheMailBoxGoesHome()
        {
            using TestGame game = new TestGame();
            Town town = game.StartToTownAtPalace(4);
            MainMenuController menu = Menu();
            // New defence mails before the battle; one more is expected after it.
            int defences = GameApp.MailSystem.mDefenseNewMails;
            // The dungeon map's defence level.
            menu.ButtonBattle.Click();
            // The battle button opens the map behind a curtain, and the level is tapped only once
            // that curtain is gone.
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.CurtainMap), 200, 0.1f));
            // Level S1 is found by its path under the PVE level root and clicked directly.
            GameObject.Find(PveLevelManager.RootName).transform.Find("PveLevelInfo/PveMap/Level/S1").GetComponent<UIButton>().Click();
            Panel<PveBattleController>(EUiPanel.PveBattle).ButtonGet.Click();
            CurtainDone();
            CombatController combat = Panel<CombatController>(EUiPanel.Combat);
            // The player does nothing in the fight, so it ends only when BattleTime reaches
            // BattleTimeLimit.
            Assert.True(EngineHost.RunUntil(() => GameApp.BattleSystem.BattleTime >= BattleSystem.BattleTimeLimit, 2000, 0.5f));
            // Two frames pass before the results panel is looked up.
            EngineHost.Frames(2);
            CombatEndController results = Panel<CombatEndController>(EUiPanel.CombatEnd);
            Assert.True(results.IsOpen);
            Assert.Contains("Gold +200  Meat +0", results.TextGet.text);
            results.ButtonGoHome.Click();
            CurtainDone();
            Assert.False(results.IsOpen);
            Assert.False(combat.IsOpen);
            // Going home from a dungeon level lands on the PVE menu first, not on the town.
            Assert.True(GameApp.GameGui.GetUI(EUiPanel.PveMenu).IsOpen);
            // Settling the defence added exactly one new defence mail.
            Assert.Equal(defences + 1, GameApp.MailSystem.mDefenseNewMails);
            Assert.Same(town, GameApp.GameWorld.CurrentTown);

            // The PVE menu's home button goes back through the map curtain, which is waited out.
            Panel<PveMenuController>(EUiPanel.PveMenu).ButtonBackHome.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.CurtainMap), 200, 0.1f));

            // The mail box lists the defence's log; sharing it needs a guild, from which it goes to
            // the guild's chat once, and the box opened again offers no share.
            menu = Menu();
            menu.ButtonMail.Click();
            MailController mail = Panel<MailController>(EUiPanel.Mail);
            // Row 0 is the defence log that the rest of the test shares and replays.
            FriendWarLog log = mail.Rows[0];
            // One row for each stored mail log, and the empty-box notice stays hidden.
            Assert.Equal(GameApp.MailSystem.mMailLogs.Count, mail.Rows.Count);
            Assert.True(log.DefenseVictory.activeSelf || log.DefenseLost.activeSelf);
            Assert.False(mail.NoMail.activeSelf);
            // Opening the box resets the new defence mail count to 0.
            Assert.Equal(0, GameApp.MailSystem.mDefenseNewMails);
            WindowOneButtonController message = Panel<WindowOneButtonController>(EUiPanel.WindowOneButton);
            // The share is fired by calling its UIEventListener handler directly rather than
            // through Click.
            UIEventListener.Get(log.ButtonShare.gameObject).onClick(log.ButtonShare.gameObject);
            // Without a guild, sharing fails with the ShareReplayFailed text.
            Assert.Equal(Localization.Get("ShareReplayFailed"), message.Text);
            Assert.True(message.ButtonOK.Click());
            Back(mail);
            menu.ButtonGuild.Click();
            GuildController guild = Panel<GuildController>(EUiPanel.Guild);
            guild.ButtonJoin.Click();
            // Finds the active search row with the wanted guild name; it is null until the search
            // list has loaded.
            Func<GuildSearchIcon> oak = () => guild.GuildSearchPanel.GetComponentsInChildren<GuildSearchIcon>().FirstOrDefault(r => r.gameObject.activeSelf && r.LabelGuildName.text == "Oak Riders");
            Assert.True(TestGame.Wait(() => oak() != null));
            EngineHost.Frame();
            oak().ButtonJoin.Click();
            // Joining is done once MyGuild is set; the message that follows is dismissed next.
            Assert.True(TestGame.Wait(() => GameApp.GuildSystem.MyGuild != null));
            Assert.True(message.ButtonOK.Click());
            Assert.True(guild.ButtonClose.Click());
            Assert.True(menu.ButtonMail.Click());
            log = mail.Rows[0];
            // The chat count is taken before sharing, so the shared message shows as a new one.
            int said = game.Server.Chat.Count;
            UIEventListener.Get(log.ButtonShare.gameObject).onClick(log.ButtonShare.gameObject);
            // Exactly one speak request reached the server, and the chat grew.
            Assert.True(TestGame.Wait(() => game.Count(GameServer.SPEAK_ID) == 1 && game.Server.Chat.Count > said));
            // The shared message is type 2 with op 1.
            Assert.Equal(new long[] { 2, 1 }, new[] { game.Server.Chat.Last().type, game.Server.Chat.Last().op });
            // The share button hides at once after sharing and stays hidden when the box is opened
            // again.
            Assert.False(log.ButtonShare.gameObject.activeSelf);
            Back(mail);
            menu.ButtonMail.Click();
            Assert.False(mail.Rows[0].ButtonShare.gameObject.activeSelf);
            Back(mail);

            // The home button leaves the replay at once; played to its end, the end panel's button.
            ReplayController replay = Panel<ReplayController>(EUiPanel.Replay);
            ReplayEndController end = Panel<ReplayEndController>(EUiPanel.ReplayEnd);
            // Pass 0 leaves by the replay's home button at once; pass 1 plays the replay to its
            // end and leaves by the end panel's button.
            for (int i = 0; i < 2; i++)
            {
                menu.ButtonMail.Click();
                // The mail panel is looked up again on each pass, and row 0 is cast to
                // FriendWarLog to reach its replay button.
                FriendWarLog row = (FriendWarLog)Panel<MailController>(EUiPanel.Mail).Rows[0];
                UIEventListener.Get(row.ButtonReplay.gameObject).onClick(row.ButtonReplay.gameObject);
                CurtainDone();
                Assert.True(replay.IsOpen);
                // During the replay the current town is not the player's.
                Assert.NotSame(town, GameApp.GameWorld.CurrentTown);
                if (i == 0)
                {
                    replay.ButtonGoHome.Click();
                }
                else
                {
                    // When the replay ends, the end panel opens and the replay panel closes.
                    Assert.True(EngineHost.RunUntil(() => end.IsOpen, 2000, 0.5f));
                    Assert.False(replay.IsOpen);
                    end.ButtonGoHome.Click();
                }
                CurtainDone();
                Assert.False(replay.IsOpen || end.IsOpen);
                Home(town, menu);
            }

            // Damaged on the server, the recording shows its error at home after a restart.
            game.Server.SetState("replays", "{\"10001-1\":{\"battle_type\":0,\"replay\":\"broken\"}}");
            game.Restart();
            menu = Menu();
            menu.ButtonMail.Click();
            FriendWarLog broken = (FriendWarLog)Panel<MailController>(EUiPanel.Mail).Rows[0];
            UIEventListener.Get(broken.ButtonReplay.gameObject).onClick(broken.ButtonReplay.gameObject);
            // A curtain still opens for the broken recording before its error shows.
            Assert.True(TestGame.Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.Curtain)));
            CurtainDone();
            // The error shows in a one-button window, and the replay panel never opens.
            Assert.True(Panel<WindowOneButtonController>(EUiPanel.WindowOneButton).IsOpen);
            Assert.False(replay.IsOpen);
            // After the restart the town is read again from PlayerTown, since the earlier one was
            // replaced.
            Home(GameApp.GameWorld.PlayerTown, menu);
        }

        [Fact]
        public void AVisitFromARankRowGoesHomeByItsButton()
        {
            using TestGame game = new TestGame();
            Town town = game.StartToTown();
            MainMenuController menu = Menu();
            menu.ButtonRank.Click();
            RankController rank = Panel<RankController>(EUiPanel.Rank);
            // Waits until the rank rows have loaded and include the row to visit.
            Assert.True(TestGame.Wait(() => rank.Rows.Cast<RankTop100Kid>().Any(r => r.Name.text == "Hal")));
            EngineHost.Frame();
            // Single requires exactly one row with that name.
            rank.Rows.Cast<RankTop100Kid>().Single(r => r.Name.text == "Hal").ButtonVisit.Click();
            CurtainDone();
            VisitController visit = Panel<VisitController>(EUiPanel.Visit);
            Assert.True(visit.IsOpen);
            // The visited town carries the ranked player's name and id.
            Assert.Equal("Hal", GameApp.GameWorld.CurrentTown.NickName);
            Assert.Equal(9201, GameApp.GameWorld.CurrentTown.PlayerId);
            visit.ButtonGoHome.Click();
            CurtainDone();
            Assert.False(visit.IsOpen);
            Home(town, menu);
        }

        [Fact]
        public void ASearchShortOfGoldTakesCrystalsFirstAndAFailedSearchRefundsOnlyWhatItTook()
        {
            // The server holds 60 gold and no crystal.
            using TestGame game = new TestGame();
            game.Holds("crystal", 0);
            game.Holds("gold", 60);
            Town town = game.StartToTown();
            MainMenuController menu = Menu();
            WindowUseCrystalController useCrystal = Panel<WindowUseCrystalController>(EUiPanel.WindowUseCrystal);
            // The target is typed in before the search button is clicked.
            menu.InputSearchTarget.value = "404";

            // Too few crystals: the crystals are offered for sale and nothing is searched.
            menu.ButtonSearchTarget.Click();
            // With 60 gold the search falls short, so the crystal prompt opens instead of
            // searching.
            Assert.True(useCrystal.IsOpen);
            // With no crystals, yes leads to the crystal shop, and no search curtain opens.
            useCrystal.ButtonYes.Click();
            Assert.True(GameApp.GameGui.GetUI(EUiPanel.WindowGetCrystal).IsOpen);
            Assert.False(GameApp.GameGui.GetUI(EUiPanel.Curtain).IsOpen);
            Assert.Equal(60, town.GoldStockTotal);

            // With 10 crystals: the 40 gold short cost one, the search takes 100 and gives it back.
            game.Holds("crystal", 10);
            // Holds changes only the server, so a restart loads the new crystal count.
            game.Restart();
            town = GameApp.GameWorld.PlayerTown;
            menu = Menu();
            useCrystal = Panel<WindowUseCrystalController>(EUiPanel.WindowUseCrystal);
            WindowOneButtonController failed = Panel<WindowOneButtonController>(EUiPanel.WindowOneButton);
            menu.InputSearchTarget.value = "404";
            menu.ButtonSearchTarget.Click();
            useCrystal.ButtonYes.Click();
            // The search costs 100 gold with 60 held: the 40 short costs 1 crystal, so 10 becomes
            // 9 and gold drops to 0.
            Assert.Equal(9, town.CrystalNumber);
            Assert.Equal(0, town.GoldStockTotal);
            // The search finds no target, shown by the one-button window.
            Assert.True(EngineHost.RunUntil(() => failed.IsOpen, 400, 0.05f));
            failed.ButtonOK.Click();
            Assert.True(EngineHost.RunUntil(() => !GameApp.GameGui.GetUI(EUiPanel.Curtain).IsOpen, 400, 0.05f));
            // The failed search gives back its 100 gold, the 60 held plus the 40 bought, but not
            // the crystal.
            Assert.Equal(100, town.GoldStockTotal);
            Assert.Same(town, GameApp.GameWorld.CurrentTown);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ALiveBattlesReplayShowsTheHerosShieldAndTheCannonsStun()
        {
            // The server holds the player's heroes MK2 and Lava, a magic room, and the stun tech of the
            // cannon (278) of the guide's third battle town, which its defenders borrow from the player.
            using TestGame game = new TestGame();
            // Adds building 264 at (2, 0), level 1, to the town layout before start.
            game.StartToTownAtPalace(4, false, d => d["town"]["layout"].AsArray().Add(JsonNode.Parse("{\"bid\":264,\"x\":2,\"y\":0,\"level\":1}")));
            // Heroes 101, 103 and 108 are set on the server; 103 and 108 are found below as combat
            // icons.
            game.Server.SetState("heroes", "[101,103,108]");
            // The cannon's tech is set on the server and only takes effect after the restart.
            game.Server.SetState("profile_ext", "{\"building_techs\":{\"278\":{\"bid\":278,\"ttype\":10,\"level\":1}}}");
            game.Restart();
            Town town = GameApp.GameWorld.PlayerTown;

            // A first tap on the magic room starts its lesson, whose talks lead into that battle.
            Facility room = town.Facilities.Values.First(f => f.FacilityTemplate.BuildType == EBuildingType.MagicRoom);
            // The room's world position becomes a screen point, and a drag from a point to itself
            // acts as a tap.
            Vector3 tap = Camera.main.WorldToScreenPoint(room.GameObject.transform.position);
            TestGame.Drag(tap, tap);
            Transform story = GameObject.Find("UI Root").transform.Find("UIPanel/Story");
            Func<bool, bool> talks = done =>
            {
                new[] { "NPCtalk", "NPCtalk2", "NPCtalk3" }.Select(n => story.Find(n + "/Black").GetComponent<UIButton>()).FirstOrDefault(b => b.gameObject.activeInHierarchy)?.Click();
                return done;
            };
            // HelpArrows showing marks the lesson waiting for a player action.
            GameObject arrows = story.parent.Find("HelpArrows").gameObject;
            // Each step clicks through whichever talk is showing, until the arrows appear.
            Assert.True(EngineHost.RunUntil(() => talks(arrows.activeSelf), 3000, 0.1f));
            // The lesson's battle is an NGAttack.
            Assert.Equal(EBattleType.NGAttack, GameApp.BattleSystem.Context.Settlement.BattleType);
            // The lesson casts its spell: the magic icon at the arrow, then the field at the point
            // over the magic stand; its talks lead to the hero's icon, and it ends.
            Transform point = story.parent.Find("HelpPoint/Hard");
            UIButton magic = GameObject.Find("UI Root/UIPanel/Combat/BottomLeft/Magic/01Table/1MagicIcon(Clone)").GetComponent<UIButton>();
            // The magic icon is clicked on each step until the help point appears over the stand.
            Assert.True(EngineHost.RunUntil(() => { magic.Click(); return point.gameObject.activeInHierarchy; }, 400, 0.05f));
            // The help point is a UI element, so the UI camera turns it into a screen point.
            Vector3 spot = GameGui.GameUICamera.WorldToScreenPoint(point.position);
            TestGame.Drag(spot, spot);
            // Casting the spell spent every magic point.
            Assert.Equal(0, GameApp.BattleSystem.Context.Settlement.MagicPoints);
            const string table = "UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/";
            // TrimEnd drops the final slash so Find gets the table itself; the hero's icon is then
            // found under it by name.
            UIButton mk2 = GameObject.Find(table.TrimEnd('/')).transform.Find("103ButtonHeroIcon(Clone)").GetComponent<UIButton>();
            // While the arrows show, the hero's icon is clicked; talks go on until NGController
            // reports the lesson over.
            Assert.True(EngineHost.RunUntil(() =>
            {
                if (arrows.activeSelf)
                {
                    mk2.Click();
                }
                return talks(!NGController.mIsNGing);
            }, 3000, 0.1f));
            GameObject lava = GameObject.Find(table + "108ButtonHeroIcon(Clone)");
            lava.GetComponent<UIButton>().Click();
            // Facilities[278] is the cannon holding the server's tech, and its screen position is
            // the point tapped.
            Vector3 at = Camera.main.WorldToScreenPoint(GameApp.GameWorld.CurrentTown.Facilities[278].GameObject.transform.position);
            TestGame.Drag(at, at);
            lava.GetComponent<UIButton>().Click();
            // Exactly one monster is on the field, carrying the HeroAttackLava part.
            Assert.NotNull(Monster.Instances.Single().GetComponent<HeroAttackLava>());
            // The cannon's stun reaches the hero as a LifeTimeBuff.
            Assert.True(EngineHost.RunUntil(() => Monster.Instances.Single().GetComponent<LifeTimeBuff>() != null, 400, 0.05f));
            // Played to its end, the battle is replayed from its results.
            CombatEndController results = Panel<CombatEndController>(EUiPanel.CombatEnd);
            // The battle is left to run until its results panel opens.
            Assert.True(EngineHost.RunUntil(() => results.IsOpen, 2000, 0.5f));
            results.ButtonReplay.Click();
            CurtainDone();
            // In the replay the single hero shows its shield effect.
            Assert.True(EngineHost.RunUntil(() => Monster.Instances.Count == 1 && Monster.Instances[0].GetComponent<ShieldBuff>().EffectShield.activeSelf, 400, 0.05f));
            Assert.True(EngineHost.RunUntil(() => Monster.Instances[0].GetComponent<LifeTimeBuff>() != null, 400, 0.05f));
            // The buff in the replay is a stun, as in the live battle.
            Assert.Equal(ELifeTimeBuff.Stun, Monster.Instances[0].GetComponent<LifeTimeBuff>().BuffType);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
