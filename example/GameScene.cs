using System;
using UnityEngine;

/// <summary>
/// The objects the game finds by name, laid out as the engine's scene would hold them: `UI Root`
/// with its camera, the panel root (one inactive child per EUiPanel value, named as the value, with
/// the class that serves it, and the parts its code reads), the guide's story, the loading screen,
/// the main camera, the GameApp object, and the art whose parts the code reads.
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
            foreach (EUiPanel value in (EUiPanel[])Enum.GetValues(typeof(EUiPanel)))
            {
                if (panelRoot.transform.Find(value.ToString()) == null)
                {
                    GameObject panel = Child(panelRoot, value.ToString());
                    panel.SetActive(false);
                    Component component = panel.AddComponent(ControllerOf(value));
                    if (component is MainMenuController menu)
                    {
                        LayoutMainMenu(menu);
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
            LayoutPanels(panelRoot);
            // A window the palace rules hide and show, which no code opens.
            Child(panelRoot, "WindowAnnouncements").SetActive(false);
            LayoutStory(panelRoot);
            LoadingController loading = Child(UiRoot, "Loading").AddComponent<LoadingController>();
            loading.Tips = Child(loading.gameObject, "Tips");
            Child(loading.Tips, "Tip");
            // The account picker starts hidden; the loading screen shows it when no saved account logs in.
            loading.ObjLoginSelf = Child(loading.gameObject, "LoginSelf");
            loading.ObjLoginSelf.SetActive(false);

            GameObject mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            // The town camera zooms by its orthographic size; it sits at z -700 and sees from -950, so
            // a building lifted to -900 while it is placed is in its view and under a press.
            Camera townCamera = mainCamera.AddComponent<Camera>();
            townCamera.orthographic = true;
            townCamera.nearClipPlane = -250f;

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
            // A stunned unit wears the dizzy marker; the world boss fights behind its shelter. Both play clips.
            GameObject dizzy = new GameObject("Dizzy");
            Clips(dizzy, "Dizzystand");
            Resources.Provide("Effect/Prefabs/Tech/Dizzy", dizzy);
            GameObject shelter = new GameObject("Shelter");
            Clips(shelter, "Hurt");
            Resources.Provide("Facilities/Movingcastle/Prefabs/Shelter", shelter);
            // The town's VIP building takes taps on its layer and plays its clips.
            GameObject vip = new GameObject("Vipbuilding");
            vip.layer = LayerMask.NameToLayer("VIP");
            vip.AddComponent<BoxCollider>().size = new Vector3(GridManager.Width * 2, GridManager.Height * 2, 1f);
            Clips(vip, "Hurt", "Stand");
            Resources.Provide("Facilities/Vipbuilding/Prefabs/Vipbuilding", vip);

            // The parts of each area's panels, laid out beside this file.
            LayoutBattle(panelRoot);
            LayoutTown(panelRoot);
            LayoutSignIn(panelRoot);
            LayoutSocial(panelRoot);
            LayoutHeroes(panelRoot);
            LayoutEvents(panelRoot);
            LayoutTrain(panelRoot);
            LayoutDungeon(panelRoot);
            LayoutGuild(panelRoot);
        });
    }

    static partial void LayoutBattle(GameObject panelRoot);
    static partial void LayoutTown(GameObject panelRoot);
    static partial void LayoutSignIn(GameObject panelRoot);
    static partial void LayoutSocial(GameObject panelRoot);
    static partial void LayoutHeroes(GameObject panelRoot);
    static partial void LayoutEvents(GameObject panelRoot);
    static partial void LayoutTrain(GameObject panelRoot);
    static partial void LayoutDungeon(GameObject panelRoot);
    static partial void LayoutGuild(GameObject panelRoot);

    // The main menu's corners at the paths that the menu's code, the guide and the palace rules
    // name; buttons the menu's code reads are its own fields.
    private static void LayoutMainMenu(MainMenuController menu)
    {
        GameObject m = menu.gameObject;
        Child(m, "GM").AddComponent<GMController>();
        // The count of new things sits on its badge, which hides when there are none.
        GameObject badge = Child(m, "NewBadge");
        badge.AddComponent<UISprite>();
        menu.NewValue = Child(badge, "NewValue").AddComponent<UILabel>();
        menu.TextureEvent = Child(m, "TextureEvent").AddComponent<UITexture>();
        menu.TextureEvent.gameObject.AddComponent<UIButton>();
        // The light over the event picture plays out before the next bulletin shows.
        menu.Light = Child(m, "Light");
        Clips(menu.Light, "EventOut");
        // The guild offer shows only when the menu suggests a guild.
        menu.guildJoinInvitation = Child(m, "GuildJoinInvitation").AddComponent<GuildJoinInvitation>();
        menu.guildJoinInvitation.gameObject.SetActive(false);

        menu.ButtonBattle = Button(m, "BottomRight/Container_BR/ButtonDefense");
        Button(m, "BottomRight/Container_BR/ButtonCombatReady");
        menu.ButtonGuild = Button(m, "BottomRight/Container_BR/ButtonGuild");
        menu.ButtonBuild = Button(m, "BottomLeft/Container_BL/ButtonBuild");
        menu.ButtonHeroSummon = Button(m, "BottomLeft/Container_BL/ButtonHero");
        Button(m, "BottomLeft/Container_BL/ButtonHeroGray");
        menu.ButtonRank = Button(m, "BottomLeft/Container_BL/ButtonRank");
        Button(m, "BottomLeft/Container_BL/Button1stPay");
        menu.freeCrystalButton = Button(m, "BottomLeft/Container_BL/FreeCrystal");
        menu.ButtonMail = Button(m, "BottomLeft/Container_BL/ButtonMail");
        Nested(m, "BottomLeft/NofMonster");

        // Each resource figure counts up inside its bar.
        Nested(m, "TopRight/Container_TR/Table");
        menu.CrystalValue = Figure(Nested(m, "TopRight/Container_TR/Crystal"), "CrystalValue");
        menu.ButtonCrystalAdd = Button(m, "TopRight/Container_TR/Crystal/Button");
        menu.GoldValue = Figure(Nested(m, "TopRight/Container_TR/Gold"), "GoldValue", true);
        menu.GoldSlider = menu.GoldValue.transform.parent.GetComponent<UISlider>();
        menu.ButtonGoldAdd = Button(m, "TopRight/Container_TR/Gold/Button");
        menu.MeatValue = Figure(Nested(m, "TopRight/Container_TR/Meat"), "MeatValue", true);
        menu.MeatSlider = menu.MeatValue.transform.parent.GetComponent<UISlider>();
        menu.ButtonMeatAdd = Button(m, "TopRight/Container_TR/Meat/Button");
        menu.BloodValue = Figure(Nested(m, "TopRight/Container_TR/Stone"), "BloodValue");
        menu.LabelWhiteIronMineral = Figure(Nested(m, "TopRight/Container_TR/Marcasite"), "LabelWhiteIronMineral");

        menu.ButtonAchievement = Button(m, "ButtonAchievement");
        Nested(m, "ButtonAchievement/Container_T/TextNoTask");

        menu.BuilderValue = Child(Nested(m, "PlayerInfo/Container_TL/Builder"), "BuilderValue").AddComponent<UILabel>();
        Button(m, "PlayerInfo/Container_TL/Builder").onClick.Add(new EventDelegate(menu, "OnClickBuilder"));
        menu.ExpValue = Figure(Nested(m, "PlayerInfo/Container_TL/Exp"), "ExpValue", true);
        menu.ExpSlider = menu.ExpValue.transform.parent.GetComponent<UISlider>();
        menu.PlayerName = Nested(m, "PlayerInfo/Container_TL/Exp/PlayerName").AddComponent<UILabel>();
        menu.CountryFlag = Nested(m, "PlayerInfo/Container_TL/Exp/FlagIcon").AddComponent<UISprite>();
        Button(m, "PlayerInfo/Container_TL/Exp/ButtonSetting");
        menu.MedalValue = Child(Nested(m, "PlayerInfo/Container_TL/Medal"), "MedalValue").AddComponent<UILabel>();
        Button(m, "PlayerInfo/Container_TL/ButtonScreenCapture");
        Button(m, "PlayerInfo/Container_TL/VIP");
        Nested(m, "PlayerInfo/Container_TL/GameEntrance");
        menu.ButtonShield = Button(m, "PlayerInfo/Container_TL/Shield/Button");
        menu.FaceIcon = Nested(m, "PlayerInfo/Container_TL/FacePhoto").AddComponent<UITexture>();
    }

    // The parts that panels' prefabs carry beside their fields.
    private static void LayoutPanels(GameObject panelRoot)
    {
        UIAtlas atlas = Resources.Load<UIAtlas>("Gui/Atlases/NGUI");

        SettingController setting = Panel<SettingController>(panelRoot, EUiPanel.Setting);
        GameObject s = setting.gameObject;
        // The main menu's settings button opens the settings panel.
        Nested(panelRoot, "MainMenu/PlayerInfo/Container_TL/Exp/ButtonSetting").GetComponent<UIButton>().onClick.Add(new EventDelegate(setting.Open));
        setting.replayKitButton = Button(s, "replayKitButton");
        setting.replayKitButton.gameObject.AddComponent<UIToggle>();
        setting.BattleFxButton = Button(s, "BattleFxButton");
        setting.BattleFxButton.gameObject.AddComponent<UIToggle>();
        // One entry per language the game speaks, one per flag it shows.
        setting.ObjLanguageRoot = Child(s, "ObjLanguageRoot");
        foreach (LanguageType language in Enum.GetValues(typeof(LanguageType)))
        {
            if (language != LanguageType.Auto)
            {
                GameObject entry = Child(setting.ObjLanguageRoot, language.ToString());
                entry.AddComponent<UIToggle>().group = 1;
                entry.AddComponent<BoxCollider>();
                entry.AddComponent<LanguageChange>().Type = language;
            }
        }
        setting.CountryListObj = Child(s, "CountryList");
        setting.CountryListObj.SetActive(false);
        setting.TableContryList = Nested(setting.CountryListObj, "SubPanel/Table").AddComponent<UITable>();
        foreach (ECountryCode country in Enum.GetValues(typeof(ECountryCode)))
        {
            if (country != ECountryCode.None)
            {
                GameObject flag = Child(setting.TableContryList.gameObject, country.ToString());
                flag.AddComponent<UIToggle>().group = 2;
                flag.AddComponent<FlagChange>();
            }
        }
        // The flag's confirm box (not to be taken for the window of that name).
        setting.WindowTwoButton = Child(s, "FlagConfirm");
        setting.WindowTwoButton.SetActive(false);
        setting.ComfireButton = Button(setting.WindowTwoButton, "ComfireButton");
        setting.ComfireButton.gameObject.AddComponent<UISprite>().atlas = atlas;

        InputUserNameController input = Panel<InputUserNameController>(panelRoot, EUiPanel.InputUserName);
        input.Tips = Nested(input.gameObject, "TipsBox/Tips").AddComponent<UILabel>();
        input.Confirm = Button(input.gameObject, "Confirm");
        input.Confirm.gameObject.AddComponent<UISprite>().atlas = atlas;

        VIPController vip = Panel<VIPController>(panelRoot, EUiPanel.VIP);
        // The main menu's VIP badge opens the VIP panel.
        Nested(panelRoot, "MainMenu/PlayerInfo/Container_TL/VIP").GetComponent<UIButton>().onClick.Add(new EventDelegate(vip.Open));
        vip.VIPIconModel = Child(vip.gameObject, "VIPIconModel").AddComponent<VIPIcon>();
        vip.VIPIconModel.gameObject.AddComponent<UISprite>().atlas = atlas;

        // The guild search: a clipped scroll view holds each list, the search button has its collider.
        GuildController guild = Panel<GuildController>(panelRoot, EUiPanel.Guild);
        GuildSearchInfo search = guild.GuildSearchPanel = Child(guild.gameObject, "GuildSearchPanel").AddComponent<GuildSearchInfo>();
        search.ObjSearch = Child(search.gameObject, "ObjSearch");
        search.ButtonSearch = Button(search.ObjSearch, "ButtonSearch");
        search.TableSearchGuild = Nested(search.ObjSearch, "ScrollView/TableSearchGuild").AddComponent<UITable>();
        search.TableSearchGuild.transform.parent.gameObject.AddComponent<UIPanel>();
        search.GuildSearchIconModel = Child(search.TableSearchGuild.gameObject, "GuildSearchIconModel").AddComponent<GuildSearchIcon>();
        search.ObjRecommend = Child(search.gameObject, "ObjRecommend");
        search.TableRecommendGuild = Nested(search.ObjRecommend, "ScrollView/TableRecommendGuild").AddComponent<UITable>();
        search.TableRecommendGuild.transform.parent.gameObject.AddComponent<UIPanel>();
        search.GuildRecommendIconModel = Child(search.TableRecommendGuild.gameObject, "GuildRecommendIconModel").AddComponent<GuildSearchIcon>();

        GuildMembersController members = Panel<GuildMembersController>(panelRoot, EUiPanel.GuildMembers);
        members.AppointedInfo = Child(members.gameObject, "AppointedInfo").AddComponent<GuildAppointedInfo>();
        members.AppointedInfo.gameObject.AddComponent<Animation>();
        members.AppointedInfo.gameObject.SetActive(false);

        // The harvest shows up to three rewards, each a hero, an item, its quality, face and count.
        MagicBeanHarvestController bean = Panel<MagicBeanHarvestController>(panelRoot, EUiPanel.MagicBeansHavestTips);
        bean.Rewards = new Transform[3];
        bean.RewardHeros = new UISprite[3];
        bean.RewardItems = new UISprite[3];
        bean.RewardPlusQuality = new UISprite[3];
        bean.RewardPlusFace = new UISprite[3];
        bean.RewardValue = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Child(bean.gameObject, "Reward" + i);
            bean.Rewards[i] = slot.transform;
            bean.RewardHeros[i] = Child(slot, "Hero").AddComponent<UISprite>();
            bean.RewardItems[i] = Child(slot, "Item").AddComponent<UISprite>();
            bean.RewardPlusQuality[i] = Child(slot, "Quality").AddComponent<UISprite>();
            bean.RewardPlusFace[i] = Child(slot, "Face").AddComponent<UISprite>();
            bean.RewardValue[i] = Child(slot, "Value").AddComponent<UILabel>();
        }

        // A friend's war log shows up to three stars.
        KakaoFriendController friends = Panel<KakaoFriendController>(panelRoot, EUiPanel.KakaoTalk);
        friends.FriendWarLogTemplate = Child(friends.gameObject, "FriendWarLogTemplate").AddComponent<FriendWarLog>();
        friends.FriendWarLogTemplate.Star = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            friends.FriendWarLogTemplate.Star[i] = Child(friends.FriendWarLogTemplate.gameObject, "Star" + (i + 1));
        }

        // The chat bar the palace rules hide until the player has a guild.
        Nested(Panel<GuiController>(panelRoot, EUiPanel.Chat).gameObject, "Anchor/Background/Bar");

        // The first-dungeon menu's multiplayer corner, which the palace rules hide and show.
        GameObject pve = panelRoot.transform.Find(EUiPanel.PveMenu.ToString()).gameObject;
        foreach (string path in new[] { "Multiplayer/CastleIntrude/CastleRush", "Multiplayer/Friend", "Multiplayer/Find", "Multiplayer/BG/Ear", "TopLeft" })
        {
            Nested(pve, path);
        }
        foreach (string path in new[] { "Multiplayer/ButtonMedal", "Multiplayer/BG/ButtonHelp", "BottomRight/BackHome" })
        {
            Button(pve, path);
        }
    }

    // The guide's story: its three talk boxes (each with the tap that goes on, the line it says and
    // the faces that speak it), the black veil, and the arrows and points the guide moves over
    // the screen.
    private static void LayoutStory(GameObject panelRoot)
    {
        StoryController story = Child(panelRoot, "Story").AddComponent<StoryController>();
        GameObject s = story.gameObject;
        foreach (string name in new[] { "NPCtalk", "NPCtalk2", "NPCtalk3" })
        {
            GameObject talk = Child(s, name);
            Clips(talk, "NPCIn", "NPCOut", "NPCTalkIn", "NPCTalkOut");
            Button(talk, "Black");
            GameObject label = Nested(talk, "Sprite/Label");
            label.AddComponent<UILabel>();
            label.AddComponent<UILocalize>();
            foreach (string face in new[] { "NpcFaceLift", "NpcFaceRight" })
            {
                GameObject faces = Child(talk, face);
                Clips(faces, "Stand1", "Stand2", "Stand3", "Stand4", "Stand5", "Stand6", "Stand7", "Stand8", "Stand9");
                for (int i = 1; i <= 4; i++)
                {
                    Child(faces, "Face" + i).SetActive(false);
                }
            }
            talk.SetActive(false);
        }
        story.NPCtalk = s.transform.Find("NPCtalk").gameObject;
        story.TalkLabel = s.transform.Find("NPCtalk/Sprite/Label").GetComponent<UILabel>();
        story.Black = s.transform.Find("NPCtalk/Black").gameObject;
        GameObject black = Child(s, "NPCBlack");
        Clips(black, "NPCBlackIn", "NPCBlackOut");
        black.SetActive(false);
        Child(s, "Label").AddComponent<UILabel>();
        Button(s, "AnchorTopRight/ButtonSkip");
        foreach (string path in new[] { "HelpArrows", "HelpArrows2", "HelpArrowsAttack", "HelpPoint/Point", "HelpPoint/Info", "HelpPoint/Hard" })
        {
            Nested(panelRoot, path);
        }
        foreach (string name in new[] { "HelpArrows", "HelpArrows2", "HelpArrowsAttack", "HelpPoint" })
        {
            panelRoot.transform.Find(name).gameObject.SetActive(false);
        }
    }

    private static T Panel<T>(GameObject panelRoot, EUiPanel value) where T : Component
    {
        return panelRoot.transform.Find(value.ToString()).GetComponent<T>();
    }

    // The objects along a path under root, made where missing.
    private static GameObject Nested(GameObject root, string path)
    {
        Transform parent = root.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = parent.Find(name);
            parent = next != null ? next : Child(parent.gameObject, name).transform;
        }
        return parent.gameObject;
    }

    // A button with the collider that takes its taps (the guide turns colliders off and on).
    private static UIButton Button(GameObject root, string path)
    {
        GameObject go = Nested(root, path);
        go.AddComponent<BoxCollider>();
        return go.AddComponent<UIButton>();
    }

    private static Animation Clips(GameObject go, params string[] names)
    {
        Animation animation = go.AddComponent<Animation>();
        foreach (string name in names)
        {
            animation.AddClip(new AnimationClip(name, 0.5f), name);
        }
        return animation;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // A HUD figure: its NumberTrance counts the label (and slides the bar when it has one).
    private static UILabel Figure(GameObject panel, string name, bool slides = false)
    {
        GameObject bar = Child(panel, name + "Bar");
        NumberTrance trance = bar.AddComponent<NumberTrance>();
        trance.Label = Child(bar, name).AddComponent<UILabel>();
        if (slides)
        {
            trance.Slider = bar.AddComponent<UISlider>();
        }
        return trance.Label;
    }

    // The class that serves a panel: a few serve it under another name (the harvest tips, the
    // friends' talk, the windows that ask yes or no); most are named after it (the guild info
    // panel's class is spelled GuildInfoConroller); a panel the game only opens and closes is a
    // plain panel (the chat bar and the timing bars, shown under the menu, leave the active panel
    // alone).
    private static Type ControllerOf(EUiPanel value)
    {
        switch (value)
        {
            case EUiPanel.MagicBeansHavestTips:
                return typeof(MagicBeanHarvestController);
            case EUiPanel.KakaoTalk:
                return typeof(KakaoFriendController);
            case EUiPanel.GuildOneButton:
                return typeof(WindowOneButtonController);
            case EUiPanel.WindowTwoButton:
            case EUiPanel.WindowUseResources:
            case EUiPanel.WindowUseHeroBlood:
            case EUiPanel.WindowGetCrystal:
            case EUiPanel.WindowLoginChoise:
            case EUiPanel.WindowProductback:
                return typeof(MessageWindowController);
        }
        Type type = typeof(GameApp).Assembly.GetType(value + "Controller") ?? typeof(GameApp).Assembly.GetType(value + "Conroller");
        if (type != null && typeof(GuiController).IsAssignableFrom(type))
        {
            return type;
        }
        // The timing bars ride on the main menu, which opens them after taking the active place.
        return value == EUiPanel.Timing ? typeof(GuiController) : typeof(PlainPanelController);
    }
}
