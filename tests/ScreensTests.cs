using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The town's screens that the main menu opens, from the loaded town against the server
    /// stand-in: the formations and the NPC tools.
    /// </summary>
    public class ScreensTests
    {
        private static T Panel<T>(EUiPanel panel) where T : GuiController
        {
            return (T)GameApp.GameGui.GetUI(panel);
        }

        // The stand-in's town is a complete formation: saving the formation in use sends it.
        [Fact]
        public void TheFormationButtonOpensTheFormationsAndSavingSendsTheOneInUse()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            Panel<MainMenuController>(EUiPanel.MainMenu).ButtonFormation.Click();
            FormationController formation = Panel<FormationController>(EUiPanel.Formation);
            Assert.True(formation.IsOpen);
            EngineHost.Frame();

            formation.ButtonSave.Click();
            Assert.True(TestGame.Wait(() => game.Count(701) == 1));
            Assert.Equal(town.Facilities.Count, GameApp.FormationSystem.GetFormation(0).Count);
            Assert.Empty(EngineHost.Exceptions);
        }

        // The NPC tools list the troops the town arrives with, each with its count.
        [Fact]
        public void TheNpcToolPanelListsTheTroopsOfTheLoadedTown()
        {
            using var game = new TestGame();
            game.StartToTown();
            EngineHost.Frames(2);
            Panel<MainMenuController>(EUiPanel.MainMenu).ButtonNpcTools.Click();
            NpcToolController tools = Panel<NpcToolController>(EUiPanel.NpcTool);
            Assert.True(tools.IsOpen);
            EngineHost.Frame();
            Assert.Equal(new[] { "Goblin 8", "Ghost 4" }, tools.Icons.Where(i => !i.mIsTemporary).Select(i => i.mMonster.mTemplate.MonsterType + " " + i.Number.text));
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
