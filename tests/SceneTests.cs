/*
 * Runs UI and guide flows against the scene's panel hierarchy, reached by paths under "UI
 * Root/UIPanel". Each test gets a fresh TestGame from the constructor, loads its own town, and
 * drives it with taps, clicks, the back key and frame steps. Dispose releases the game. ShownTalk
 * finds whichever guide talk box is visible, so waits can tap through dialogue until their target
 * is ready. Some tests restart the game, or read a GameServer built from the saved state file, to
 * prove the server kept a change.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs that run on the scene's own panels and parts, from the player's loaded town.
    /// </summary>
    public class SceneTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so every test gets its own game.
        /// </summary>
        private readonly TestGame mGame;

        // A new install, as TestGame starts one.
        public SceneTests()
        {
            mGame = new TestGame();
        }

        public void Dispose()
        {
            mGame.Dispose();
        }

        private static GameGui Gui { get { return GameApp.GameGui; } }

        private static void NoErrors()
        {
            // The failure message lists every logged engine exception.
            Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
        }

        // The tap target of the talk box the guide shows.
        private static UIButton ShownTalk()
        {
            // Expects the Story node and a Black child with a UIButton under each of the three
            // boxes; a missing one makes Find return null and GetComponent throw.
            Transform story = GameObject.Find("UI Root").transform.Find("UIPanel/Story");
            // Returns the first of the three boxes active in the hierarchy, or null when no talk
            // box shows.
            return new[] { "NPCtalk", "NPCtalk2", "NPCtalk3" }.Select(name => story.Find(name + "/Black").GetComponent<UIButton>()).FirstOrDefault(b => b.gameObject.activeInHierarchy);
        }

        [Fact]
        public void GuideOfANewTownGoesOnByTapsOnItsTalkBoxes()
        {
            mGame.StartToTown(true);
            // The town camera starts at the view of the palace's level.
            Assert.Equal(-700f, Camera.main.transform.position.z);
            Assert.NotEqual(5f, Camera.main.orthographicSize);

            // The day's bulletins open the event panel when they come before the guide begins; the
            // guide goes on once the player is back on the main menu.
            Assert.True(TestGame.Wait(() => ShownTalk() != null || Gui.IsOpenUi(EUiPanel.Event)));
            if (Gui.IsOpenUi(EUiPanel.Event))
            {
                Input.SetKeyDown(KeyCode.Escape);
                EngineHost.Frame();
                // Back from the event panel, the main menu is the active panel again.
                Assert.Equal(EUiPanel.MainMenu, Gui.ActiveUIPanel);
            }
            Assert.True(TestGame.Wait(() => ShownTalk() != null));
            UIButton talk = ShownTalk();
            UILabel line = talk.transform.parent.Find("Sprite/Label").GetComponent<UILabel>();
            Assert.True(TestGame.Wait(() => line.text.StartsWith("talk")));
            string said = line.text;
            // Taps up to three times, 200 frames apart, and stops as soon as the line changes. A
            // line unchanged after three taps fails the next check.
            for (int taps = 0; taps < 3 && line.text == said; taps++)
            {
                talk.Click();
                EngineHost.Frames(200);
            }
            Assert.NotEqual(said, line.text);
            NoErrors();
        }

        [Fact]
        public void NewPlayerGetsMk2FieldsItAndClaimsTheGuidesQuestGroup()
        {
            Town town = mGame.StartToTown(true);
            NGController guide = GameApp.msInstance.GetNGController();
            Transform panels = GameObject.Find("UI Root").transform.Find("UIPanel");
            GameObject arrows = panels.Find("HelpArrows").gameObject;
            // Path prefix of the hero's row in battle prepare, shared by the command and station
            // taps.
            string grid = "BattlePrepare/Window/HeroThrone/Hero2/ScrollView/GridHero/Hero(Clone)2103/";
            // The palace-2 town's guide begins at its hero lesson, told by the talk boxes, then
            // points at each tap: the summon, the throne (a tap on the town) and the achievements.
            string[] taps =
            {
                "MainMenu/BottomLeft/Container_BL/ButtonHero", "HeroSummon/Window/Summon3",
                "HeroSummon/Summon/Window/Button/ButtonKey", "HeroSummon/Summon/Window/Rewards/ButtonGet",
                "GetHero/Window/Button/ButtonGet", "HeroSummon/Summon/Window/Sprite/Anchor/ButtonBack",
                "HeroSummon/Window/TopRight/ButtonClose", "throne", "BuildFunction/Table/_52StationHero",
                grid + "ButtonCommand", grid + "ButtonStation", "MainMenu/ButtonAchievement",
                "Achievement/Window/Mission/SubPanel/Table/QuestGroup(Clone)01/Table/Rewards/ButtonGet",
                "MainMenu/BottomRight/Container_BR/ButtonDefense"
            };
            // Stays -1 until the first target is reached. It then holds the NG value at that
            // point, and the throne step waits for NG to pass it.
            int lesson = -1;
            foreach (string tap in taps)
            {
                // The throne is tapped in the world, not through a button, so it gets no target.
                UIButton target = tap == "throne" ? null : panels.Find(tap).GetComponent<UIButton>();
                Assert.True(TestGame.Wait(() =>
                {
                    // The event panel can open during the guide and is closed whenever it shows.
                    if (Gui.IsOpenUi(EUiPanel.Event))
                    {
                        Input.SetKeyDown(KeyCode.Escape);
                    }
                    // A button is ready once it is active and one of its onClick delegates targets
                    // the guide controller. The throne is ready once NG has passed the first
                    // lesson, the arrows show and NGController.CanRay is true.
                    if (target == null ? LocalSaved.Instance.NG > lesson && arrows.activeSelf && NGController.CanRay : target.gameObject.activeInHierarchy && target.onClick.Any(d => d.target == guide))
                    {
                        return true;
                    }
                    // Otherwise a shown talk box is tapped to move the dialogue on, and the wait
                    // polls again.
                    ShownTalk()?.Click();
                    return false;
                }), tap);
                lesson = lesson < 0 ? LocalSaved.Instance.NG : lesson;
                if (target == null)
                {
                    HeroThrone throne = town.Facilities.Values.OfType<HeroThrone>().Single();
                    // Takes the throne's grid cell times the cell size, plus 1 unit so the point
                    // falls inside the building, and converts it to screen space. A drag that
                    // starts and ends there acts as a tap.
                    Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(throne.LocationColumns * GridManager.Width + 1f, throne.LocationRows * GridManager.Height + 1f, 0f));
                    TestGame.Drag(at, at);
                }
                else
                {
                    // The tap's path is the failure message, so a refused click names its step.
                    Assert.True(target.Click(), tap);
                }
                EngineHost.Frames(5);
            }
            // MK2 is the player's, on the throne; the key is spent, and the server keeps both.
            Assert.Same(town.Heroes[EHeroType.MK2], town.GetHeroSationThrone(null).mStationHero);
            Assert.Equal(0, GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_3));
            // A new GameServer read from the saved state file shows the spent key and the MK2
            // troop were written by the server.
            GameServer restarted = new GameServer(0, null, System.IO.Path.Combine(mGame.Dir, "server.state.json"));
            Assert.Equal(0, restarted.SummonKey(3));
            Assert.Contains(restarted.BuildTown().training.troops, t => t.troop_type == (long)EHeroType.MK2);
            // The guide goes on past the lesson, and the menu shows its buttons again.
            Assert.True(TestGame.Wait(() => LocalSaved.Instance.LNG == 3));
            Assert.True(panels.Find("MainMenu/BottomLeft/Container_BL/ButtonMail").gameObject.activeInHierarchy);
            Assert.True(panels.Find("MainMenu/ButtonAchievement").gameObject.activeInHierarchy);
            Assert.True(panels.Find("MainMenu/BottomLeft/Container_BL/ButtonHero").GetComponent<BoxCollider>().enabled);

            // A second summon with no key left is refused and asks nothing.
            int asked = mGame.Count((int)EServerMsgId.LC_SUMMON_HERO);
            panels.Find("MainMenu/BottomLeft/Container_BL/ButtonHero").GetComponent<UIButton>().Click();
            Assert.True(TestGame.Wait(() => Gui.IsOpenUi(EUiPanel.HeroSummon)));
            panels.Find("HeroSummon/Window/Summon3").GetComponent<UIButton>().Click();
            panels.Find("HeroSummon/Summon/Window/Button/ButtonKey").GetComponent<UIButton>().Click();
            EngineHost.Frames(20);
            Assert.Equal(asked + 1, mGame.Count((int)EServerMsgId.LC_SUMMON_HERO));
            Assert.False(panels.Find("HeroSummon/Summon/Window/Rewards").gameObject.activeSelf);
            Assert.Equal(1, town.Heroes.Count);
            NoErrors();
        }

        [Fact]
        public void DailyQuestTierPaysOnceOnlyWhenReached()
        {
            // The day's quests as the server holds them: all four done, the first tier taken, the
            // second reached, the third not.
            Town town = mGame.StartToTownAtPalace(3, false, d => d["player"]["daily_quests"]["status"] = "2,1,0;1,1000;2,10;3,3;4,2");
            // Once the day's activities are in, the achievements from the menu.
            Assert.True(TestGame.Wait(() => WelfareManager.Ins.load_over && GameApp.DailyQuestSystem.Reward_2 != null && GameApp.DailyQuestSystem.Reward_2.State == EDailyQuestState.UnGet));
            EngineHost.Frames(5);
            TestGame.Tap("MainMenu/ButtonAchievement");
            Transform groups = GameObject.Find("UI Root/UIPanel/Achievement/Window/Mission/SubPanel/Table").transform;
            // Tier n's claim button sits in the group named QuestGroup(Clone)0n.
            Func<int, UIButton> get = tier => groups.Find("QuestGroup(Clone)0" + tier + "/Table/Rewards/ButtonGet").GetComponent<UIButton>();
            int crystal = town.CrystalNumber;

            // Tier 3 is unreached and tier 1 already taken, so both clicks leave crystals
            // unchanged. Two clicks on tier 2 add its 10 crystals only once.
            Assert.True(get(3).Click());
            Assert.True(get(1).Click());
            Assert.Equal(crystal, town.CrystalNumber);
            Assert.True(get(2).Click());
            Assert.True(get(2).Click());
            Assert.Equal(crystal + 10, town.CrystalNumber);
            Assert.Equal(EDailyQuestState.WasGet, GameApp.DailyQuestSystem.Reward_2.State);
            Assert.Equal(EDailyQuestState.UnFinish, GameApp.DailyQuestSystem.Reward_3.State);
            // 20 frames give a repeated claim time to be sent, and exactly one claim message must
            // arrive.
            EngineHost.Frames(20);
            Assert.Equal(1, mGame.Count(GameServer.CLAIM_DAILY_QUEST_ID));
            NoErrors();
        }

        [Fact]
        public void RenameChecksTheTypedNameSendsTheFirstFreeAndAsksBeforeThePaidSecond()
        {
            Town town = mGame.StartToTown();
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");
            SettingController setting = TestGame.Panel<SettingController>(EUiPanel.Setting);
            InputUserNameController input = TestGame.Panel<InputUserNameController>(EUiPanel.InputUserName);
            Assert.True(setting.ButtonRename.Click());
            EngineHost.Frames(2);
            Assert.True(input.IsOpen);

            // A name with a space, too long a name or none at all cannot be confirmed.
            input.NickName.value = "bad name";
            // A space disables Confirm and shows the Space Key tip.
            Assert.False(input.Confirm.isEnabled);
            Assert.Equal("Space Key", input.Tips.text);
            // 21 characters shows the length warning.
            input.NickName.value = new string('a', 21);
            Assert.True(input.LengthInvalid.activeSelf);
            Assert.False(input.Confirm.isEnabled);
            input.NickName.value = "";
            Assert.False(input.Confirm.isEnabled);

            input.NickName.value = "Knight";
            Assert.True(input.Confirm.isEnabled);
            Assert.False(input.LengthInvalid.activeSelf);
            input.Confirm.Click();
            // The first rename is free: ChangeNameNum becomes 1 and the crystals stay at 500.
            Assert.True(TestGame.Wait(() => GameApp.AccountSystem.ChangeNameNum == 1));
            Assert.Equal("Knight", mGame.Server.TownName);
            Assert.Equal(500, town.CrystalNumber);

            // The second name costs crystal: a window asks first, and No sends nothing.
            Assert.False(setting.IsOpen);
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");
            Assert.True(setting.ButtonRename.Click());
            EngineHost.Frames(2);
            input.NickName.value = "Baron";
            input.Confirm.Click();
            MessageWindowController window = TestGame.Panel<MessageWindowController>(EUiPanel.WindowUseResources);
            Assert.True(window.IsOpen);
            Assert.Equal("DragonUI_Rename_UseCrystal", window.Text);
            Assert.Equal(EUiPanel.WindowUseResources, Gui.ActiveUIPanel);
            // No closes the window, and 20 frames later the server still holds the first name.
            window.ButtonNo.Click();
            Assert.False(window.IsOpen);
            EngineHost.Frames(20);
            Assert.Equal("Knight", mGame.Server.TownName);

            // The field still holds Baron. Yes sends it, and the rename costs 100 of the 500
            // crystals.
            input.Confirm.Click();
            window.ButtonYes.Click();
            Assert.True(TestGame.Wait(() => mGame.Server.TownName == "Baron"));
            Assert.True(TestGame.Wait(() => town.NickName == "Baron"));
            Assert.Equal(400, town.CrystalNumber);
            NoErrors();

            // The server keeps the name over its restart.
            mGame.Restart();
            // The name comes back from the server's saved state.
            Assert.Equal("Baron", GameApp.GameWorld.PlayerTown.NickName);
        }

        [Fact]
        public void BackKeyGoesBackFromTheActivePanel()
        {
            Town town = mGame.StartToTown();
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting");
            SettingController setting = TestGame.Panel<SettingController>(EUiPanel.Setting);
            Assert.Equal(town.NickName, setting.LabelPlayerName.text);
            Assert.True(setting.BattleFxButton.GetComponent<UIToggle>().value);
            // The settings panel is the active panel, so it is the one the back key goes back
            // from.
            Assert.Equal(EUiPanel.Setting, Gui.ActiveUIPanel);

            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            // Both the panel's own IsOpen and the GUI's open-panel check read closed.
            Assert.False(Gui.GetUI(EUiPanel.Setting).IsOpen);
            Assert.False(Gui.IsOpenUi(EUiPanel.Setting));

            // A panel without a way back stays open.
            TestGame.Tap("MainMenu/PlayerInfo/Container_TL/Builder");
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            // The builder panel ignores the back key and stays open.
            Assert.True(Gui.GetUI(EUiPanel.Builder).IsOpen);
            NoErrors();
        }
    }
}
