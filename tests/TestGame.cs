using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game started as a player starts it, against the server stand-in on a free loopback
    /// port, with its save files in a fresh folder.
    /// </summary>
    public class TestGame : IDisposable
    {
        public readonly string Dir;
        public GameServer Server { get; private set; }
        private bool mStarted;
        private string mDataFile;

        public TestGame()
        {
            Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Dir);
            NewProcess();
            StartServer();
        }

        // A new process: the engine starts over, the game's singletons start empty and the guide's
        // flags and locks start as the class declares them.
        public static void NewProcess()
        {
            EngineHost.Reset();
            System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            foreach ((Type type, string field) in new[] { (typeof(LocalSaved), "mInstance"), (typeof(WelfareManager), "_ins"), (typeof(MonthCardManager), "_Ins"), (typeof(UnionActivityControl), "msInstance"), (typeof(PveLevelManager), "msInstances") })
            {
                type.GetField(field, statics).SetValue(null, null);
            }
            NGController.mIsNGing = NGController.mIsLoadOver = NGController.IsLoadNodesOver = false;
            NGController.mIsChangeBornPosition = NGController.mIsSendHero = NGController.mIsSendMagic = false;
            NGController.mIsCanClick = NGController.CanMoveCamera = NGController.CanRay = true;
            NGController.mLayerDisabled.Clear();
            GameApp.msLanguage = LanguageType.English;
            CommonSettings.ServerType = EChannelType.Self_Android;
            GameApp.CouldRecommendGuild = true;
        }

        // The server started on its data file and the state file of this install, listed in the
        // server list the loading screen reads.
        private void StartServer()
        {
            Server = new GameServer(0, mDataFile, Path.Combine(Dir, "server.state.json"));
            Server.Start();
            string list = Path.Combine(Dir, "ServerList.json");
            File.WriteAllText(list, "{\"servers\":[{\"serverId\":1,\"name\":\"Local\",\"serverIp\":\"127.0.0.1\",\"serverPort\":" + Server.Port + ",\"status\":3}]}");
            CommonSettings.ServerListUrl = new Uri(list).AbsoluteUri;
        }

        // The server started again on this data file (town.json's text), before the game starts.
        public GameServer UseTownData(string json)
        {
            mDataFile = Path.Combine(Dir, "town.json");
            File.WriteAllText(mDataFile, json);
            Server.Dispose();
            StartServer();
            return Server;
        }

        // The server holds this amount of a currency for the player (before the start).
        public void Holds(string currency, long amount)
        {
            JsonNode all = JsonNode.Parse(Server.State("currencies"));
            all[currency] = amount;
            Server.SetState("currencies", all.ToJsonString());
        }

        // The server's guild war under way, as the server keeps it, with the player in one of its
        // guilds (0: in none).
        public void WarOn(long guild = 302)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Server.SetState("guild", guild == 0 ? "null" : "{\"guild_id\":" + guild + ",\"position\":3}");
            Server.SetState("guild_war", "{\"battle_id\":4,\"start\":" + now + ",\"end\":" + (now + 3600) + "}");
        }

        public static T Panel<T>(EUiPanel panel) where T : GuiController
        {
            return (T)GameApp.GameGui.GetUI(panel);
        }

        // Taps a button laid out under the UI root's panels; the frames after it start what it opened.
        public static void Tap(string path)
        {
            Assert.True(GameObject.Find("UI Root").transform.Find("UIPanel/" + path).GetComponent<UIButton>().Click(), path);
            EngineHost.Frames(2);
        }

        public void Dispose()
        {
            if (GameApp.Client != null)
            {
                GameApp.Client.CloseConnectionWithoutRetry();
            }
            Server.Dispose();
        }

        // Network replies arrive on their own thread: short frames until they are in.
        public static bool Wait(Func<bool> cond)
        {
            return EngineHost.RunUntil(cond, 200000, 0.0005f);
        }

        // A press at one screen point, moved to another and let go there, a frame each.
        public static void Drag(Vector3 from, Vector3 to)
        {
            Input.SetMouse(from, 0, true);
            Input.SetMouseButton(0, true);
            EngineHost.Frame();
            Input.SetMouse(to);
            EngineHost.Frame();
            Input.SetMouseButton(0, false);
            Input.SetMouse(to, 0, false);
            EngineHost.Frame();
        }

        // Goblins and then the hero are sent on the battle field by taps on their icons and the
        // field; the battle plays out and its results window opens.
        public static CombatEndController PlayOut(int goblins)
        {
            foreach ((string icon, int sent) in new[] { ("1ButtonIcon(Clone)", goblins), ("101ButtonHeroIcon(Clone)", 1) })
            {
                GameObject.Find("UI Root/UIPanel/Combat/BottomRight/Soldier/01Table/" + icon).GetComponent<UIButton>().Click();
                for (int i = 0; i < sent; i++)
                {
                    Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(100f + i * 5f, 200f, 0f));
                    Drag(at, at);
                }
            }
            Assert.True(EngineHost.RunUntil(() => !GameApp.BattleSystem.IsLiveBattle, 3000, 0.1f));
            CombatEndController results = Panel<CombatEndController>(EUiPanel.CombatEnd);
            Assert.True(results.IsOpen);
            return results;
        }

        // The results' home button takes the player home through the curtain.
        public static void HomeFromResults()
        {
            Tap("CombatEnd/Botton/ButtonGoHome");
            Assert.True(Wait(() => GameApp.GameWorld.CurrentTown == GameApp.GameWorld.PlayerTown && !Panel<GuiController>(EUiPanel.Curtain).IsOpen));
        }

        public int Count(int id)
        {
            return Server.Requests.Count(r => r == id);
        }

        // The loading screen lists the server, Start connects, and when the automatic login finds
        // no account the account picker shows (a locked account's notice instead).
        public LoadingController Start()
        {
            GameScene.Load();
            LoadingController loading = GameObject.Find("UI Root/Loading").GetComponent<LoadingController>();
            Assert.True(Wait(() => loading.m_obj_server.activeSelf));
            loading.m_button_start.Click();
            Assert.True(Wait(() => loading == null || loading.ObjLoginSelf.activeSelf || GameApp.GameGui.IsOpenUi(EUiPanel.AccountLock)));
            return loading;
        }

        // Plays as a guest until the loading screen closes over the player's town; unless it is a
        // new player, the server holds a hero for the account, so the guide's hero lessons of
        // palace 2 are behind it.
        public Town StartToTown(bool newPlayer = false)
        {
            bool first = !mStarted;
            if (!newPlayer && first)
            {
                Server.SetState("heroes", "[101]");
            }
            mStarted = true;
            LoadingController loading = Start();
            if (loading != null)
            {
                loading.m_button_guest.Click();
            }
            Assert.True(Wait(() => loading == null));
            if (!newPlayer && first)
            {
                // The day's event panel comes with the activities.
                Assert.True(Wait(() => GameApp.GameGui.IsOpenUi(EUiPanel.Event)));
            }
            return GameApp.GameWorld.PlayerTown;
        }

        // A new player's town at a palace level past the guide's lessons (a fresh save at palace 3
        // to 8 has no guide left): the server's data holds the town at that level, and what edit
        // changes in it.
        public Town StartToTownAtPalace(int level, bool newPlayer = false, Action<JsonNode> edit = null)
        {
            JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "town.json")));
            data["town"]["castle_level"] = level;
            data["town"]["layout"].AsArray().First(b => (int)b["bid"] == 257)["level"] = level;
            edit?.Invoke(data);
            UseTownData(data.ToJsonString());
            return StartToTown(newPlayer);
        }

        // The game closed and started again as a new process on the same save files; the server
        // goes down with it and starts again on its saved state, unless it stays up.
        public GameServer Restart(bool serverStaysUp = false)
        {
            GameApp.Client.CloseConnectionWithoutRetry();
            if (!serverStaysUp)
            {
                Server.Stop();
            }
            NewProcess();
            if (!serverStaysUp)
            {
                StartServer();
            }
            StartToTown();
            return Server;
        }
    }
}
