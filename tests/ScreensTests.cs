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

            // A hut moved on the grid is saved with the formation in use and stands there after a restart.
            Facility hut = town.Facilities.Values.First(f => f.FacilityTemplate.BuildType == EBuildingType.Worker);
            FacilityLocation free = null;
            for (int r = town.RowsNumber - 1; r >= 0 && free == null; r--)
                for (int c = town.ColumnsNumber - 1; c >= 0 && free == null; c--)
                    if ((r != hut.LocationRows || c != hut.LocationColumns) && town.IsCanMoveToNewLocation(hut, new FacilityLocation(r, c))) free = new FacilityLocation(r, c);
            EngineHost.Frames(10, 0.1f);
            TestGame.Drag(ScreenOf(hut.LocationRows, hut.LocationColumns), ScreenOf(hut.LocationRows, hut.LocationColumns));
            TestGame.Drag(ScreenOf(hut.LocationRows, hut.LocationColumns), ScreenOf(free.Rows, free.Columns));
            TestGame.Drag(ScreenOf(town.RowsNumber + 5, 0), ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(new[] { free.Rows, free.Columns }, new[] { hut.LocationRows, hut.LocationColumns });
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

            using GameServer again = game.Restart();
            Facility kept = GameApp.GameWorld.PlayerTown.GetFacilityByID(hut.FacilityId);
            Assert.Equal(new[] { free.Rows, free.Columns }, new[] { kept.LocationRows, kept.LocationColumns });
            Assert.Empty(EngineHost.Exceptions);
        }

        private static Vector3 ScreenOf(int rows, int columns)
        {
            return Camera.main.WorldToScreenPoint(new Vector3(columns * GridManager.Width + 1f, rows * GridManager.Height + 1f, 0f));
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
