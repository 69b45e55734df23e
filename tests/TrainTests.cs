using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Training troops in the barracks as a player does it: its Train view, the queue on the game
    /// clock, what the server keeps, and the refusals.
    /// </summary>
    public class TrainTests
    {
        private static GameGui Gui { get { return GameApp.GameGui; } }

        private static void Tap(Facility f)
        {
            Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(f.LocationColumns * GridManager.Width + 1f, f.LocationRows * GridManager.Height + 1f, 0f));
            TestGame.Drag(at, at);
        }

        // A tap on the barracks and its menu's Train button go to its Train view.
        private static TrainController OpenTrain(Town town)
        {
            Tap(town.Barracks[0]);
            Assert.True(((BuildFunctionController)Gui.GetUI(EUiPanel.BuildFunction)).ButtonTrain.Click());
            EngineHost.Frame();
            TrainController train = ((BattlePrepareController)Gui.GetUI(EUiPanel.BattlePrepare)).Train;
            Assert.True(train.gameObject.activeInHierarchy);
            return train;
        }

        private static UIButton Icon(TrainController train, int type)
        {
            Transform icon = train.TableMonster.transform.Find(type + "MonsterIcon(Clone)");
            return icon != null && icon.gameObject.activeSelf ? icon.GetComponent<UIButton>() : null;
        }

        [Fact]
        public void BarracksTrainsTheKindsItsLevelAllowsOnTheGameClockAndItsQueueGoesOnOverARestart()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            TrainController train = OpenTrain(town);
            // A level-1 barracks trains goblins and ghosts, not shamans.
            Assert.NotNull(Icon(train, 1));
            Assert.NotNull(Icon(train, 2));
            Assert.Null(Icon(train, 4));
            Assert.Equal("25", Icon(train, 1).transform.Find("LabelCost").GetComponent<UILabel>().text);

            int troops = town.MonsterPopula, meat = town.MeatStockTotal;
            for (int i = 0; i < 3; i++)
            {
                Icon(train, 1).Click();
            }
            Icon(train, 2).Click();
            Assert.Equal(meat - 3 * 25 - 50, town.MeatStockTotal);
            Assert.Equal(new[] { 3, 1 }, new[] { town.Barracks[0].MonstersProducting[EMonsterType.Goblin], town.Barracks[0].MonstersProducting[EMonsterType.Ghost] });
            Assert.Equal((troops + 4) + "/20", train.LabelPopulation.text);
            Assert.True(TestGame.Wait(() => game.Server.Training.Count == 4));
            Assert.Equal(meat - 125, game.Server.Currency("meat"));

            // After a restart of the game and the server the barracks goes on with its queue, which
            // counts against the town's room.
            GameServer server = game.Restart();
            town = GameApp.GameWorld.PlayerTown;
            EngineHost.Frames(2);
            train = OpenTrain(town);
            Assert.Equal(new[] { 3, 1 }, new[] { town.Barracks[0].MonstersProducting[EMonsterType.Goblin], town.Barracks[0].MonstersProducting[EMonsterType.Ghost] });
            Assert.Equal(troops, town.MonsterPopula);
            Assert.Equal((troops + 4) + "/20", train.LabelPopulation.text);
            DailyQuest goblins = GameApp.DailyQuestSystem.DailyQuestList[2];
            int counted = goblins.mValue;

            // Three goblins and a ghost take 90 seconds of the game clock.
            EngineHost.Frames(8, 10f);
            Assert.Equal(troops + 3, town.MonsterPopula);
            EngineHost.Frames(4, 10f);
            Assert.Equal(troops + 4, town.MonsterPopula);
            Assert.Empty(town.Barracks[0].MonstersProducting);
            // The day's goblin training quest counts the three goblins, up to its target.
            Assert.Equal(Math.Min(counted + 3, goblins.mTemplate.TargetNumber), goblins.mValue);
            Assert.Equal("1,11;2,5", LocalSaved.Instance.TrainingMonster);
            Assert.True(((BattlePrepareController)Gui.GetUI(EUiPanel.BattlePrepare)).ButtonClose.Click());
            EngineHost.Frames(2);
            Assert.Equal((troops + 4) + "/20", ((MainMenuController)Gui.GetUI(EUiPanel.MainMenu)).LabelTrainNumber.text);

            // Each trained troop left the server's queue, and the server keeps them over its restart.
            Assert.True(TestGame.Wait(() => server.Training.Count == 0));
            using GameServer again = new GameServer(0, null, Path.Combine(game.Dir, "server.state.json"));
            Assert.Equal(new[] { "1,11", "2,5" }, again.Troops().Select(t => t[0] + "," + t[1]).OrderBy(s => s).ToArray());
            Assert.Empty(EngineHost.Exceptions);
        }
    
        [Fact]
        public void ATroopIsRefusedAndTakesNothingWhenTheMeatIsShortOrTheTownIsFull()
        {
            using var game = new TestGame();
            // The server holds a town with room for one more troop and 30 meat.
            game.UseTownData(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "town.json")).Replace("\"meat\": 1200", "\"meat\": 30").Replace("\"count\": 8", "\"count\": 15").Replace("\"summon_keys\"", "\"heroes\": [101], \"summon_keys\""));
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            TrainController train = OpenTrain(town);
            WindowOneButtonController window = (WindowOneButtonController)Gui.GetUI(EUiPanel.WindowOneButton);
            Barracks barracks = town.Barracks[0];

            Icon(train, 2).Click();
            Assert.Equal("Train_Refusal_Cost", window.Attribute.String("Msg"));
            Assert.Equal(30, town.MeatStockTotal);
            Assert.Empty(barracks.MonstersProducting);
            Assert.True(window.ButtonOK.Click());

            Icon(train, 1).Click();
            Assert.Equal(5, town.MeatStockTotal);
            Assert.Equal("20/20", train.LabelPopulation.text);
            Icon(train, 1).Click();
            Assert.True(window.IsOpen);
            Assert.Equal("Train_Refusal_Capacity", window.Attribute.String("Msg"));
            Assert.Equal(5, town.MeatStockTotal);
            Assert.Equal(1, barracks.MonstersProducting[EMonsterType.Goblin]);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
