using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would, against the game server stand-in on 127.0.0.1: lays out
/// the scene, presses start on the loading screen (and the guest button on a first run), runs
/// frames until the player's town is loaded and prints what it holds.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The server keeps its accounts beside the game's save, so a saved account logs in again on the next run.
        using (GameServer server = new GameServer(0, null, Path.Combine(Application.persistentDataPath, "server.state.json")))
        {
            server.Start();
            PointSettingsAt(server.Port);

            EngineHost.Reset();
            GameScene.Load();
            LoadingController loading = GameScene.UiRoot.transform.Find("Loading").GetComponent<LoadingController>();

            // Network replies come on their own thread: short frames until they are in.
            EngineHost.RunUntil(() => loading.m_obj_server.activeSelf, 200000, 0.0005f);
            loading.m_button_start.Click();
            EngineHost.RunUntil(() => loading == null || loading.ObjLoginSelf.activeSelf, 200000, 0.0005f);
            if (loading != null && loading.ObjLoginSelf.activeSelf)
            {
                Debug.Log("Example: no saved account, playing as a guest");
                loading.m_button_guest.Click();
            }
            bool loaded = EngineHost.RunUntil(() => loading == null, 200000, 0.0005f) && TownLoaded();
            EngineHost.Frames(30);

            if (!loaded)
            {
                Debug.Log("Example: the town did not load");
                return 1;
            }
            Town town = GameApp.GameWorld.PlayerTown;
            Debug.Log("Example: account " + GameApp.AccountSystem.mAccountId + ", town \"" + town.NickName + "\", palace level " + town.PalaceLevel);
            foreach (Facility facility in town.Facilities.Values)
            {
                Debug.Log("Example:   " + facility.FacilityTemplate.Type + " level " + facility.FacilityTemplate.Level + " at " + facility.Location);
            }
            MainMenuController menu = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
            Debug.Log("Example: main menu shows " + menu.PlayerName.text + ", level " + menu.Level.text + ", gold " + menu.GoldValue.text + "/" + menu.GoldMaxValue.text + ", builders " + menu.BuilderValue.text + (menu.IsOpen ? "" : " (hidden while the guide runs)"));
            return 0;
        }
    }

    private static bool TownLoaded()
    {
        return GameApp.GameWorld.PlayerTown != null && GameApp.GameWorld.PlayerTown.mIsInitOver;
    }

    // The server list the loading screen reads names the stand-in's address.
    private static void PointSettingsAt(int port)
    {
        string list = Path.Combine(Application.persistentDataPath, "ServerList.json");
        File.WriteAllText(list, "{\"servers\":[{\"serverId\":1,\"name\":\"Local\",\"serverIp\":\"127.0.0.1\",\"serverPort\":" + port + ",\"status\":3}]}");
        CommonSettings.ServerListUrl = new Uri(list).AbsoluteUri;
    }
}
