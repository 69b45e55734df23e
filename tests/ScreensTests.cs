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
            // The first formation is in use; the second waits for its unlock.
            Assert.Equal(new[] { true, false }, formation.FormationIcons.Take(2).Select(i => i.ObjUsed.activeSelf));
            Assert.Equal(new[] { false, true }, formation.FormationIcons.Take(2).Select(i => i.LocalizeUnlockTips.gameObject.activeSelf));
            Assert.Equal("Formation_Condition", formation.FormationIcons[1].LocalizeUnlockTips.key);

            formation.ButtonSave.Click();
            Assert.True(TestGame.Wait(() => game.Count(701) == 1));
            Assert.Equal(town.Facilities.Count, GameApp.FormationSystem.GetFormation(0).Count);

            // Buildings taken off the grid wait in the stock, one icon a kind and level; a
            // staircase shows no level.
            formation.Remove(town.Barracks[0]);
            formation.Remove(town.Facilities.Values.First(f => f.FacilityTemplate.FacilityCase == EFacilityCase.Stair));
            FormationBuildingIcon barracks = formation.BuildingIcons.Single(i => i.SpriteIcon.spriteName == "Barracks");
            FormationBuildingIcon stairs = formation.BuildingIcons.Single(i => i.SpriteIcon.spriteName == "Staircase");
            Assert.Equal(new object[] { "1", "1", true }, new object[] { barracks.LabelNumber.text, barracks.LabelLevel.text, barracks.LabelLevel.gameObject.activeSelf });
            Assert.Equal(new object[] { "1", false }, new object[] { stairs.LabelNumber.text, stairs.LabelLevel.gameObject.activeSelf });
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
            Assert.Equal(new[] { "Goblin 8", "Ghost 4" }, tools.Icons.Where(i => !i.mIsTemporary).Select(i => i.Face.spriteName + " " + i.Number.text));
            // The last place is the empty one for a temporary tool: a cross and no count.
            Assert.Equal(new[] { "but_x", "" }, new[] { tools.Icons.Last().Face.spriteName, tools.Icons.Last().Number.text });
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
