using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The guide's lessons, played by a player's taps on what the guide points at.
    /// </summary>
    public class GuideTests
    {
        private static GameGui Gui { get { return GameApp.GameGui; } }

        // The talk box shown, whose tap goes on.
        private static UIButton ShownTalk()
        {
            Transform story = GameObject.Find("UI Root").transform.Find("UIPanel/Story");
            return new[] { "NPCtalk", "NPCtalk2", "NPCtalk3" }.Select(name => story.Find(name + "/Black").GetComponent<UIButton>()).FirstOrDefault(b => b.gameObject.activeInHierarchy);
        }

        // Goes on through the talks (back from the day's event panel and the package offer) until the guide points at
        // the panel's button at path, and taps it.
        private static void Tap(string path)
        {
            NGController guide = GameApp.msInstance.GetNGController();
            UIButton target = null;
            Assert.True(EngineHost.RunUntil(() =>
            {
                if (Gui.IsOpenUi(EUiPanel.Event) || Gui.IsOpenUi(EUiPanel.GiftPay))
                {
                    Input.SetKeyDown(KeyCode.Escape);
                }
                Transform found = GameObject.Find("UI Root").transform.Find("UIPanel/" + path);
                target = found != null ? found.GetComponent<UIButton>() : null;
                if (target != null && target.onClick.Any(d => d.target == guide))
                {
                    return true;
                }
                ShownTalk()?.Click();
                return false;
            }, 3000, 0.1f), path + " " + string.Join("\n", EngineHost.Exceptions.Take(1)));
            Assert.True(target.Click(), path);
            EngineHost.Frames(5);
        }

        // The guide's talks to the end of its lesson.
        private static void TalkToTheEnd()
        {
            Assert.True(EngineHost.RunUntil(() =>
            {
                ShownTalk()?.Click();
                return !NGController.mIsNGing;
            }, 3000, 0.1f));
        }

        [Fact]
        public void AtPalaceFourTheGuildLessonGoesThroughJoinToItsEnd()
        {
            using var game = new TestGame();
            // A player whose device saved the guide up to its guild lesson.
            XFile.CreatePersisitentFile("Account/LocalSaved.data", "{ LNG = 3 }");
            Town town = game.StartToTownAtPalace(3);
            EngineHost.Frames(5);
            if (Gui.IsOpenUi(EUiPanel.Event))
            {
                Input.SetKeyDown(KeyCode.Escape);
                EngineHost.Frame();
            }
            Assert.False(NGController.mIsNGing);
            EngineHost.Frames(30, 0.1f);

            Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(town.Palace.LocationColumns * GridManager.Width + 1f, town.Palace.LocationRows * GridManager.Height + 1f, 0f));
            TestGame.Drag(at, at);
            Assert.True(((BuildFunctionController)Gui.GetUI(EUiPanel.BuildFunction)).ButtonUpgrade.Click());
            Assert.True(TestGame.Wait(() => town.Palace.BuildingState == EBuildingState.Upgrade));
            EngineHost.Frames(2, 700f);
            Assert.Equal(4, town.PalaceLevel);

            Tap("MainMenu/BottomRight/Container_BR/ButtonGuild");
            Tap("Guild/Window/NoGuild/ButtonJoin");
            Assert.True(((GuildController)Gui.GetUI(EUiPanel.Guild)).GuildSearchPanel.gameObject.activeSelf);
            TalkToTheEnd();
            Assert.Equal(4, LocalSaved.Instance.LNG);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void APalaceTwoTownWithoutBarracksBuildsThemFromTheGuidesBuildRow()
        {
            using var game = new TestGame();
            // The server's town has no barracks.
            string data = Path.Combine(game.Dir, "town.json");
            JsonNode town = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "town.json")));
            JsonArray layout = town["town"]["layout"].AsArray();
            layout.Remove(layout.First(b => (int)b["bid"] % 256 == (int)EBuildingType.Barracks));
            File.WriteAllText(data, town.ToJsonString());
            game.Server.Stop();
            using GameServer server = new GameServer(0, data, Path.Combine(game.Dir, "server.state.json"));
            server.Start();
            File.WriteAllText(Path.Combine(game.Dir, "ServerList.json"), "{\"servers\":[{\"serverId\":1,\"name\":\"Local\",\"serverIp\":\"127.0.0.1\",\"serverPort\":" + server.Port + ",\"status\":3}]}");
            Town player = game.StartToTown(true);
            Assert.Empty(player.Barracks);

            Tap("MainMenu/BottomLeft/Container_BL/ButtonBuild");
            Tap("Build/3_Building/ScrollView/Anchor/Grid/*006/Item");
            Tap("BuildOKorNo/ButtonOK");
            Assert.Single(player.Barracks);
            Assert.True(TestGame.Wait(() => server.BuildTown().layout.Keys.Any(bid => bid % 256 == (int)EBuildingType.Barracks)));
            Assert.Equal(2, LocalSaved.Instance.LNG);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
