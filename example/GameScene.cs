using System;
using UnityEngine;

/// <summary>
/// The objects the game finds by name, laid out as the engine's scene would hold them: `UI Root`
/// with its camera, panel root and loading screen, the main camera, and the GameApp object.
/// </summary>
public static class GameScene
{
    public static GameObject UiRoot;
    public static GameObject App;

    public static void Load()
    {
        EngineHost.LoadScene(() =>
        {
            UiRoot = new GameObject("UI Root");
            UiRoot.AddComponent<UIRoot>();
            GameObject uiCamera = new GameObject("Camera");
            uiCamera.transform.parent = UiRoot.transform;
            uiCamera.AddComponent<Camera>().orthographic = true;
            uiCamera.AddComponent<UICamera>();
            GameObject panel = new GameObject("UIPanel");
            panel.transform.parent = UiRoot.transform;
            panel.AddComponent<UIPanel>();
            GameObject loading = new GameObject("Loading");
            loading.transform.parent = UiRoot.transform;

            GameObject mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();

            App = new GameObject("GameApp");
            App.AddComponent<GameApp>();
        });
    }
}
