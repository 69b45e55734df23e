// Stand-in for UnityEngine's Application: paths, platform facts and app-level calls of a desktop player.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "game-cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>
        /// Platform, language, versions and reachability are fixed values whatever the machine,
        /// while Unity reports the real ones.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string version { get { return "1.0.0"; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string identifier { get { return "com.game.client"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return "Game"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string loadedLevelName { get; private set; } = "";

        /// <summary>
        /// OpenURL only logs, while Unity opens the address in the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        /// <summary>
        /// Quit only logs and the process keeps running, while Unity closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }

        /// <summary>Scene loads go to EngineHost.LevelLoader when the host set one.</summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            if (EngineHost.LevelLoader != null) EngineHost.LevelLoader(name, false);
            else Debug.Log("Application.LoadLevel: " + name);
        }

        public static void LoadLevelAdditive(string name)
        {
            if (EngineHost.LevelLoader != null) EngineHost.LevelLoader(name, true);
            else Debug.Log("Application.LoadLevelAdditive: " + name);
        }

        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { LoadLevelAdditive(name); return new AsyncOperation(); }
    }
}
