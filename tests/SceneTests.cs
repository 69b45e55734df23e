using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs that run on the scene's own panels and parts, from the player's loaded town.
    /// </summary>
    public class SceneTests : IDisposable
    {
        private readonly TestGame mGame;

        // A new install, as TestGame starts one.
        public SceneTests()
        {
            mGame = new TestGame();
        }

        public void Dispose()
        {
            mGame.Dispose();
            // The guide's saved step and its camera lock go back to a new process's.
            typeof(LocalSaved).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            NGController.CanMoveCamera = true;
        }

        private static GameGui Gui { get { return GameApp.GameGui; } }

        private static void NoErrors()
        {
            Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
        }

        // The tap target of the talk box the guide shows.
        private static UIButton ShownTalk()
        {
            Transform story = GameObject.Find("UI Root").transform.Find("UIPanel/Story");
            return new[] { "NPCtalk", "NPCtalk2", "NPCtalk3" }.Select(name => story.Find(name + "/Black").GetComponent<UIButton>()).FirstOrDefault(b => b.gameObject.activeInHierarchy);
        }

        [Fact]
        public void GuideOfANewTownGoesOnByTapsOnItsTalkBoxes()
        {
            mGame.StartToTown();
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
                Assert.Equal(EUiPanel.MainMenu, Gui.ActiveUIPanel);
            }
            Assert.True(TestGame.Wait(() => ShownTalk() != null));
            UIButton talk = ShownTalk();
            UILabel line = talk.transform.parent.Find("Sprite/Label").GetComponent<UILabel>();
            Assert.True(TestGame.Wait(() => line.text.StartsWith("talk")));
            string said = line.text;
            for (int taps = 0; taps < 3 && line.text == said; taps++)
            {
                talk.Click();
                EngineHost.Frames(200);
            }
            Assert.NotEqual(said, line.text);
            NoErrors();
        }

        [Fact]
        public void GuidesHeroLessonGoesOnByTapsOnTheSummonWindows()
        {
            mGame.StartToTown();
            NGController guide = GameApp.msInstance.GetNGController();
            Transform panels = GameObject.Find("UI Root").transform.Find("UIPanel");
            Func<string, UIButton> button = path => panels.Find(path).GetComponent<UIButton>();
            // The palace-2 town's guide begins at its hero lesson, told by the talk boxes, then
            // points at each tap: the menu's hero button, a summon, its key, its rewards, the got
            // hero, back, and the summon window's close.
            string[] taps =
            {
                "MainMenu/BottomLeft/Container_BL/ButtonHero", "HeroSummon/Window/Summon3",
                "HeroSummon/Summon/Window/Button/ButtonKey", "HeroSummon/Summon/Window/Rewards/ButtonGet",
                "GetHero/Window/Button/ButtonGet", "HeroSummon/Summon/Window/Sprite/Anchor/ButtonBack",
                "HeroSummon/Window/TopRight/ButtonClose"
            };
            int saved = -1;
            foreach (string tap in taps)
            {
                UIButton target = button(tap);
                Assert.True(TestGame.Wait(() =>
                {
                    if (Gui.IsOpenUi(EUiPanel.Event))
                    {
                        Input.SetKeyDown(KeyCode.Escape);
                    }
                    if (target.onClick.Any(d => d.target == guide))
                    {
                        return true;
                    }
                    ShownTalk()?.Click();
                    return false;
                }), tap);
                saved = saved < 0 ? LocalSaved.Instance.NG : saved;
                Assert.True(target.Click(), tap);
                EngineHost.Frames(5);
            }
            // The lesson is over and saved: the player is back on the menu, and the guide goes on
            // to station the hero on its throne.
            Assert.True(TestGame.Wait(() => LocalSaved.Instance.NG > saved));
            Assert.False(Gui.IsOpenUi(EUiPanel.HeroSummon));
            Assert.False(Gui.IsOpenUi(EUiPanel.GetHero));
            Assert.Equal(EUiPanel.MainMenu, Gui.ActiveUIPanel);
            // The lesson locked the town's buildings, found under the GameApp object as their prefabs' clones.
            Assert.False(GameObject.Find("GameApp/Town/Palace1(Clone)").GetComponent<BoxCollider>().enabled);
            Assert.False(GameObject.Find("GameApp/Town/Staircase1(Clone)1").GetComponent<BoxCollider>().enabled);
            NoErrors();
        }

        [Fact]
        public void PaidRenameIsSentOnlyOnceItsWindowIsConfirmed()
        {
            Town town = mGame.StartToTown();
            town.CrystalNumber = 500;
            InputUserNameController input = (InputUserNameController)Gui.GetUI(EUiPanel.InputUserName);
            Gui.OpenUI(EUiPanel.InputUserName);
            EngineHost.Frames(2);
            input.NickName.value = "Knight";
            input.Confirm.Click();
            Assert.True(TestGame.Wait(() => GameApp.AccountSystem.ChangeNameNum == 1));

            // The second name costs crystal: a window asks first, and No sends nothing.
            Gui.OpenUI(EUiPanel.InputUserName);
            EngineHost.Frames(2);
            input.NickName.value = "Baron";
            input.Confirm.Click();
            MessageWindowController window = (MessageWindowController)Gui.GetUI(EUiPanel.WindowUseResources);
            Assert.True(window.IsOpen);
            Assert.Equal("DragonUI_Rename_UseCrystal", window.Text);
            Assert.Equal(EUiPanel.WindowUseResources, Gui.ActiveUIPanel);
            window.ButtonNo.Click();
            Assert.False(window.IsOpen);
            EngineHost.Frames(20);
            Assert.Equal("Knight", mGame.Server.TownName);

            input.Confirm.Click();
            window.ButtonYes.Click();
            Assert.True(TestGame.Wait(() => mGame.Server.TownName == "Baron"));
            Assert.True(TestGame.Wait(() => town.NickName == "Baron"));
            Assert.Equal(400, town.CrystalNumber);
            NoErrors();
        }

        [Fact]
        public void BackKeyGoesBackFromTheActivePanel()
        {
            Town town = mGame.StartToTown();
            Gui.OpenUI(EUiPanel.Setting);
            EngineHost.Frames(2);
            SettingController setting = (SettingController)Gui.GetUI(EUiPanel.Setting);
            Assert.Equal(town.NickName, setting.LabelPlayerName.text);
            Assert.Equal(town.PlayerId.ToString(), setting.LabelPlayerId.text);
            Assert.True(setting.BattleFxButton.GetComponent<UIToggle>().value);
            Assert.Equal(EUiPanel.Setting, Gui.ActiveUIPanel);

            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            Assert.False(Gui.GetUI(EUiPanel.Setting).IsOpen);
            Assert.False(Gui.IsOpenUi(EUiPanel.Setting));

            // A panel without a way back stays open.
            Gui.OpenUI(EUiPanel.Builder);
            Input.SetKeyDown(KeyCode.Escape);
            EngineHost.Frame();
            Assert.True(Gui.GetUI(EUiPanel.Builder).IsOpen);
            NoErrors();
        }

        [Fact]
        public void VipPointsBoughtInTheirWindowCountTheHudCrystalDown()
        {
            Town town = mGame.StartToTown();
            town.CrystalNumber = 1000;
            Gui.OpenUI(EUiPanel.MainMenu);
            Gui.OpenUI(EUiPanel.VIP);
            EngineHost.Frames(2);
            VIPPointAddInfo offer = ((VIPController)Gui.GetUI(EUiPanel.VIP)).BuyPointIcons[0];
            int price = VIPPointProductTemplate.GetTemplate(offer.TemplateID).Price;
            offer.SureBuy.Click();
            ((MessageWindowController)Gui.GetUI(EUiPanel.WindowUseCrystal)).ButtonYes.Click();
            Assert.Equal(1000 - price, town.CrystalNumber);

            EngineHost.Frames(60, 0.05f);
            MainMenuController menu = (MainMenuController)Gui.GetUI(EUiPanel.MainMenu);
            Assert.Equal((1000 - price).ToString(), menu.CrystalValue.text);
            NoErrors();
        }
    }
}
