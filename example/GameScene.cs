using System;
using UnityEngine;

/// <summary>
/// The objects the game finds by name, laid out as the engine's scene would hold them: `UI Root`
/// with its camera, the panel root (one inactive child per EUiPanel value whose controller class
/// exists, named as the value), the guide's story, the loading screen, the main camera, and the
/// GameApp object.
/// </summary>
public static partial class GameScene
{
    public static GameObject UiRoot;
    public static GameObject App;

    public static void Load()
    {
        // The project's user layers: buildings answer taps on layer 8.
        string[] layers = { "Facility", "VIP", "Bean", "BlackMarket", "Champion", "Dragon", "PVE" };
        for (int i = 0; i < layers.Length; i++)
        {
            LayerMask.SetName(8 + i, layers[i]);
        }
        EngineHost.LoadScene(() =>
        {
            // GameApp comes first, so its Start initialises the systems before the screens start.
            App = new GameObject("GameApp");
            App.AddComponent<GameApp>();

            UiRoot = new GameObject("UI Root");
            UiRoot.AddComponent<UIRoot>();
            GameObject uiCamera = Child(UiRoot, "Camera");
            uiCamera.AddComponent<Camera>().orthographic = true;
            uiCamera.AddComponent<UICamera>();
            GameObject panelRoot = Child(UiRoot, "UIPanel");
            panelRoot.AddComponent<UIPanel>();
            foreach (EUiPanel value in Enum.GetValues(typeof(EUiPanel)))
            {
                Type controller = ControllerOf(value);
                if (controller != null && panelRoot.transform.Find(value.ToString()) == null)
                {
                    GameObject panel = Child(panelRoot, value.ToString());
                    panel.SetActive(false);
                    Component component = panel.AddComponent(controller);
                    if (component is MainMenuController menu)
                    {
                        Child(panel, "GM").AddComponent<GMController>();
                        // The count of new things sits on its badge, which hides when there are none.
                        GameObject badge = Child(panel, "NewBadge");
                        badge.AddComponent<UISprite>();
                        menu.NewValue = Child(badge, "NewValue").AddComponent<UILabel>();
                        // Each resource figure counts up inside its bar; the event picture is a button.
                        menu.CrystalValue = Figure(panel, "CrystalValue");
                        menu.BloodValue = Figure(panel, "BloodValue");
                        menu.LabelWhiteIronMineral = Figure(panel, "LabelWhiteIronMineral");
                        menu.MeatValue = Figure(panel, "MeatValue");
                        menu.GoldValue = Figure(panel, "GoldValue");
                        menu.ExpValue = Figure(panel, "ExpValue");
                        menu.TextureEvent = Child(panel, "TextureEvent").AddComponent<UITexture>();
                        menu.TextureEvent.gameObject.AddComponent<UIButton>();
                        menu.Light = Child(panel, "Light");
                        menu.Light.AddComponent<Animation>();
                    }
                    if (component is CurtainController curtain)
                    {
                        curtain.TipsKeys.Add("Curtain_Tips_1");
                        // The curtain's light fades in and out.
                        curtain.SpriteLight = Child(panel, "SpriteLight").AddComponent<UISprite>();
                        curtain.SpriteLight.gameObject.AddComponent<TweenAlpha>();
                    }
                    if (component is CurtainMapController map)
                    {
                        map.SpriteLight = Child(panel, "SpriteLight").AddComponent<UISprite>();
                        map.SpriteLight.gameObject.AddComponent<TweenAlpha>();
                    }
                }
            }
            Child(panelRoot, "Story").AddComponent<StoryController>();
            LoadingController loading = Child(UiRoot, "Loading").AddComponent<LoadingController>();
            loading.Tips = Child(loading.gameObject, "Tips");
            Child(loading.Tips, "Tip");
            // The account picker starts hidden; the loading screen shows it when no saved account logs in.
            loading.ObjLoginSelf = Child(loading.gameObject, "LoginSelf");
            loading.ObjLoginSelf.SetActive(false);

            GameObject mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            // The town camera zooms by its orthographic size.
            mainCamera.AddComponent<Camera>().orthographic = true;

            // Art the engine stand-in has no file for: the free-room hint plays an Animator; the
            // range indicator has its rings.
            GameObject freeRoomHint = new GameObject("Latticegow2");
            freeRoomHint.AddComponent<Animator>();
            Resources.Provide("Effect/Prefabs/Latticegow2", freeRoomHint);
            GameObject range = new GameObject("Facilityrange");
            foreach (string ring in new[] { "Facilityrange2", "Facilityrange3" })
            {
                Child(range, ring).SetActive(false);
            }
            Resources.Provide("Effect/Prefabs/Facilityrange", range);

            // The parts of each area's panels, laid out beside this file.
            LayoutPlayer(panelRoot);
            LayoutBattle(panelRoot);
            LayoutTown(panelRoot);
            LayoutSignIn(panelRoot);
            LayoutSocial(panelRoot);
        });
    }

    static partial void LayoutPlayer(GameObject panelRoot);
    static partial void LayoutBattle(GameObject panelRoot);
    static partial void LayoutTown(GameObject panelRoot);
    static partial void LayoutSignIn(GameObject panelRoot);
    static partial void LayoutSocial(GameObject panelRoot);

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static UILabel Figure(GameObject panel, string name)
    {
        GameObject bar = Child(panel, name + "Bar");
        bar.AddComponent<NumberTrance>();
        return Child(bar, name).AddComponent<UILabel>();
    }

    // The controller class of a panel is named after it; the guild info panel's class is spelled
    // GuildInfoConroller.
    private static Type ControllerOf(EUiPanel value)
    {
        Type type = typeof(GameApp).Assembly.GetType(value + "Controller") ?? typeof(GameApp).Assembly.GetType(value + "Conroller");
        return type != null && typeof(GuiController).IsAssignableFrom(type) ? type : null;
    }
}
