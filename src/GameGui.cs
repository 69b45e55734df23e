/*
 * Runs the game's NGUI layer and turns pointer input into actions in the town. Init finds the "UI
 * Root" and its camera, then loads every sprite atlas and the selection material into static
 * fields; AtlasToGray, AtlasBack and GetAtlas map between those atlases. Panel objects are found
 * by enum name under the "UIPanel" child, cached in mPanelObjs and opened or closed through their
 * GuiController, while OpenedUI and ClosedUI keep the open list that sets ActiveUIPanel. Each
 * frame, Update feeds PollTouch's presses, drags, taps and zooms to the town handlers, lets
 * InputCheck carry camera inertia and the selection tint, and advances the guide triggers. A
 * tapped facility is highlighted, dragged cell by cell and shown with its attack range, then saved
 * or reset according to the Normal, Build or Edit mode.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using com.game.vo;
using com.game.module.core;
using com.game.utils;
using com.game.sound;
using com.game.data;

using Sproto;
using SprotoType;

/// <summary>
/// Callback type for OnMoveCamera: true is passed while the camera or a grabbed building is moving,
/// panning or tweening, and false when that motion ends.
/// </summary>
public delegate void OnMoveCamera(bool isMove);

/// <summary>
/// Kernel system that owns the UI panels and town input. Init must succeed before the rest is used,
/// because PanelContainer and LoadingController read mRoot, and the static atlases and highlight
/// material stay null until Init loads them.
/// </summary>
public class GameGui : KernelSystem
{
    // UI Root
    private GameObject mRoot = null;

    // UI Container
    private GameObject mPanelContainer = null;

    // ALERT
    private AlertController mAlert = null;

    // All Sprite Atlas - NGUI
    public static UIAtlas NGUI = null;
    /// <summary>
    /// Each colored atlas has a gray twin loaded from the same folder with a Gray suffix.
    /// AtlasToGray and AtlasBack swap between the two by reference equality.
    /// </summary>
    public static UIAtlas NGUIGray = null;
    public static UIAtlas NGUI2 = null;
    public static UIAtlas NGUI2Gray = null;
    public static UIAtlas NGUI3 = null;
    public static UIAtlas NGUI3Gray = null;

    public static UIAtlas GoogleplayGray = null;
    public static UIAtlas Googleplay = null;

    public static UIAtlas NGUIFacility = null;
    public static UIAtlas NGUIFacilityGray = null;
    public static UIAtlas NGUIBig = null;
    public static UIAtlas NGUIBigGray = null;
    public static UIAtlas NGUIBig2 = null;
    public static UIAtlas NGUIBig2Gray = null;
    public static UIAtlas NGUIBig3 = null;
    public static UIAtlas NGUIBig3Gray = null;
    public static UIAtlas SkillIcon = null;
    public static UIAtlas SkillIconGray = null;
    /// <summary>
    /// NGUIGuild and NGUIBig4 have no gray twin, so graying a sprite on either of them leaves it
    /// unchanged.
    /// </summary>
    public static UIAtlas NGUIGuild = null;
    public static UIAtlas NGUIHero = null;
    public static UIAtlas NGUIHeroGray = null;
    public static UIAtlas NGUIBig4 = null;
    //UiCamera
    public static Camera GameUICamera = null;

    /// <summary>
    /// Counts reconnect attempts. A successful connection closes NetError only while this is above
    /// zero, and ClearReconnect resets it.
    /// </summary>
    private int mReloginCount = 0;

    //各建筑View
    static Vector3 CameraDefaultPosition;
    /// <summary>
    /// Filled from Camera.main in Init, together with CameraDefaultPosition, before any pan or zoom
    /// has changed the camera.
    /// </summary>
    static float CameraDefaultSize;
    /// <summary>
    /// One row per palace level, read by SetDefaultCameraPosition at index level - 1. The columns
    /// are camera x, camera y and orthographic size, so the 20 rows cover levels 1 to 20.
    /// </summary>
    static float[,] mPositionArray = new float[,]{
        {30f,34f,50f},{30f,36f,55f},{35f,40f,60f},{45f,40f,65f},
        {50f,50f,70f},{51f,52f,70f},{54f,55f,70f},{53f,57f,75f},
        {59f,58f,75f},{62f,59f,75f},{64f,60f,75f},{70f,60f,75f},
        {70f,60f,75f},{70f,65f,80f},{70f,65f,80f},{75f,65f,80f},
        {75f,65f,80f},{76f,74f,80f},{76f,74f,85f},{76f,74f,85f}
    };
    /// <summary>
    /// 建筑被选中时使用的材质
    /// </summary>
    public static Material MaterialFacilityChoised = null;
    /// <summary>
    /// Loaded in Init. SetChoiseMaterialColor puts one of these two textures on the shared
    /// MaterialFacilityChoised.
    /// </summary>
    private static Texture TextureChoiseGreen = null;
    private static Texture TextureChoiseRed = null;
    /// <summary>
    /// Indicator shape chosen in ShowRange from the facility's attack type. MoveRange reads the
    /// same value to keep the indicator with a dragged building.
    /// </summary>
    private enum ERangeType
    {
        Circle,                 // 圆形
        Path,                   // 范围
        Room,                   // 房间
        SpecifyDirection        // 识别方向
    }

    /// <summary>
    /// Town interaction mode. Build is entered by SetVirtualBuildingToChoiseFacility and left by
    /// CancelVirtualBuilding. IsEdit reads the Formation panel's state, not this value.
    /// </summary>
    private enum HandleState
    {
        Normal, Build, Edit
    }

    public GameGui() : base()
    {
        mRoot = null;
        mPanelContainer = null;
    }

    /// <summary>
    /// Resolves the "UIPanel" child of the root on first use and keeps it. Before Init has found
    /// the root, or while the child is missing, it returns null and tries again on the next call.
    /// </summary>
    public GameObject PanelContainer
    {
        get
        {
            if (mPanelContainer == null)
            {
                if (null == mRoot)
                {
                    return mPanelContainer;
                }

                Transform tsPanel = mRoot.transform.Find("UIPanel");
                if (tsPanel != null)
                {
                    mPanelContainer = tsPanel.gameObject;
                }
                else
                {
                    Debug.Log("Null!!!!!!!!!!!!!");
                }
            }

            return mPanelContainer;
        }
    }
	
	/// <summary>
	/// Looked up from the Alert panel on first use and cached; AddTips goes through it.
	/// </summary>
	public AlertController Alert
	{
		get
		{
			if( mAlert == null )
			{
				mAlert = FindUI( EUiPanel.Alert ).GetComponent<AlertController>();
			}
			return mAlert;
		}
	}

    private StoryController mStoryController;
    /// <summary>
    /// Taken from the guide controller's ObjStory object on first use, so that object must already
    /// exist.
    /// </summary>
    public StoryController StoryController {
        get
        {
            if (mStoryController == null) { 
                mStoryController = GameApp.msInstance.GetNGController().ObjStory.GetComponent<StoryController>();
            }
            return mStoryController;
        }
    }

    private MistinessController mMistinessController;
    /// <summary>
    /// Cached controller of the Mistiness panel; PlayAlpha runs its fades through it.
    /// </summary>
    public MistinessController MistinessController {
        get
        {
            if (mMistinessController == null) {
                mMistinessController = this.GetUI(EUiPanel.Mistiness) as MistinessController;
            }
            return mMistinessController;
        }
    }

    private LoadingController mLoadingController;
    /// <summary>
    /// Found under the root's "Loading" child on first use, so it needs the mRoot that Init sets.
    /// </summary>
    public LoadingController LoadingController
    {
        get
        {
            if (mLoadingController == null)
            {
                mLoadingController = mRoot.transform.Find("Loading").GetComponent<LoadingController>();
            }
            return mLoadingController;
        }
    }

    public bool mIsShowRateAward;

    // 正面显示的UI
    private List<EUiPanel> mOpenedUI = new List<EUiPanel>();
    // 用于缓存
    private Dictionary<EUiPanel, GameObject> mPanelObjs = new Dictionary<EUiPanel, GameObject>();

    // 当前激活的UI
    public EUiPanel ActiveUIPanel
    {
        // Set by OpenedUI to the panel just opened, and by ClosedUI to the last panel still
        // listed. Update sends the back key to this panel.
        get;
        set;
    }

    /// <summary>
    /// Returns false when no "UI Root" object exists, leaving every atlas unloaded. On success it
    /// records the UI camera, stores the main camera's starting position and size, and loads the
    /// atlases, the highlight material and its two textures from Resources. A missing resource
    /// leaves null in its field instead of failing Init.
    /// </summary>
    public bool Init()
    {
        mRoot = GameObject.Find("UI Root");
        if (mRoot == null)
        {
            return false;
        }

        GameObject gameCameraObject = mRoot.transform.Find("Camera").gameObject;
        if ( gameCameraObject == null )
        {
            return false;
        }

        GameUICamera = gameCameraObject.GetComponent<Camera>();

        // Camera.main must exist at this point. The defaults are taken before any zoom or pan has
        // changed the camera.
        CameraDefaultPosition = Camera.main.transform.position;
        CameraDefaultSize = Camera.main.orthographicSize;

        NGUI = Resources.Load("Gui/Atlases/NGUI", typeof(UIAtlas)) as UIAtlas;
        NGUIGray = Resources.Load("Gui/Atlases/NGUIGray", typeof(UIAtlas)) as UIAtlas;

        NGUI2 = Resources.Load("Gui/Atlases/NGUI2", typeof(UIAtlas)) as UIAtlas;
        NGUI2Gray = Resources.Load("Gui/Atlases/NGUI2Gray", typeof(UIAtlas)) as UIAtlas;

        NGUI3 = Resources.Load("Gui/Atlases/NGUI3", typeof(UIAtlas)) as UIAtlas;
        NGUI3Gray = Resources.Load("Gui/Atlases/NGUI3Gray", typeof(UIAtlas)) as UIAtlas;

        Googleplay = Resources.Load("Gui/Atlases/Googleplay", typeof(UIAtlas)) as UIAtlas;
        GoogleplayGray = Resources.Load("Gui/Atlases/GoogleplayGray", typeof(UIAtlas)) as UIAtlas;

        NGUIFacility = Resources.Load("Gui/Atlases/NGUIFacility", typeof(UIAtlas)) as UIAtlas;
        NGUIFacilityGray = Resources.Load("Gui/Atlases/NGUIFacilityGray", typeof(UIAtlas)) as UIAtlas;

        NGUIBig = Resources.Load("Gui/Atlases/NGUIBig", typeof(UIAtlas)) as UIAtlas;
        NGUIBigGray = Resources.Load("Gui/Atlases/NGUIBigGray", typeof(UIAtlas)) as UIAtlas;

        NGUIBig2 = Resources.Load("Gui/Atlases/NGUIBig2", typeof(UIAtlas)) as UIAtlas;
        NGUIBig2Gray = Resources.Load("Gui/Atlases/NGUIBig2Gray", typeof(UIAtlas)) as UIAtlas;

        NGUIBig3 = Resources.Load("Gui/Atlases/NGUIBig3", typeof(UIAtlas)) as UIAtlas;
        NGUIBig3Gray = Resources.Load("Gui/Atlases/NGUIBig3Gray", typeof(UIAtlas)) as UIAtlas;

        // The guild atlas loads from "Guild" but GetAtlas knows it as "NGUIGuild". The hero pair
        // likewise loads from "Hero" and "HeroGray", which are also its GetAtlas keys.
        NGUIGuild = Resources.Load("Gui/Atlases/Guild", typeof(UIAtlas)) as UIAtlas;

        SkillIcon = Resources.Load("Gui/Atlases/SkillIcon", typeof(UIAtlas)) as UIAtlas;
        SkillIconGray = Resources.Load("Gui/Atlases/SkillIconGray", typeof(UIAtlas)) as UIAtlas;

        NGUIHero = Resources.Load("Gui/Atlases/Hero", typeof(UIAtlas)) as UIAtlas;
        NGUIHeroGray = Resources.Load("Gui/Atlases/HeroGray", typeof(UIAtlas)) as UIAtlas;

        /*建筑被选中时使用的材质*/
        MaterialFacilityChoised = Resources.Load("Facilities/Materials/FacilityChoised", typeof(Material)) as Material;
        TextureChoiseGreen = Resources.Load("Facilities/Materials/ChoisedGreen", typeof(Texture)) as Texture;
        TextureChoiseRed = Resources.Load("Facilities/Materials/ChoisedRed", typeof(Texture)) as Texture;

        NGUIBig4 = Resources.Load("Gui/Atlases/NGUIBig4", typeof(UIAtlas)) as UIAtlas;
        return true;
    }

    /// <summary>
    /// Order matters here. PollTouch may start inertia in OnPressUp, and InputCheck applies the
    /// first glide step in the same frame.
    /// </summary>
    public void Update(float elapsed)
    {
        PollTouch();
        InputCheck();
        CheckGuideTriggers();
        // The back key goes to the active panel, which handles it in ReturnBack when it has a way back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GuiController active = GetUI(ActiveUIPanel);
            // GetUI returns null when the active panel's object cannot be found. A panel that is
            // not open ignores the key.
            if (active != null && active.IsOpen)
            {
                active.ReturnBack();
            }
        }
    }

    #region Guide triggers
    /// <summary>
    /// Becomes true once, when the guide starts. After that, each frame only looks for a rise of
    /// the palace level and for the dungeon win.
    /// </summary>
    private bool mIsGuideStarted = false;
    /// <summary>
    /// Last palace level reported to the guide. Only an increase triggers a report; an equal or
    /// lower level does nothing.
    /// </summary>
    private int mGuidePalaceLevel = 0;

    /// <summary>
    /// Starts the newbie guide once loading is over (the player's town is loaded and the loading
    /// screen has gone), then tells it of every rise of the palace level (the level's interface
    /// rules and the guide sequence that the level starts) and of the win of its dungeon level.
    /// </summary>
    private void CheckGuideTriggers()
    {
        // GameApp.msInstance and GameWorld may both be null early in start-up, so each is checked.
        // Nothing happens until the player town reports mIsInitOver.
        NGController guide = GameApp.msInstance != null ? GameApp.msInstance.GetNGController() : null;
        Town town = GameApp.GameWorld != null ? GameApp.GameWorld.PlayerTown : null;
        if (guide == null || guide.ObjStory == null || town == null || !town.mIsInitOver)
        {
            return;
        }

        if (!mIsGuideStarted)
        {
            // GameObject.Find returns only active objects, so this waits while the Loading object
            // under the root is active and has a LoadingController. With mRoot null the check is
            // skipped and the guide starts at once.
            GameObject loading = mRoot != null ? GameObject.Find("UI Root/Loading") : null;
            if (loading != null && loading.GetComponent<LoadingController>() != null)
            {
                return;
            }
            // The palace level at start becomes the baseline. UpdatePalaceRule is sent once for
            // it, but CheckLoadNode for palace levels fires only on later rises.
            mIsGuideStarted = true;
            mGuidePalaceLevel = town.PalaceLevel;
            guide.StartNG();
            guide.UpdatePalaceRule(mGuidePalaceLevel);
            return;
        }

        int level = town.PalaceLevel;
        if (level > mGuidePalaceLevel)
        {
            mGuidePalaceLevel = level;
            guide.UpdatePalaceRule(level);
            // Example: with a baseline of 3 and the town reaching 5 in one step, one
            // UpdatePalaceRule(5) and one CheckLoadNode for level 5 are sent; level 4 is never
            // reported.
            guide.CheckLoadNode(NG.LoadType.PalaceLevel, EBuildingType.Palace, level);
        }

        // The dungeon guide starts once its level has been won (CheckPveFinishNode plays it once).
        int pveLevel = guide.GetGuidePveLevel();
        // All three conditions must hold: the guide's dungeon level is above the saved LocalSaved
        // GuidePve, no guide sequence is running, and that level has at least one star.
        if (pveLevel > LocalSaved.Instance.GuidePve && !NGController.mIsNGing && NpcManager.Instance.GetStar(pveLevel) > 0)
        {
            guide.CheckPveFinishNode(NG.LoadType.FinishPve, pveLevel);
        }
    }
    #endregion

    #region Touch input
    // A press released within this time, without moving further than mTapSlop pixels, is a tap.
    private const float mTapTime = 0.3f;
    /// <summary>
    /// Compared as a squared distance, so 8 pixels becomes 64. A press that drifts (5, 5), squared
    /// 50, is still a tap, while (6, 6), squared 72, counts as moved.
    /// </summary>
    private const float mTapSlop = 8f;
    // Orthographic-size units per pixel of pinch and per notch of the mouse wheel.
    private const float mPinchScale = 0.1f;
    /// <summary>
    /// Example: one wheel notch up gives y = 1 and zoom = -5. MoveCameraZ multiplies that by 0.7,
    /// so the orthographic size shrinks by 3.5.
    /// </summary>
    private const float mWheelScale = 5f;
    /// <summary>
    /// True from a press accepted on the scene until its release or a pinch. While false, drags and
    /// releases are ignored.
    /// </summary>
    private bool mPressing = false;
    private bool mPressMoved = false;
    private float mPressTime = 0f;
    private Vector3 mPressStart;
    private Vector3 mPressLast;
    /// <summary>
    /// Set while zoom input arrives. The first frame of a pinch only stores mPinchDistance, so the
    /// view never jumps. When zoom input stops, OnPressDoubleUp is sent once.
    /// </summary>
    private bool mZooming = false;
    private float mPinchDistance = 0f;

    /// <summary>
    /// Turns the frame's pointer input into the town's touch handlers: a press on the scene
    /// (not on an NGUI widget) goes to OnPressDown, its drags to OnPressMove and its release to
    /// OnPressUp (a tap when short and still); a two-finger pinch or the mouse wheel zooms through
    /// OnPressDouble and ends with OnPressDoubleUp. While the guide blocks taps, rays or the
    /// camera, the blocked part is not fed.
    /// </summary>
    private void PollTouch()
    {
        // Without the UI root or a main camera, no input is read.
        if (mRoot == null || Camera.main == null)
        {
            return;
        }

        // Zoom: a pinch of two touches, or the mouse wheel.
        float zoom = 0f;
        bool zoomInput = false;
        if (Input.touchCount >= 2)
        {
            Touch t0 = Input.GetTouch(0);
            Touch t1 = Input.GetTouch(1);
            float distance = Vector2.Distance(t0.position, t1.position);
            if (mZooming)
            {
                // Fingers moving apart shrink the view (zoom in).
                zoom = (mPinchDistance - distance) * mPinchScale;
            }
            // The distance is stored after use, so the next frame measures from here. Example: 200
            // px last frame and 220 px now give zoom -2, which MoveCameraZ turns into -1.4 of
            // orthographic size.
            mPinchDistance = distance;
            zoomInput = true;
        }
        else if (Input.mouseScrollDelta.y != 0f)
        {
            zoom = -Input.mouseScrollDelta.y * mWheelScale;
            zoomInput = true;
        }

        if (zoomInput)
        {
            mZooming = true;
            // A pinch cancels a single-finger press in progress.
            mPressing = false;
            // While NGController.CanMoveCamera is false, no zoom is applied, but the frame is
            // still used up and the press stays cancelled.
            if (zoom != 0f && NGController.CanMoveCamera)
            {
                OnPressDouble(zoom);
            }
            // Returning here keeps a zoom frame from also being read as a press, a drag or a
            // release.
            return;
        }
        if (mZooming)
        {
            // Runs on the first frame without zoom input after a zoom.
            mZooming = false;
            OnPressDoubleUp();
        }

        Vector3 position = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            // The guide's ray lock holds the town's objects; a live battle's field still takes
            // the taps that send troops.
            if (UICamera.isOverUI || !NGController.mIsCanClick || !NGController.CanRay && !GameApp.BattleSystem.IsLiveBattle)
            {
                return;
            }
            // A new press resets the tap timer and both anchor points. mPressStart is used for the
            // tap slop, and mPressLast gives each frame's drag delta.
            mPressing = true;
            mPressMoved = false;
            mPressTime = 0f;
            mPressStart = position;
            mPressLast = position;
            OnPressDown();
            return;
        }

        if (!mPressing)
        {
            return;
        }

        // Time is added every frame from the press onward, the release frame included.
        mPressTime += Time.deltaTime;
        Vector3 delta = position - mPressLast;
        // Drag deltas are sent only on frames where the pointer moved, and only once the slop is
        // exceeded, so small jitter never pans.
        if (delta.x != 0f || delta.y != 0f)
        {
            mPressLast = position;
            Vector3 fromStart = position - mPressStart;
            // Once a press has moved it stays moved even if the pointer comes back, so it can no
            // longer end as a tap.
            if (!mPressMoved && new Vector2(fromStart.x, fromStart.y).sqrMagnitude > mTapSlop * mTapSlop)
            {
                mPressMoved = true;
            }
            // A locked camera still lets the chosen building be dragged.
            if (mPressMoved && (NGController.CanMoveCamera || MoveType == EMoveType.Facility))
            {
                OnPressMove(new Vector2(delta.x, delta.y));
            }
        }

        // Either the up event or a button that is no longer held ends the press, so the press
        // still ends even if the up event is not seen. OnPressUp gets true only for a press that
        // lasted at most 0.3 s and never moved.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
        {
            mPressing = false;
            OnPressUp(!mPressMoved && mPressTime <= mTapTime);
        }
    }
    #endregion

    /// <summary>
    /// Drops the root and the container so that PanelContainer looks them up again after a later
    /// Init, and empties the open-panel list.
    /// </summary>
    public void Quit()
    {
        mPanelContainer = null;
        mRoot = null;
        mOpenedUI.Clear();
    }

    /// <summary>
    /// Handles a server error notice. The log file for this login session, named from the account
    /// id and the login time, is uploaded first in every case; then the notice kind chooses which
    /// panel opens.
    /// </summary>
    public void OnSC_MessageError(Sproto.SprotoTypeBase obj)
    {
        if (obj == null) { return; }

        string logFileName = AccountSystem.sAccountId + "_" + GameApp.GameWorld.m_loginTime + ".txt";
        AliyunOssController.uploadLogFile(GameApp.GameWorld.m_loginDate, logFileName);

        // The cast throws InvalidCastException if a message of another type is passed.
        OopsNotify.request req = (OopsNotify.request)obj;
        if (req.otype >= 1000)
        {
            // Kind 1 of the notices at 1000 and up (1001) is the change of occupation.
            if (1001 == req.otype)
            {
                XTable attr = new XTable();
                attr["Type"] = (int)WindowOneButtonController.Type.ChangeOccupation;
                attr["OopsCode"] = req.HasCode ? req.code : string.Empty;
                OpenUI(EUiPanel.WindowOneButton, attr);
            }
            else if (req.HasCode)
            {
                // Other kinds at 1000 and up open ServersInfo with Reload set, but only when the
                // notice carries a code; without one, nothing opens.
                XTable attr = new XTable();
                attr["OopsCode"] = req.code;
                attr["Reload"] = 1;
                OpenUI(EUiPanel.ServersInfo, attr);
            }
        }
        else
        {
            // Kinds below 1000 close the connection without retrying and show the window that
            // requires a restart. mIsShowNetErrorView is then cleared and the NetIsNotGood panel
            // is hidden directly through its GameObject.
            GameApp.Client.CloseConnectionWithoutRetry();

            XTable attr = new XTable();
            attr["Type"] = (int)WindowOneButtonController.Type.ErrorNeedStart;
            OpenUI(EUiPanel.WindowOneButton, attr);
            mIsShowNetErrorView = false;
            GameApp.GameGui.GetUI(EUiPanel.NetIsNotGood).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies a GM switch message. A gm_panel of 1 shows the main menu's TestButton and copies
    /// each feature switch to a GMController under the main menu; passing true to
    /// GetComponentsInChildren finds that controller even when it is inactive.
    /// </summary>
    public void OnSC_GMNotify(Sproto.SprotoTypeBase obj)
    {
        if (obj == null) { return; }

        GmNotify.request req = (GmNotify.request)obj;
        // Without gm_panel, the message is logged and otherwise ignored.
        if (!req.HasGm_panel)
        {
            Debug.LogError("GMNotify request data error. Not existed gm panel.");
            return;
        }
        
        bool gmEnable = req.gm_panel == 1L;

        // The TestButton follows gm_panel whether it is on or off.
        MainMenuController mainMenu = (MainMenuController)GetUI(EUiPanel.MainMenu);
        mainMenu.TestButton.gameObject.SetActive(gmEnable);

        if (gmEnable)
        {
            GMController[] gmComponents = mainMenu.GetComponentsInChildren<GMController>(true);
            if (gmComponents == null)
            {
                Debug.LogError("Can NOT get component GMController in MainMainController.");
                return;
            }
            // The first GMController found receives every switch. A switch missing from the
            // message counts as off.
            GMController gmController = gmComponents[0];

            // 萨姆出现开关
            gmController.SamChallengeEnable = req.HasSam && req.sam == 1L;
            // 鲁大师出现开关
            gmController.JimChallengeEnable = req.HasJim && req.jim == 1L;
            // 英雄萨姆出现开关
            gmController.HeroChallengeEnable = req.HasHerosam && req.herosam == 1L;
            // 世界BOSS出现开关
            gmController.WorldBossEnable = req.HasChallenge_boss && req.challenge_boss == 1L;

            // 军团出现开关
            gmController.GuildEnable = req.HasGuild_league && req.guild_league == 1L;
        }
    }

    public void OnSC_NewAccount(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
    }

    /// <summary>
    /// After a reconnect (count above zero), a successful connection clears the attempt count and
    /// times and closes NetError. On a first connection, nothing else happens.
    /// </summary>
    public void OnCC_ClientConnectSuccess(Sproto.SprotoTypeBase body)
    {
        if (body == null) { return; }
        if (mReloginCount > 0)
        {
            ClearReconnect();

            GameApp.GameGui.CloseUI(EUiPanel.NetError);
        }
    }

    [Obsolete("Previous version", true)]
    public void OnCC_ClientConnectFail(Sproto.SprotoTypeBase body)
    {
        try
        {
            mReloginCount++;

            XTable attr = new XTable();
            attr["Type"] = 1;
            OpenUI(EUiPanel.NetError, attr);
            Debug.Log("Open NetError : 2");
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Emptied by ClearReconnect together with mReloginCount.
    /// </summary>
    private List<int> mReconnectTimes = new List<int>();
    /// <summary>
    /// Starts true. OnSC_MessageError sets it false when it drops the connection for an error below
    /// 1000.
    /// </summary>
    public bool mIsShowNetErrorView = true;

    /// <summary>
    /// Opens NetError with Type 2 for any body, null included, because the body is never read.
    /// </summary>
    public void OnSC_OperationTimeout(Sproto.SprotoTypeBase body)
    {
        XTable attr = new XTable();
        attr["Type"] = 2;
        GameApp.GameGui.OpenUI(EUiPanel.NetError, attr);
        Debug.Log("Open NetError : 4");
    }

    public void OnSC_GemTipsShow(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
    }

    /// <summary>
    /// Opens a panel with an empty attribute table. All callbacks are cleared, because the full
    /// overload sets all three.
    /// </summary>
    public GameObject OpenUI(EUiPanel uiPanel)
    {
        return OpenUI(uiPanel, new XTable());
    }

    public GameObject OpenUI(EUiPanel uiPanel, XTable uiAttr)
    {
        GameObject ui = FindUI(uiPanel);
        return OpenUI(ui, uiAttr, null, null, null);
    }

    public GameObject OpenUI(EUiPanel uiPanel, XTable uiAttr, OnClickYes click)
    {
        GameObject ui = FindUI(uiPanel);
        return OpenUI(ui, uiAttr, click, null, null);
    }

    public GameObject OpenUI(EUiPanel uiPanel, XTable uiAttr, OnClickYes click, OnClickNo clickNo)
    {
        GameObject ui = FindUI(uiPanel);
        return OpenUI(ui, uiAttr, click, null, clickNo);
    }

    public GameObject OpenUI(EUiPanel uiPanel, XTable uiAttr, OnClickYesXT click)
    {
        GameObject ui = FindUI(uiPanel);
        return OpenUI(ui, uiAttr, null, click, null);
    }

    /// <summary>
    /// This overload passes a null Attribute, unlike the one-argument form, which passes an empty
    /// XTable.
    /// </summary>
    public GameObject OpenUI(EUiPanel uiPanel, OnClickYes clickyes, OnClickNo clickNo)
    {
        GameObject ui = FindUI(uiPanel);
        return OpenUI(ui, null, clickyes, null, clickNo);
    }

    /// <summary>
    /// Every enum-based overload above ends here. The panel's GuiController gets the attribute
    /// table and all three callbacks, with unused ones set to null so nothing from an earlier open
    /// survives, and then Open is called. Returns null without opening when the object or its
    /// controller is missing.
    /// </summary>
    public GameObject OpenUI(GameObject ui, XTable attr, OnClickYes click, OnClickYesXT clickXt, OnClickNo clickNo)
    {
        if (ui == null)
        {
            return null;
        }

        GuiController controller = ui.GetComponent<GuiController>();
        if (controller == null)
        {
            return null;
        }

        controller.Attribute = attr;
        controller.OnClickYes = click;
        controller.OnClickYesXT = clickXt;
        controller.OnClickNo = clickNo;

        controller.Open();

        return ui;
    }
    /// <summary>
    /// 传的obj如果是整数，可以传string类型
    /// </summary>
    /// <param name="uiPanel"></param>
    /// <param name="attr"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    public GameObject OpenUI(EUiPanel uiPanel, XTable attr, object obj)
    {
        // Sets only Attribute and ParamS, so the click callbacks keep whatever an earlier open
        // stored on the controller. The panel object must exist, because GetComponent is called on
        // it directly.
        GameObject ui = FindUI(uiPanel);
        GuiController controller = ui.GetComponent<GuiController>();
        if (controller == null)
        {
            return null;
        }

        controller.Attribute = attr;
        controller.ParamS = obj;

        controller.Open();

        return ui;
    }

    public GameObject OpenUI(EUiPanel uiPanel, object obj, OnClickYes click)
    {
        GameObject ui = FindUI(uiPanel);
        GuiController controller = ui.GetComponent<GuiController>();
        if (controller == null) { return null; }

        // Attribute is reset to null here and ParamS carries the value. OnClickYesXT and OnClickNo
        // are left as they were.
        controller.ParamS = obj;
        controller.Attribute = null;
        controller.OnClickYes = click;

        controller.Open();

        return ui;
    }

    /// <summary>
    /// Records a panel object as open by parsing its name back to EUiPanel, without adding
    /// duplicates. It becomes the active panel even when it was already listed.
    /// </summary>
    public void OpenedUI(GameObject obj)
    {
        EUiPanel uiPanel = FindUIPanel(obj);
        if (!mOpenedUI.Contains(uiPanel))
        {
            mOpenedUI.Add(uiPanel);
        }

        ActiveUIPanel = uiPanel;
    }

    /// <summary>
    /// Calls the controller's ReOpen without touching its attribute table or callbacks.
    /// </summary>
    public void ReOpen(EUiPanel uiPanel)
    {
        GameObject ui = FindUI(uiPanel);
        GuiController controller = ui.GetComponent<GuiController>();
        if (controller == null) { return; }

        controller.ReOpen();
    }

    /// <summary>
    /// Removes the panel and makes the last remaining listed panel active. Example: open MainMenu,
    /// then Arrows, then close Arrows, and MainMenu becomes active. When no panel remains,
    /// ActiveUIPanel keeps the closed panel.
    /// </summary>
    public void ClosedUI(GameObject obj)
    {
        EUiPanel uiPanel = FindUIPanel(obj);
        mOpenedUI.Remove(uiPanel);
        if (mOpenedUI.Count > 0)
        {
            ActiveUIPanel = mOpenedUI[mOpenedUI.Count - 1];
        }
    }

    public void CloseUI(EUiPanel uiPanel)
    {
        GameObject ui = FindUI(uiPanel);
        CloseUI(ui);
    }

    /// <summary>
    /// Closing goes through the controller. An object without a GuiController is left as it is.
    /// </summary>
    public void CloseUI(GameObject ui)
    {
        if (ui == null)
        {
            return;
        }

        GuiController controller = ui.GetComponent<GuiController>();
        if (controller != null)
        {
            controller.Close();
        }
    }

    /// <summary>
    /// Reflects only the list kept by OpenedUI and ClosedUI, not whether the panel object is
    /// active.
    /// </summary>
    public bool IsOpenUi(EUiPanel uiPanel)
    {
        return mOpenedUI.Contains(uiPanel);
    }
    
    /// <summary>
    /// Returns null when no object with the panel's enum name exists under the container.
    /// </summary>
    public GuiController GetUI(EUiPanel panel)
    {
        GameObject ui = FindUI(panel);
        if (ui == null)
        {
            return null;
        }
        return ui.GetComponent<GuiController>();
    }

    /// <summary>
    /// Stores the message on the panel's controller for the panel to read; nothing is invoked here.
    /// </summary>
    public void SendPanelMessage(EUiPanel uiPanel, XTable panelMsg)
    {
        GameObject ui = FindUI(uiPanel);
        GuiController controller = ui.GetComponent<GuiController>();
        if (controller == null) { return; }

        controller.PanelMsg = panelMsg;
    }

    /// <summary>
    /// Runs the panel controller's mEvent when one is set.
    /// </summary>
    public void ExcuteEvent(EUiPanel uiPanel)
    {
        GameObject ui = FindUI(uiPanel);
        GuiController controller = ui.GetComponent<GuiController>();
        if (controller == null) { return; }

        if (controller.mEvent != null)
        {
            controller.mEvent.Invoke();
        }
    }

    public void ClearReconnect()
    {
        mReloginCount = 0;
        mReconnectTimes.Clear();
    }

    /// <summary>
    /// Searches the container's whole hierarchy for an object named exactly like the enum member,
    /// and caches the object once found. A miss is not cached, so later calls search again and can
    /// find a panel added afterwards.
    /// </summary>
    private GameObject FindUI(EUiPanel uiPanel)
    {
        if (!mPanelObjs.ContainsKey(uiPanel))
        {
            GameObject ui = XUtility.FindGameObjectInChildrenRecursively(PanelContainer, uiPanel.ToString());
            if (ui != null)
            {
                mPanelObjs.Add(uiPanel, ui);
                return ui;
            }
            return null;
        }

        return mPanelObjs[uiPanel];
    }

    /// <summary>
    /// The object's name must equal an EUiPanel member name; otherwise Enum.Parse throws
    /// ArgumentException.
    /// </summary>
    private EUiPanel FindUIPanel(GameObject ui)
    {
        return (EUiPanel)System.Enum.Parse(typeof(EUiPanel), ui.name);
    }
    
    /// <summary>
    /// Collect and Timing always open. The harvest tip opens only when the bean system has a
    /// template, its state is Hunted and IsVisitingTown is false.
    /// </summary>
    public void OpenDynamicPanel()
    {
        this.OpenUI(EUiPanel.Collect);
        this.OpenUI(EUiPanel.Timing);
        if (GameApp.MagicBeanSystem.Template != null && GameApp.MagicBeanSystem.GetState()
            == MagicBeanSystem.BeanState.Hunted && !GameApp.GameWorld.IsVisitingTown)
        {
            this.OpenUI(EUiPanel.MagicBeansHavestTips);
        }
    }

    /// <summary>
    /// Closes all three panels, the harvest tip included, whether or not it was opened.
    /// </summary>
    public void CloseDynamicPanel()
    {
        this.CloseUI(EUiPanel.Collect);
        this.CloseUI(EUiPanel.Timing);
        this.CloseUI(EUiPanel.MagicBeansHavestTips);
    }

    public void AddTips(ETipsType type, params object[] param)
    {
        Alert.AddTips(type, param);
    }

	public void PlayAlpha( Color color, float time, PlayType type, System.Action over = null )
	{
        MistinessController.Play(color, time, type, over, 0f);
	}

    #region UI方法

    /// <summary>
    /// Maps an atlas to its gray twin. Atlases without one (Guild, Big4) are returned unchanged.
    /// </summary>
    public static UIAtlas AtlasToGray( UIAtlas atlas )
    {
        if (atlas == NGUI)
        {
            return NGUIGray;
        }
        else if (atlas == NGUI2)
        {
            return NGUI2Gray;
        }
        else if (atlas == NGUI3)
        {
            return NGUI3Gray;
        }
        else if (atlas == NGUIFacility)
        {
            return NGUIFacilityGray;
        }
        else if (atlas == NGUIBig)
        {
            return NGUIBigGray;
        }
        else if (atlas == NGUIBig2)
        {
            return NGUIBig2Gray;
        }
        else if (atlas == NGUIBig3)
        {
            return NGUIBig3Gray;
        }
        else if (atlas == SkillIcon)
        {
            return SkillIconGray;
        }else if (atlas == Googleplay) {
            return GoogleplayGray;
        }else if (atlas == NGUIHero) {
            return NGUIHeroGray;
        }

        return atlas;
    }

    /// <summary>
    /// Inverse of AtlasToGray: each gray atlas maps back to its colored twin by reference. Any
    /// other atlas, colored ones included, comes back unchanged, so a colored sprite is left as it
    /// is.
    /// </summary>
    public static UIAtlas AtlasBack( UIAtlas atlas )
    {
        if ( atlas == NGUIGray )
        {
            return NGUI;
        }
        else if ( atlas == NGUI2Gray )
        {
            return NGUI2;
        }
        else if ( atlas == NGUI3Gray )
        {
            return NGUI3;
        }
        else if (atlas == NGUIFacilityGray)
        {
            return NGUIFacility;
        }
        else if (atlas == NGUIBigGray)
        {
            return NGUIBig;
        }
        else if (atlas == NGUIBig2Gray)
        {
            return NGUIBig2;
        }
        else if (atlas == NGUIBig3Gray)
        {
            return NGUIBig3;
        }
        else if (atlas == SkillIconGray)
        {
            return SkillIcon;
        }
        else if (atlas == NGUIHeroGray)
        {
            return NGUIHero;
        }
        else if (atlas == GoogleplayGray)
        {
            return Googleplay;
        }

        return atlas;
    }

    /// <summary>
    /// Swaps the sprite's atlas in place. Calling it twice leaves the sprite gray, because a gray
    /// atlas maps to itself.
    /// </summary>
    public static void AtlasToGray( UISprite sprite )
    {
        sprite.atlas = AtlasToGray(sprite.atlas);
    }

    public static void AtlasBack( UISprite sprite )
    {
        sprite.atlas = AtlasBack(sprite.atlas);
    }
    #endregion

    /// <summary>
    /// Get Atlas
    /// </summary>
    /// <param name="atlasNum">NUM or String</param>
    /// <returns></returns>
    public static UIAtlas GetAtlas( int atlasNum )
    {
        // The enum member's name is the lookup key, so EAtlasType names must match the switch
        // labels, for example "Hero" rather than "NGUIHero". A number with no member becomes its
        // digits as the name and ends in the NGUI fallback.
        return GetAtlas(((EAtlasType)atlasNum).ToString());
    }
    public static UIAtlas GetAtlas( string name )
    {
        switch(name)
        {
            case "NGUI":
                return NGUI;
            case "NGUIGray":
                return NGUIGray;
            case "NGUI2":
                return NGUI2;
            case "NGUI2Gray":
                return NGUI2Gray;
            case "NGUI3":
                return NGUI3;
            case "NGUI3Gray":
                return NGUI3Gray;
            case "GoogleplayGray":
                return GoogleplayGray;
            case "Googleplay":
                return Googleplay;
            case "NGUIFacility":
                return NGUIFacility;
            case "NGUIFacilityGray":
                return NGUIFacilityGray;
            case "NGUIBig":
                return NGUIBig;
            case "NGUIBigGray":
                return NGUIBigGray;
            case "NGUIBig2":
                return NGUIBig2;
            case "NGUIBig2Gray":
                return NGUIBig2Gray;
            case "NGUIBig3":
                return NGUIBig3;
            case "NGUIBig3Gray":
                return NGUIBig3Gray;
            case "SkillIcon":
                return SkillIcon;
            case "SkillIconGray":
                return SkillIconGray;
            case "NGUIGuild":
                return NGUIGuild;
            case "Hero":
                return NGUIHero;
            case "HeroGray":
                return NGUIHeroGray;
            case "NGUIBig4":
                return NGUIBig4;
        }
        // An unknown name logs an error and falls back to the main NGUI atlas instead of returning
        // null.
        Debug.LogError("没有atlas:"+name);
        return NGUI;
    }
    /// <summary>
    /// 根据宫殿等级设置镜头View
    /// </summary>
    /// <param name="palace"></param>
    public static void SetDefaultCameraPosition(int palaceLevel)
    {
        // Example: palaceLevel 3 reads row 2, {35, 40, 60}, which puts the camera at (35, 40,
        // -700) with orthographic size 60. Levels below 1 or above 20 throw
        // IndexOutOfRangeException.
        float x = mPositionArray[palaceLevel-1, 0];
        float y = mPositionArray[palaceLevel-1, 1];
        float z = -700f;
        float mSize = mPositionArray[palaceLevel - 1, 2];
        Camera.main.transform.position = new Vector3(x, y, z);
        Camera.main.orthographicSize = mSize;
        // Both curtain panels get the same orthographic size as the camera. The casts need the
        // Curtain and CurtainMap objects to be found.
        CurtainController curtainController = (CurtainController)GameApp.GameGui.GetUI(EUiPanel.Curtain);
        curtainController.SetOrthSize(mSize);
        CurtainMapController curtainMapController = (CurtainMapController)GameApp.GameGui.GetUI(EUiPanel.CurtainMap);
        curtainMapController.SetOrthSize(mSize);
    }

    /// <summary>
    /// 设置放置建筑材质颜色
    /// </summary>
    /// <param name="isGreen"></param>
    public static void SetChoiseMaterialColor(bool isGreen)
    {
        // MaterialFacilityChoised is one shared asset appended to every highlighted mesh, so
        // changing its texture changes all of them at once.
        MaterialFacilityChoised.mainTexture = isGreen ? TextureChoiseGreen : TextureChoiseRed;
    }

    /// <summary>
    /// 克隆子集
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="model"></param>
    /// <returns></returns>
    public static T CloneChildren<T>(T model) where T : MonoBehaviour
    {
        // The copy starts at the model's world position with no rotation and is then moved under
        // the model's parent. Setting localScale afterwards makes it match the model's scale under
        // that parent. The copy is activated even when the model is an inactive template.
        T copy = GameObject.Instantiate(model, model.transform.position, Quaternion.identity) as T;
        copy.transform.SetParent(model.transform.parent);
        copy.transform.localScale = model.transform.localScale;
        copy.gameObject.SetActive(true);
        return copy;
    }

    /// <summary>
    /// 清空克隆集合
    /// </summary>
    public static void ClearChildren<TKey, TValue>(Dictionary<TKey, TValue> objs) where TValue : MonoBehaviour
    {
        // Unity defers Destroy to the end of the frame, so the objects still exist for the rest of
        // this frame, while the dictionary is emptied at once.
        foreach(TValue t in objs.Values)
        {
            GameObject.Destroy(t.gameObject);
        }
        objs.Clear();
    }

    /// <summary>
    /// 清空克隆集合
    /// </summary>
    public static void ClearChildren<T>(List<T> lists) where T : MonoBehaviour
    {
        foreach(T t in lists)
        {
            // Unparenting first takes the object out of its parent's children immediately, before
            // the deferred Destroy runs, so code later in the same frame no longer counts it as a
            // child.
            t.transform.SetParent(null);
            GameObject.Destroy(t.gameObject);
        }
        lists.Clear();
    }

    #region 场景建筑点击效果
    /// <summary>
    /// 现在选中的建筑
    /// </summary>
    private Facility mChoisedFacility;
    /// <summary>
    /// The selected facility; null means nothing is selected. BackChoiseFacilityShader restores
    /// materials only while this is still set.
    /// </summary>
    public Facility ChoisedFacility
    {
        get
        {
            return mChoisedFacility;
        }
        set
        {
            mChoisedFacility = value;
        }
    }
    /// <summary>
    /// 现在选中的建筑位置
    /// </summary>
    public FacilityLocation ChoisedLocation
    {
        // Grid row and column where the selected facility would be saved. It is set on selection
        // and updated cell by cell while dragging.
        get;
        set;
    }

    /// <summary>
    /// Whether the selected facility may stay at ChoisedLocation. The town recomputes it during
    /// drags. InputCheck turns it into the green or red tint, and the save paths use it to choose
    /// between saving and resetting.
    /// </summary>
    public bool IsCanMoveNow
    {
        get;
        set;
    }
    /// <summary>
    /// 当前选中房间
    /// </summary>
    private Room ChoiseRoomNow
    {
        get;
        set;
    }

    /// <summary>
    /// Column offset between the tapped cell and the facility's own column. It keeps a dragged
    /// facility from jumping to put its origin under the finger.
    /// </summary>
    private int ClickRowsDiff
    {
        get;
        set;
    }
    /// <summary>
    /// 处于移动状态
    /// </summary>
    private bool mCurrentCanMove = false;
    /// <summary>
    /// Free until a press or move decides: Facility drags the selected building and Camera pans.
    /// OnPressUp turns a Camera drag into inertia and resets the value to Free.
    /// </summary>
    public EMoveType MoveType = EMoveType.Free;
    public OnMoveCamera OnMoveCamera = null;

    private HandleState TownHandleState = HandleState.Normal;
    public bool IsBuild
    {
        get
        {
            return TownHandleState == HandleState.Build;
        }
    }
    /// <summary>
    /// Reads the Formation panel's state on each call, and returns false when that panel cannot be
    /// found.
    /// </summary>
    public bool IsEdit
    {
        get
        {
            FormationController uiFormation = GameApp.GameGui.GetUI(EUiPanel.Formation) as FormationController;
            if (uiFormation != null)
            {
                return uiFormation.State == FormationController.EFormationState.Edit;
            }
            return false;
        }
    }

    /// <summary>
    /// Layer 8 object hit at press-down. A tap selects a facility only when the release hits this
    /// same object, so a press started on one building and released on another selects neither.
    /// </summary>
    private GameObject mClickBeforObject;
    private bool mUnderInertia = false;
    /// <summary>
    /// Counts up from 0 during a glide; the glide stops once this passes mInertiaSmoothTime.
    /// </summary>
    private float mInertiaTimeLeft = 0f;
    private float mInertiaSmoothTime = 0.8f;
    /// <summary>
    /// World-space offset of the last drag frame, set by MoveCameraXY and subtracted from the
    /// camera position on each inertia frame.
    /// </summary>
    public Vector3 mInertiaVelocity;
    //检测空闲房间动画
    private bool mIsCheckFreeRoomsAnimation;
    # region 范围
    /// <summary>
    /// 范围指示器相对屏幕高度位置
    /// </summary>
    private Vector3 RangeZ = new Vector3(0f,0f,0f);
    /// <summary>
    /// Offset added to the circle and room indicators. RangeZ, a zero offset, is used for the
    /// horizontal band.
    /// </summary>
    private Vector3 RangeY = new Vector3(0f,4f,0f);
    /// <summary>
    /// 范围指示器对象
    /// </summary>
    private GameObject mRangeObject;
    /// <summary>
    /// 范围指示器类型
    /// </summary>
    private ERangeType mRangeType;
    /// <summary>
    /// 范围指示器水平状态缩放
    /// </summary>
    private float FacilityrangeMXScale;
    #endregion

    /// <summary>
    /// Runs every frame after PollTouch. The camera glides on mInertiaVelocity, which a Lerp factor
    /// growing with elapsed time pulls toward zero: at 0.2 s a frame keeps 80 percent of the speed,
    /// at 0.6 s only 40 percent. After 0.8 s the glide ends, and OnMoveCamera(false) is sent unless
    /// a facility is selected.
    /// </summary>
    private void InputCheck()
    {
        if (mUnderInertia && mInertiaTimeLeft <= mInertiaSmoothTime)
        {
            MoveCameraXYInertia(mInertiaVelocity);
            mInertiaVelocity = Vector3.Lerp(mInertiaVelocity, Vector3.zero, mInertiaTimeLeft);
            mInertiaTimeLeft += Time.smoothDeltaTime;
        }
        else if (mUnderInertia)
        {
            mUnderInertia = false;
            mInertiaTimeLeft = 0f;
            if (OnMoveCamera != null && ChoisedFacility == null)
            {
                OnMoveCamera(false);
            }
        }
        // The tint is reapplied only when IsCanMoveNow differs from the last applied value, so a
        // new selection with the same value is not retinted here. PlaceFormation sets the tint
        // itself as well.
        if (ChoisedFacility != null && mCurrentCanMove != IsCanMoveNow)
        {
            mCurrentCanMove = IsCanMoveNow;
            ChoisedFacility.ChoiseFacilityIsCanMoveShow(IsCanMoveNow);
            for (int i = 0; i < ChoiseFacilityBeforeSpriteRenderer.Count; i++)
            {
                SpriteRenderer render = ChoiseFacilityBeforeSpriteRenderer[i];
                render.color = IsCanMoveNow ? Color.green : Color.red;
            }
        }
        // All free-room markers from ShowFreeRooms are removed together once the first marker's
        // animation passes normalizedTime 1, that is, has played through once. Only the first
        // marker's animator is checked.
        if (mIsCheckFreeRoomsAnimation && mLatticegowList.Count > 0
            && mLatticegowList[0] != null)
        {
            if (mLatticegowList[0].GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
            {
                foreach (var item in mLatticegowList)
                {
                    GameObject.Destroy(item);
                }
                mLatticegowList.Clear();
                mIsCheckFreeRoomsAnimation = false;
            }
        }
    }

    /// <summary>
    /// 检测是否可以移动镜头
    /// </summary>
    public void OnPressDown()
    {
        // Outside battle, the press is probed on layer 8. Hitting the selected facility makes the
        // following drag move that building and reports camera motion. Any other press, and every
        // press during a battle stage, leaves MoveType Free so a drag will pan. A press always
        // stops inertia.
        if (GameApp.BattleSystem.CurrentStage == null)
        {
            mClickBeforObject = RayCastALL(8);
            if (mClickBeforObject != null && ChoisedFacility != null && mClickBeforObject == ChoisedFacility.GameObject)
            {
                MoveType = EMoveType.Facility;
                if (OnMoveCamera != null)
                {
                    OnMoveCamera(true);
                }
            }
            else
            {
                MoveType = EMoveType.Free;
            }
        }
        else
        {
            MoveType = EMoveType.Free;
        }
        mUnderInertia = false;
    }
    #region 3DTouch Begin
    /// <summary>
    /// Handles a release. A tap first probes special layers in a fixed order: VIP, Bean,
    /// BlackMarket, Champion, then Dragon. The first hit whose layer the running guide has not
    /// disabled uses up the tap; a disabled layer falls through to the next. The later steps handle
    /// facility taps, saving the selection, battle taps and drag inertia, and those without a tap
    /// condition run on every release.
    /// </summary>
    public void OnPressUp(bool inOnlickTime)
    {
        if (inOnlickTime)
        {
            // While CastleTheme is the active panel, a tap returns before every later step,
            // including the MoveType reset.
            if (GameApp.GameGui.ActiveUIPanel == EUiPanel.CastleTheme) {
            
                return;
            }
            GameObject vipObj = RayCastALL(LayerMask.NameToLayer("VIP"));
            if (vipObj != null)
            {
                if(!NGController.mIsNGing || !NGController.mLayerDisabled.Contains("VIP")) {
                    if (NGController.mIsNGing) {
                        GameApp.msInstance.gameObject.GetComponent<NGController>().mClickGameObject = vipObj;
                    }
                    if (GameApp.GameWorld.IsPlayersTown && GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu) && !GameApp.GameGui.IsOpenUi(EUiPanel.MonthCards)) {
                        GameApp.GameGui.OpenUI(EUiPanel.MonthCards);
                    }
                    // The VIP character reacts to every allowed tap, even when MonthCards does not
                    // open. Hurt starts at once and Stand is queued after it.
                    Animation anim = GameApp.GameWorld.CurrentTown.mVIPGameObject.GetComponent<Animation>();
                    anim.PlayQueued("Hurt", QueueMode.PlayNow);
                    anim.PlayQueued("Stand");
                    GameApp.PlaySound("Vip");
                    return;
                }
            }

            GameObject magicBean = RayCastALL(LayerMask.NameToLayer("Bean"));
            if (magicBean != null)
            {
                if (!NGController.mIsNGing || !NGController.mLayerDisabled.Contains("Bean")) {
                    if (NGController.mIsNGing) {
                        GameApp.msInstance.gameObject.GetComponent<NGController>().mClickGameObject = magicBean;
                    }
                    // A virtual building being placed is discarded before the bean is selected,
                    // which ends Build mode.
                    if (IsBuild && ChoisedFacility != null && ChoisedFacility.GameObject != null)
                    {
                        GameObject.Destroy(ChoisedFacility.GameObject);
                        CancelVirtualBuilding();
                    }
                    if (GameApp.GameWorld.IsPlayersTown && GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu))
                    {
                        MagicBeanBuilding magicBeanBuilding = GameApp.MagicBeanSystem.MagicBeanBuilding;
                        if (magicBeanBuilding != null)
                        {
                            // The previous selection is saved or reset before the bean building
                            // becomes the selection. BuildFunction is then closed and opened again
                            // for the new facility.
                            OnSaveFacilityNewLocation();
                            ClickRowsDiff = 0;
                            ChoisedFacility = magicBeanBuilding;
                            SaveChoiseFacilityShader(ChoisedFacility);
                            IsCanMoveNow = true;
                            if (!NGController.mIsLoadOver && magicBeanBuilding.FacilityTemplate != null && magicBeanBuilding.FacilityTemplate.FacilityCase == EFacilityCase.Building)
                            {
                                GameApp.msInstance.GetNGController().CheckLoadNode(NG.LoadType.BuildingClick, magicBeanBuilding.FacilityTemplate.BuildType, magicBeanBuilding.FacilityTemplate.Level);
                            }
                            if (magicBeanBuilding.FacilityTemplate != null && magicBeanBuilding.FacilityTemplate.FacilityCase == EFacilityCase.Building && magicBeanBuilding.FacilityTemplate.Level > 0 && GameApp.GameWorld.IsPlayersTown)
                            {
                                GameApp.msInstance.GetNGController().PlayClickBuildingGuide(magicBeanBuilding.FacilityTemplate.BuildType);
                            }
                            CloseUI(EUiPanel.Arrows);
                            CloseUI(EUiPanel.BuildFunction);
                            this.OpenUI(EUiPanel.BuildFunction);
                            magicBeanBuilding.PlayClickAnimation();
                            magicBeanBuilding.PlayClickSound();
                        }
                    }
                    return;
                }
            }

            GameObject blackMarket = RayCastALL(LayerMask.NameToLayer("BlackMarket"));
            if (blackMarket != null)
            {
                if (!NGController.mIsNGing || !NGController.mLayerDisabled.Contains("BlackMarket")) {
                    if (NGController.mIsNGing) {
                        GameApp.msInstance.gameObject.GetComponent<NGController>().mClickGameObject = blackMarket;
                    }
                    if (GameApp.GameWorld.IsPlayersTown && GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu) && !GameApp.GameGui.IsOpenUi(EUiPanel.BlackMarket))
                    {
                        GameApp.GameGui.OpenUI(EUiPanel.BlackMarket);
                    }
                    return;
                }
            }
            GameObject champion = RayCastALL(LayerMask.NameToLayer("Champion"));
            if (champion != null)
            {
                if (!NGController.mIsNGing || !NGController.mLayerDisabled.Contains("Champion")) {
                    if (NGController.mIsNGing) {
                        GameApp.msInstance.gameObject.GetComponent<NGController>().mClickGameObject = champion;
                    }
                    if (GameApp.GameWorld.IsPlayersTown && GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu) && !GameApp.GameGui.IsOpenUi(EUiPanel.Champion))
                    {
                        GameApp.GameGui.OpenUI(EUiPanel.Champion);
                    }
                    return;
                }
            }
            // The Dragon layer uses Raycast with a ready bit mask, while the layers above pass a
            // layer index to RayCastALL. Both cast one ray of length 1000.
            GameObject gameObject = Raycast(1 << LayerMask.NameToLayer("Dragon"));
            if (gameObject != null)
            {
                if (!NGController.mIsNGing || !NGController.mLayerDisabled.Contains("Dragon")) {
                    if (NGController.mIsNGing) {
                        GameApp.msInstance.gameObject.GetComponent<NGController>().mClickGameObject = gameObject;
                    }
                    if (IsBuild && ChoisedFacility != null && ChoisedFacility.GameObject != null)
                    {
                        GameObject.Destroy(ChoisedFacility.GameObject);
                        CancelVirtualBuilding();
                    }
                    if (GameApp.GameWorld.IsPlayersTown && GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu))
                    {
                        Facility facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject);
                        if (facility != null)
                        {
                            OnSaveFacilityNewLocation();
                            ClickRowsDiff = 0;
                            ChoisedFacility = facility;
                            IsCanMoveNow = true;
                            CloseUI(EUiPanel.Arrows);
                            CloseUI(EUiPanel.BuildFunction);
                            this.OpenUI(EUiPanel.BuildFunction);
                            // The cast assumes that every facility on the Dragon layer is a
                            // DragonLair.
                            DragonLair facilitylair = facility as DragonLair;
                            facilitylair.PlayClickedAnimation();
                            facility.PlayClickSound();
                        }
                    }
                    return;
                }
            }
        }

        if (inOnlickTime && GameApp.BattleSystem.CurrentStage == null)
        {
            // While the guide runs and has disabled layer 8, facility taps stop here.
            if (NGController.mIsNGing && NGController.mLayerDisabled.Contains(LayerMask.LayerToName(8)))
            {
                return;
            }
            GameObject objectGo = Raycast(1 << LayerMask.NameToLayer("Facility"));
            // The object hit on the Facility layer must be the one the press-down probe hit. A
            // miss, or a different object, goes to OnlickOther, which saves or resets the current
            // selection.
            if (mClickBeforObject == objectGo && objectGo != null)
            {
                if (NGController.mIsNGing) {
                    GameApp.msInstance.gameObject.GetComponent<NGController>().mClickGameObject = objectGo;
                }
                // In Build mode, a tap on a different facility discards the virtual building being
                // placed before the selection moves on.
                if (IsBuild && objectGo != ChoisedFacility.GameObject)
                {
                    GameObject.Destroy(ChoisedFacility.GameObject);
                    CancelVirtualBuilding();
                }
                // When a 3D touch has already handled this press, OnChoiseFacility is skipped, so
                // selection does not run a second time.
                if (!mExcute3DTouch)
                {
                    OnChoiseFacility();
                }
            }
            else
            {
                OnlickOther();
            }
            if (!mUnderInertia && OnMoveCamera != null)
            {
                OnMoveCamera(false);
            }
        }


        // On every release in the player's own town outside battle, a movable selection is written
        // at ChoisedLocation, through the Edit path while the Formation panel is editing. The
        // selection itself stays.
        if (GameApp.GameWorld.IsPlayersTown && GameApp.BattleSystem.CurrentStage == null
            && ChoisedFacility != null && IsCanMoveNow)
        {
            if (IsEdit)
            {
                ChoisedFacility.SaveLocationInEdit(ChoisedLocation);
            }
            else
            {
                ChoisedFacility.SaveLocation(ChoisedLocation);
            }
        }
        // A tap on the field of a live attack goes to the battle panel, which sends troops there.
        if (inOnlickTime && !GameApp.GameWorld.IsPlayersTown && GameApp.BattleSystem.IsLiveBattle && IsOpenUi(EUiPanel.Combat))
        {
            Vector3 field = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.localPosition.z));
            ((CombatController)GetUI(EUiPanel.Combat)).OnTapField(field);
        }
        // During a battle stage in the player's own town, a tap on a facility shows its range and
        // a tap elsewhere hides it.
        if (inOnlickTime && GameApp.GameWorld.IsPlayersTown && GameApp.BattleSystem.CurrentStage != null)
        {
            //战斗部署
            GameObject objectGo = RayCastWithOutChoisedLocation(8);
            if (objectGo != null)
            {
                Facility facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(objectGo);
                if (facility != null)
                {
                    ShowRange(facility);
                }
            }
            else
            {
                HiddenRange();
            }
        }
        // MoveType becomes Camera only in OnPressMove. A drag that panned the camera therefore
        // keeps gliding on the last mInertiaVelocity after release.
        if (MoveType == EMoveType.Camera)
        {
            mUnderInertia = true;
            if (OnMoveCamera != null) { OnMoveCamera(true); }
            mOpenTouch = true;
        }
        MoveType = EMoveType.Free;
    }
    #endregion
    /// <summary>
    /// The first move of a Free press turns it into a camera pan for the rest of the press. A
    /// Facility press drags the building instead, but only in the player's own town.
    /// </summary>
    public void OnPressMove(Vector2 delta)
    {
        if (MoveType == EMoveType.Free)
        {
            MoveType = EMoveType.Camera;
        }

        if (MoveType == EMoveType.Camera)
        {
            MoveCameraXY(delta);
            if (OnMoveCamera != null)
            {
                OnMoveCamera(true);
            }
        }
        else if (GameApp.GameWorld.IsPlayersTown)
        {
            OnChoisedFacilityFollowToMousePosition();
        }
    }

    /// <summary>
    /// The delta is already in orthographic-size units; MoveCameraZ scales it by 0.7 and clamps the
    /// result.
    /// </summary>
    public void OnPressDouble(float delta)
    {
        MoveCameraZ(delta);
    }

    /// <summary>
    /// Reports that the camera stopped, unless a glide is still running; the glide reports its own
    /// end.
    /// </summary>
    public void OnPressDoubleUp()
    {
        if (OnMoveCamera != null && !mUnderInertia)
        {
            OnMoveCamera(false);
        }
    }

    /// <summary>
    /// 操作了其他建筑外的东西
    /// </summary>
    private void OnlickOther()
    {
        // Outside Build mode, a tap on empty scene saves or resets the selection, and free rooms
        // are highlighted if Arrows was open. isOpenArrow is read first because
        // OnSaveFacilityNewLocation closes Arrows.
        if (!IsBuild)
        {
            bool isOpenArrow = GameApp.GameGui.IsOpenUi(EUiPanel.Arrows);
            OnSaveFacilityNewLocation();
            if (isOpenArrow)
            {
                ShowFreeRooms();
            }
        }
    }

    #region 操作合集
    /// <summary>
    /// 镜头XY轴移动
    /// </summary>
    /// <param name="disZ"></param>
    private void MoveCameraXY(Vector2 delta)
    {
        //镜头到xy面 向量距离
        Vector3 dis = Camera.main.ScreenToWorldPoint(delta) - Camera.main.ScreenToWorldPoint(Vector3.zero);
        // The pixel delta becomes a world offset, which is stored as the inertia velocity and
        // subtracted from the camera position. A drag to the right therefore moves the camera
        // left, and the scene follows the finger.
        mInertiaVelocity = new Vector3(dis.x, dis.y, 0f);

        Vector3 pos = Camera.main.transform.position - mInertiaVelocity;
        // The bounds widen as the view zooms in: bili is 0 at size 25 and 1 at size 80. At 80, x
        // stays in [-10, columns*Width + Width] and y in [0, rows*Height + 40]. At 25 the ranges
        // grow to [-70, columns*Width + Width + 40] and [-40, rows*Height + 80].
        float bili = (Camera.main.orthographicSize - 25) / 55f;
        int TownRows = GameApp.GameWorld.PlayerTown.RowsNumber;
        int TownColumns = GameApp.GameWorld.PlayerTown.ColumnsNumber;
        float xp = -10 - 60 * (1 - bili);
        float xl = TownColumns * GridManager.Width + GridManager.Width + 40 * (1 - bili);
        float yp = -40 + 40 * bili;
        float yl = TownRows * GridManager.Height + 40 + (1 - bili) * 40;
        if (pos.x > xl)
        {
            pos.x = xl;
        }
        else if (pos.x < xp)
        {
            pos.x = xp;
        }

        if (pos.y > yl)
        {
            pos.y = yl;
        }
        else if (pos.y < yp)
        {
            pos.y = yp;
        }
        // The background gets the clamped offset actually applied, so at a bound it stops moving
        // along with the camera.
        Vector3 dpos = pos - Camera.main.transform.position;
        Camera.main.transform.position = pos;
        //移动背景
        GameApp.GameWorld.CurrentTown.MoveBackGround(dpos);
    }
    /// <summary>
    /// Same clamping as MoveCameraXY, applied to one glide step without changing mInertiaVelocity.
    /// It does nothing before the player town exists.
    /// </summary>
    private void MoveCameraXYInertia(Vector3 delta)
    {
        if (GameApp.GameWorld.PlayerTown == null)
        {
            return;
        }
        Vector3 pos = Camera.main.transform.position - delta;
        float bili = (Camera.main.orthographicSize - 25) / 55f;
        int TownRows = GameApp.GameWorld.PlayerTown.RowsNumber;
        int TownColumns = GameApp.GameWorld.PlayerTown.ColumnsNumber;
        float xp = -10 - 60 * (1 - bili);
        float xl = TownColumns * GridManager.Width + GridManager.Width + 40 * (1 - bili);
        float yp = -40 + 40 * bili;
        float yl = TownRows * GridManager.Height + 40 + (1 - bili) * 40;
        if (pos.x > xl)
        {
            pos.x = xl;
        }
        else if (pos.x < xp)
        {
            pos.x = xp;
        }

        if (pos.y > yl)
        {
            pos.y = yl;
        }
        else if (pos.y < yp)
        {
            pos.y = yp;
        }
        Vector3 dpos = pos - Camera.main.transform.position;
        Camera.main.transform.position = pos;
        //移动背景
        GameApp.GameWorld.CurrentTown.MoveBackGround(dpos);
    }
    /// <summary>
    /// 镜头远近移动
    /// </summary>
    /// <param name="disZ"></param>
    private void MoveCameraZ( float delta )
    {
        // Example: size 50 with delta -10 becomes 43. The result is held between 25 and 85.
        Camera.main.orthographicSize += delta * 0.7f;
        if (Camera.main.orthographicSize > 85)
        {
            Camera.main.orthographicSize = 85;
        }
        else if (Camera.main.orthographicSize < 25)
        {
            Camera.main.orthographicSize = 25;
        }
    }
    /// <summary>
    /// 停止镜头惯性 
    /// </summary>
    public void StopMoveCameraInertia()
    {
        // Stops the glide without sending OnMoveCamera(false).
        mUnderInertia = false;
        mInertiaTimeLeft = 0;
    }

    /// <summary>
    /// camera移动到选中的建筑
    /// </summary>
    public void MoveCameraToChoiseFacility(Facility facility)
    {
        if (facility != null)
        {
            if (OnMoveCamera != null)
            {
                OnMoveCamera(true);
            }
            // Size and position tween over 0.5 s to size 50, centred on the building, keeping the
            // camera's z. The background is shifted by the whole offset at once instead of
            // following the tween.
            TweenOrthoSize.Begin(Camera.main.gameObject, 0.5f, 50);
            float x = facility.GameObject.transform.position.x;
            float y = facility.GameObject.transform.position.y;
            Vector3 to = new Vector3(x, y, Camera.main.transform.position.z);
            TweenPosition.Begin(Camera.main.gameObject, 0.5f, to);
            GameApp.GameWorld.CurrentTown.MoveBackGround(to - Camera.main.transform.position);
        }
    }
    /// <summary>
    /// 设置被选中的建筑
    /// </summary>
    /// <param name="go"></param>
    public void SetCholiseFacility(Facility facility)
    {
        // An earlier selection is released first, so its materials and range indicator are
        // restored before the new facility's are recorded.
        if (ChoisedFacility != null)
        {
            RemoveChoiseFacility();
        }
        ClickRowsDiff = 0;
        ChoisedFacility = facility;
        SaveChoiseFacilityShader(ChoisedFacility);

        //守卫龙巢镜头上移
        if (ChoisedFacility.FacilityTemplate.BuildType != EBuildingType.DragonLair)
        {
            // Except for a DragonLair, both the facility's Position and its GameObject are shifted
            // 450 toward negative z, the side where SetDefaultCameraPosition places the camera at
            // z -700.
            Vector3 position = ChoisedFacility.Position.position;
            position = new Vector3(position.x, position.y, position.z - 450);
            ChoisedFacility.SetPosition(position);
            Vector3 vector3 = ChoisedFacility.GameObject.transform.position;
            ChoisedFacility.GameObject.transform.position = new Vector3(vector3.x, vector3.y, vector3.z - 450);
        }
        IsCanMoveNow = true;
        // ChoisedLocation starts at the facility's own cell, so an immediate save leaves the
        // facility in place.
        ChoisedLocation = new FacilityLocation(facility.LocationRows, facility.LocationColumns);
    }

    /// <summary>
    /// 点击选中建筑
    /// </summary>
    /// <param name="pos"></param>
    private void OnChoiseFacility()
    {
        // Selects the layer 8 object under the pointer, looking past the current selection when
        // that is hit first. Tapping the already selected building does nothing.
        GameObject go = RayCastWithOutChoisedLocation(8);
        if (go != null)
        {
            if (ChoisedFacility != null && go == ChoisedFacility.GameObject)
            {
                return;
            }
            Facility facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go);
            if (facility != null)
            {
                // 如果有之前选中建筑 。先恢复移动到的地方
                OnSaveFacilityNewLocation();
                SetCholiseFacility(facility);
                // The guide is told of building clicks while mIsLoadOver is false. Its click guide
                // plays for built buildings (level above 0) in the player's town.
                if (!NGController.mIsLoadOver && facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
                {
                    GameApp.msInstance.GetNGController().CheckLoadNode(NG.LoadType.BuildingClick, facility.FacilityTemplate.BuildType, facility.FacilityTemplate.Level);
                }
                if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building && facility.FacilityTemplate.Level > 0 && GameApp.GameWorld.IsPlayersTown)
                {
                    GameApp.msInstance.GetNGController().PlayClickBuildingGuide(facility.FacilityTemplate.BuildType);
                }
                // The column offset is taken from the current pointer, so a drag that follows
                // keeps the grab point.
                SetClickRowsDiff();
                ChoisedFacility.ClearRoomId();
                IsCanMoveNow = true;
                // During formation editing, only Arrows opens; BuildFunction stays closed.
                if (!IsEdit)
                {
                    this.OpenUI(EUiPanel.BuildFunction);
                }
                this.OpenUI(EUiPanel.Arrows);
                ShowRange(facility);
                facility.PlayClickAnimation();
                facility.PlayClickSound();
            }
        }
        else
        {
            OnSaveFacilityNewLocation();
        }
    }

    /// <summary>
    /// Selects a facility without a tap. The previous selection is saved or reset, the panels open
    /// with Arrows reopened, and the facility's current cell is saved at once. Null does nothing.
    /// </summary>
    public void SetCholiseFacilityActive(Facility facility)
    {
        if ( facility == null )
        {
            return;
        }

        OnSaveFacilityNewLocation();
        SetCholiseFacility(facility);
        IsCanMoveNow = true;
        this.OpenUI(EUiPanel.BuildFunction);
        this.ReOpen(EUiPanel.Arrows);
        ShowRange(facility);
        ChoisedFacility.SaveLocation(ChoisedLocation);
    }

    /// <summary>
    /// 操作了其他,保存建筑位置
    /// </summary>
    public void OnSaveFacilityNewLocation()
    {
        // Ends the current selection according to the mode. Build discards the virtual building.
        // Edit saves a movable formation, removes one that sits in a cleared area, or resets it.
        // Normal saves when IsCanMoveNow is true and resets otherwise. BuildFunction and Arrows
        // are then closed if either is open.
        if (IsBuild)
        {
            if (ChoisedFacility != null && ChoisedFacility.GameObject != null)
            {
                GameObject.Destroy(ChoisedFacility.GameObject);
                CancelVirtualBuilding();
            }
        }
        else if (IsEdit)
        {
            if (ChoisedFacility != null)
            {
                if (IsCanMoveNow)
                {
                    ChoisedFacility.SaveLocationInEdit(ChoisedLocation);
                    RemoveChoiseFacility();
                }
                else if (ChoisedFacility.IsInClearedLocation())
                {
                    // 符阵移动到被清理区域 
                    // 放置失败
                    RemoveFormation();
                }
                else
                {
                    ReduceLocationChoiseFacilitys();
                }
            }
        }
        else
        {
            if (IsCanMoveNow)
            {
                SaveChoiseFacilitysLocation(ChoisedLocation);
            }
            else
            {
                ReduceLocationChoiseFacilitys();
            }
        }
        if (GameApp.GameGui.IsOpenUi(EUiPanel.Arrows) || GameApp.GameGui.IsOpenUi(EUiPanel.BuildFunction))
        {
            CloseUI(EUiPanel.BuildFunction);
            CloseUI(EUiPanel.Arrows);
        }
    }

    /// <summary>
    /// 复位当前选中建筑位置
    /// </summary>
    public void ReduceLocationChoiseFacilitys()
    {
        if (ChoisedFacility != null)
        {
            ChoisedFacility.ReduceLocation();
        }
        RemoveChoiseFacility();
    }
    /// <summary>
    /// 让选中建筑跟随手指
    /// </summary>
    /// <param name="pos"></param>
    private void OnChoisedFacilityFollowToMousePosition()
    {
        // Snaps the selected facility to the grid cell under the pointer, which is projected at
        // the camera's depth.
        if (ChoisedFacility != null)
        {
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.localPosition.z));
            // Negative positions are floored. Example: x at 2.5 widths gives (int)2.5 = 2, while
            // -0.5 widths gives (int)-0.5 = 0, minus 1 = -1. ClickRowsDiff is then subtracted to
            // keep the grab offset.
            int CloumnIndex = (int)(worldPos.x / GridManager.Width) - (worldPos.x < 0 ? 1 : 0) - ClickRowsDiff;
            int RowIndex = (int)(worldPos.y / GridManager.Height) - (worldPos.y < 0 ? 1 : 0);
            ChoisedLocation = new FacilityLocation(RowIndex, CloumnIndex);
            int x = CloumnIndex * GridManager.Width;
            int y = RowIndex * GridManager.Height;
            // The cell is placed at z -450 and the object is moved a further -450, matching the z
            // shift applied in SetCholiseFacility.
            Vector3 itempos = new Vector3(x, y, -450f);
            ChoisedFacility.SetPosition(itempos);
            ChoisedFacility.GameObject.transform.position += new Vector3(0f, 0f, -450f);

            // The town decides whether the new cell is allowed. InputCheck turns a change of this
            // flag into the green or red tint.
            IsCanMoveNow = GameApp.GameWorld.CurrentTown.IsCanMoveToNewLocation(ChoisedFacility, ChoisedLocation);
            if (mRangeObject != null)
            {
                // The range indicator is hidden over cells without a room and follows the building
                // otherwise.
                if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(RowIndex, CloumnIndex) == null)
                {
                    mRangeObject.SetActive(false);
                }
                else
                {
                    mRangeObject.SetActive(true);
                    MoveRange(ChoisedFacility);
                }
            }
        }
    }

    /// <summary>
    /// 刷新当前选中建筑的状态
    /// </summary>
    public void RefreshIsCanMoveChoiseFacility()
    {
        // Needs a selected virtual building. The town proposes a place for its template: with one,
        // the building is saved there and checked; without one, the virtual building is discarded
        // and Build mode ends.
        FacilityLocation location = GameApp.GameWorld.PlayerTown.GetVirtualBuildingBirthLocation(ChoisedFacility.FacilityTemplate);
        if (location != null)
        {
            ChoisedFacility.SaveLocation(location);
            ChoisedLocation = location;
            IsCanMoveNow = GameApp.GameWorld.PlayerTown.IsCanMoveToNewLocation(ChoisedFacility, ChoisedLocation);
        }
        else
        {
            GameObject.Destroy(ChoisedFacility.GameObject);
            CancelVirtualBuilding();

        }
    }

    /// <summary>
    /// 设置点击点与选中建筑的
    /// </summary>
    private void SetClickRowsDiff()
    {
        // Example: with the pointer at 7.3 widths and the facility in column 5, the offset is 2,
        // so later drags use the pointer's column minus 2.
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.localPosition.z));
        ClickRowsDiff = (int)(worldPos.x / GridManager.Width) - ChoisedFacility.LocationColumns;
    }
    /// <summary>
    /// 移除当前选中建筑
    /// </summary>
    public void RemoveChoiseFacility()
    {
        // Materials are restored before ChoisedFacility is cleared, because
        // BackChoiseFacilityShader does nothing once it is null. The location and the range
        // indicator are cleared along with it.
        if (ChoisedFacility != null)
        {
            BackChoiseFacilityShader();
            ChoisedFacility = null;
            ChoisedLocation = null;
            HiddenRange();
        }
    }
    /// <summary>
    /// 保存当前建筑位置
    /// </summary>
    /// <param name="newLocation"></param>
    private void SaveChoiseFacilitysLocation(FacilityLocation newLocation)
    {
        if (ChoisedFacility != null)
        {
            ChoisedFacility.SaveLocation(newLocation);
        }
        RemoveChoiseFacility();
    }

    /// <summary>
    /// 设置虚拟建筑为当前选中建筑
    /// </summary>
    /// <param name="facility"></param>
    public void SetVirtualBuildingToChoiseFacility(Facility facility)
    {
        // Starts placing a new building. The town cancels an earlier virtual building, the
        // facility is selected and Build mode entered, and the confirm and Arrows panels and the
        // range indicator appear. An open dungeon menu is swapped back for the main menu and its
        // dynamic panels, and the camera moves to the building.
        if (IsBuild)
        {
            GameApp.GameWorld.CurrentTown.CancelBuild();
        }
        SetCholiseFacility(facility);
        TownHandleState = HandleState.Build;
        this.OpenUI(EUiPanel.BuildOKorNo);
        this.OpenUI(EUiPanel.Arrows);
        ShowRange(facility);
        if (GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu))
        {
            GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            GameApp.GameGui.OpenDynamicPanel();
        }
        MoveCameraToChoiseFacility(facility);
    }
    /// <summary>
    /// 取消虚拟建筑
    /// </summary>
    public void CancelVirtualBuilding()
    {
        // Resets and releases the virtual building, returns to Normal mode and closes the
        // placement panels. The callers here destroy its GameObject before calling.
        ReduceLocationChoiseFacilitys();
        BackChoiseFacilityShader();
        ChoisedFacility = null;
        TownHandleState = HandleState.Normal;
        CloseUI(EUiPanel.BuildOKorNo);
        CloseUI(EUiPanel.Arrows);
        HiddenRange();
    }

    /// <summary>
    /// 放置符阵
    /// </summary>
    /// <param name="formation"></param>
    public void PlaceFormation(Facility facility)
    {
        // Selects a formation and snaps it to the pointer at once, which also computes
        // IsCanMoveNow. The tint is applied here because InputCheck reacts only to a change of
        // that flag.
        SetCholiseFacility(facility);
        ShowRange(facility);
        OnChoisedFacilityFollowToMousePosition();

        this.ChoisedFacility.ChoiseFacilityIsCanMoveShow(this.IsCanMoveNow);
        for (int i = 0; i < ChoiseFacilityBeforeSpriteRenderer.Count; i++)
        {
            SpriteRenderer render = ChoiseFacilityBeforeSpriteRenderer[i];
            render.color = IsCanMoveNow ? Color.green : Color.red;
        }

        // Arrows is closed and opened again, so it opens for this facility even when it was
        // already open.
        GameApp.GameGui.CloseUI(EUiPanel.Arrows);
        GameApp.GameGui.OpenUI(EUiPanel.Arrows);
        MoveType = EMoveType.Facility;
    }

    /// <summary>
    /// 移除符阵
    /// </summary>
    public void RemoveFormation()
    {
        // Takes the selected formation off the grid and out of the Formation panel, hides its
        // object, releases it and announces the layout change. The object is hidden before the
        // release because the release clears ChoisedFacility.
        if (ChoisedFacility == null)
        {
            return;
        }
        ChoisedFacility.ClearRoomId();
        ChoisedFacility.ClearLocation();
        FormationController uiFormation = (FormationController)GameApp.GameGui.GetUI(EUiPanel.Formation);
        uiFormation.Remove(ChoisedFacility);
        this.ChoisedFacility.GameObject.SetActive(false);
        RemoveChoiseFacility();
        GlobalEvent.DispatchTownLayoutChanged();
        GameApp.GameGui.CloseUI(EUiPanel.Arrows);
    }
    #endregion
    #region 射线检测
    /// <summary>
    /// 获取手指点击到的建筑 不包括当前选中到的建筑
    /// </summary>
    /// <returns></returns>
    private GameObject RayCastWithOutChoisedLocation(int layer)
    {
        // Takes a layer index, not a mask. All hits within 1000 units are gathered; when there are
        // two or more and the first is the selected facility, the second is returned, so a tap can
        // reach a building behind the selection.
        LayerMask mask = 1 << layer;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits = Physics.RaycastAll(ray, 1000f, mask.value);
        if (hits != null)
        {
            if (hits.Length > 1)
            {
                if (ChoisedFacility != null && hits[0].collider.gameObject == ChoisedFacility.GameObject)
                {
                    return hits[1].collider.gameObject;
                }
                else
                {
                    return hits[0].collider.gameObject;
                }
            }
            else if (hits.Length > 0)
            {
                return hits[0].collider.gameObject;
            }
        }
        return null;
    }
    private GameObject RayCastALL(int layer)
    {
        // Casts one ray of 1000 units on the single layer given by index and returns the
        // collider's object, or null.
        LayerMask magicBeanMask = 1 << layer;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 1000f, magicBeanMask.value))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
    /// <summary>
    /// 射线cast
    /// </summary>
    /// <param name="layerMask"></param>
    /// <returns></returns>
    private GameObject Raycast(int layerMask)
    {
        // Like RayCastALL, but takes a ready bit mask, so several layers can be probed at once.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 1000f, layerMask))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
    #endregion
    #region 建筑被选中时的材质
    private Dictionary<MeshRenderer, Material[]> ChoiseFacilityBeforeMaterial = new Dictionary<MeshRenderer, Material[]>();
    private List<SpriteRenderer> ChoiseFacilityBeforeSpriteRenderer = new List<SpriteRenderer>();
    /// <summary>
    /// 被选中后 建筑的材质球改变
    /// </summary>
    /// <param name="facility"></param>
    public void SaveChoiseFacilityShader(Facility facility)
    {
        // A DragonLair is never highlighted. Every child SpriteRenderer is recorded and tinted
        // green. Every child MeshRenderer gets the shared highlight material appended after its
        // own, so two materials become three, and its original array is kept for
        // BackChoiseFacilityShader.
        if (facility.FacilityTemplate.BuildType == EBuildingType.DragonLair)
        {
            return;
        }
        SpriteRenderer[] arraySpriteRenderer = facility.GameObject.transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in arraySpriteRenderer)
        {
            ChoiseFacilityBeforeSpriteRenderer.Add(spriteRenderer);
            spriteRenderer.color = Color.green;
        }
        ChoiseFacilityBeforeMaterial.Clear();
        MeshRenderer[] arrayMeshRenderer = facility.GameObject.transform.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < arrayMeshRenderer.Length; i++)
        {
            Material[] materials = arrayMeshRenderer[i].sharedMaterials;
            Material[] highlighted = new Material[materials.Length + 1];
            for (int j = 0; j < materials.Length; j++)
            {
                highlighted[j] = materials[j];
            }
            highlighted[materials.Length] = MaterialFacilityChoised;
            arrayMeshRenderer[i].materials = highlighted;
            ChoiseFacilityBeforeMaterial.Add(arrayMeshRenderer[i], materials);
        }
    }
    /// <summary>
    /// 建筑返回为不被选中
    /// </summary>
    public void BackChoiseFacilityShader()
    {
        // Restores only while a selection exists. Sprites go back to white, their shared
        // material's color included, and each mesh that still exists gets its saved materials
        // back. Both records are then emptied.
        if (ChoisedFacility != null)
        {
            foreach (SpriteRenderer spriteRenderer in ChoiseFacilityBeforeSpriteRenderer)
            {
                spriteRenderer.sharedMaterial.color = Color.white;
                spriteRenderer.color = Color.white;
            }
            ChoiseFacilityBeforeSpriteRenderer.Clear();

            foreach (MeshRenderer key in ChoiseFacilityBeforeMaterial.Keys)
            {
                if (key != null)
                {
                    key.sharedMaterials = ChoiseFacilityBeforeMaterial[key];
                }
            }
            ChoiseFacilityBeforeMaterial.Clear();
        }
    }
    #endregion

    #region 显示攻击范围
    /// <summary>
    /// 显示选中建筑范围
    /// </summary>
    public void ShowChoiseFacilityRange()
    {
        if (ChoisedFacility == null)
        {
            return;
        }
        ShowRange(ChoisedFacility);
    }

    #region 各种范围
    /// <summary>
    /// 显示范围
    /// 多态，先显示基础的范围，如果等级高，则显示范围高的
    /// </summary>
    /// <param name="facility"></param>
    private void ShowRange(Facility facility)
    {
        // Destroys any earlier indicator first, so at most one exists at a time. A facility
        // without an attack template shows nothing. mRangeType is assigned only for the attack
        // types listed below, and MoveRange reads it later.
        HiddenRange();
        if (facility.FacilityTemplate.AttackTemplate != null)
        {
            switch (facility.FacilityTemplate.AttackTemplate.AttackType)
            {
                case (int)EBuildingAttackType.SingleGr:
                case (int)EBuildingAttackType.GroupGr:
                case (int)EBuildingAttackType.SingleAi:
                case (int)EBuildingAttackType.HeroSingleGr:
                case (int)EBuildingAttackType.HeroGroupGr:
                case (int)EBuildingAttackType.SingleGrMax:
                case (int)EBuildingAttackType.MaxHpGroupGR:
                case (int)EBuildingAttackType.SingleGrUp:
                    mRangeType = ERangeType.Circle;
                    break;
                case (int)EBuildingAttackType.Lightning:
                    mRangeType = ERangeType.Path;
                    break;
                case (int)EBuildingAttackType.OneRoom:
                case (int)EBuildingAttackType.RoomDecay:
                case (int)EBuildingAttackType.Auras:
                case (int)EBuildingAttackType.HeroArea:
                case (int)EBuildingAttackType.HeroAura:
                    mRangeType = ERangeType.Room;
                    break;
                case (int)EBuildingAttackType.Horivontal:
                    mRangeType = ERangeType.SpecifyDirection;
                    break;
            }
            switch (mRangeType)
            {
                case ERangeType.Circle:
                case ERangeType.Path:
                    ShowRangeCircle(facility);
                    break;
                case ERangeType.Room:
                    //位置在RangeY.y
                    mRangeObject = GameApp.InstantiatePrefab("Effect/Prefabs/Facilityrange");
                    mRangeObject.transform.FindChild("Facilityrange4").gameObject.SetActive(true);
                    // The room indicator covers the room holding the facility's cell and stays
                    // hidden when there is no room there.
                    Room rooms = GameApp.GameWorld.CurrentTown.GetRoomByLocation(facility.LocationRows, facility.LocationColumns);
                    if (rooms != null)
                    {
                        mRangeObject.transform.position = rooms.Position;
                        mRangeObject.transform.position += RangeY;
                        mRangeObject.SetActive(true);
                    }
                    else {
                        mRangeObject.SetActive(false);
                    }
                    break;
                case ERangeType.SpecifyDirection:
                    // The direction comes from the template's "SpecifyDirection" string;
                    // Enum.Parse throws when it names no ESpecifyDirection member. Only None and
                    // Horizontal draw an indicator.
                    string attackParam = facility.FacilityTemplate.AttackTemplate.AttackParamTable.String("SpecifyDirection");
                    ESpecifyDirection direaction = (ESpecifyDirection)Enum.Parse(typeof(ESpecifyDirection), attackParam);
                    switch (direaction)
                    {
                        case ESpecifyDirection.None:
                            ShowRangeCircle(facility);
                            break;
                        case ESpecifyDirection.Horizontal:
                            ShowHorizontal(facility);
                            break;
                        case ESpecifyDirection.Vertical:
                            break;
                        case ESpecifyDirection.LeftHand:
                            break;
                        case ESpecifyDirection.RightHand:
                            break;
                    }
                    break;
            }
            if (mRangeObject != null)
            {
                // Every indicator that was created gets a GradCubage component.
                mRangeObject.AddComponent<GradCubage>();
            }
        }
    }
    /// <summary>
    /// 显示圆形范围
    /// </summary>
    /// <param name="facility"></param>
    private void ShowRangeCircle(Facility facility)
    {
        // Draws the outer ring for Range, raised by RangeY except for an Autoballista building,
        // plus an inner disc for CloseRange when it is above 0. A tech recorded for this facility
        // adds its Range, and its MinRange replaces CloseRange when it is above 0 and below the
        // total range.
        if (facility.FacilityTemplate.Range > 0)
        {
            mRangeObject = GameApp.InstantiatePrefab("Effect/Prefabs/Facilityrange");
            mRangeObject.transform.position = facility.GameObject.transform.position;
            if (facility.FacilityTemplate.FacilityCase != EFacilityCase.Building || facility.FacilityTemplate.BuildType != EBuildingType.Autoballista)
            {
                mRangeObject.transform.position = mRangeObject.transform.position + RangeY;
            }
            
            //圆环显示大最大攻击范围，实心圈显示最小攻击范围
            GameObject objectFacilityrange2 = mRangeObject.transform.FindChild("Facilityrange2").gameObject;
            GameObject objectFacilityrange3 = mRangeObject.transform.FindChild("Facilityrange3").gameObject;
            objectFacilityrange2.SetActive(true);

            float Range = facility.FacilityTemplate.Range;
            TechTemplate effectTech = null;

            // The tech is looked up through the facility's town by FacilityId; without a town or a
            // tech, only the template values are used.
            if (facility.mTown != null && facility.mTown.mBuildingTechs.ContainsKey(facility.FacilityId)) {
                Tech itemTech = facility.mTown.mBuildingTechs[facility.FacilityId];
                effectTech = itemTech.GetTechTemplateUse();
            }

            if (effectTech != null) {
                Range = Range + effectTech.Range;
            }
            // The ring's prefab scale is multiplied by range / 5. Example: Range 20 plus a tech
            // bonus of 5 gives 25 / 5 = 5 times the prefab's size.
            float Rangescale2 = Range / 5;
            objectFacilityrange2.transform.localScale = new Vector3(objectFacilityrange2.transform.localScale.x * Rangescale2, objectFacilityrange2.transform.localScale.y * Rangescale2, objectFacilityrange2.transform.localScale.z * Rangescale2);
            //显示最小范围
            if (facility.FacilityTemplate.CloseRange > 0)
            {
                float CloseRange = facility.FacilityTemplate.CloseRange;
                if (effectTech != null) {
                    if (effectTech.MinRange > 0 && effectTech.MinRange < Range)
                        CloseRange = effectTech.MinRange;
                }
                objectFacilityrange3.SetActive(true);
                // Example: CloseRange 10, with no tech minimum in use, scales the disc by 2.
                Rangescale2 = CloseRange / 5;
                objectFacilityrange3.transform.localScale = new Vector3(objectFacilityrange3.transform.localScale.x * Rangescale2, objectFacilityrange3.transform.localScale.y * Rangescale2, objectFacilityrange3.transform.localScale.z * Rangescale2);
            }
        }
    }
    private void ShowHorizontal(Facility facility)
    {
        if (facility.FacilityTemplate.Range > 0)
        {
            // Draws a horizontal band across the facility's row, Range to each side of the
            // building, clipped to the left edge of the row's first room and the right edge of its
            // last. Example: building at x 100, Range 30, rooms spanning 60 to 200: the ends are
            // 70 and 130, and the middle bar is scaled by (130 - 70 - 10) / 10 = 5.
            int TownColumns = GameApp.GameWorld.CurrentTown.ColumnsNumber;
            mRangeObject = GameApp.InstantiatePrefab("Effect/Prefabs/Facilityrange");
            Vector3 Pos = facility.GameObject.transform.position;
            float PosMin = Pos.x - facility.FacilityTemplate.Range;
            float PosMax = Pos.x + facility.FacilityTemplate.Range;
            Room roomLeft = GameApp.GameWorld.CurrentTown.GetRoomByLocation(facility.LocationRows, 0);
            Room roomRight = GameApp.GameWorld.CurrentTown.GetRoomByLocation(facility.LocationRows, TownColumns - 1);
            if (roomLeft != null)
            {
                if (PosMin < roomLeft.PointLT.x)
                {
                    PosMin = roomLeft.PointLT.x;
                }
            }
            if (roomRight != null)
            {
                if (PosMax > roomRight.PointRT.x)
                {
                    PosMax = roomRight.PointRT.x;
                }
            }
            //缩放多少个格子
            float scal = (PosMax - PosMin - 5f - 5f) / 10f;
            GameObject objectFacilityrange5 = mRangeObject.transform.FindChild("Facilityrange5").gameObject;
            GameObject objectFacilityrange1 = mRangeObject.transform.FindChild("Facilityrange1").gameObject;
            GameObject objectFacilityrange6 = mRangeObject.transform.FindChild("Facilityrange6").gameObject;
            objectFacilityrange5.SetActive(true);
            objectFacilityrange1.SetActive(true);
            objectFacilityrange6.SetActive(true);

            // The middle bar's prefab width is saved so that MoveRange scales from it, not from an
            // already scaled bar.
            FacilityrangeMXScale = objectFacilityrange5.transform.localScale.x;
            objectFacilityrange5.transform.localScale = new Vector3(FacilityrangeMXScale * scal, objectFacilityrange5.transform.localScale.y, 1);

            // End caps are placed relative to the building's x. The middle bar starts 5 units
            // right of the left cap, leaving 5 units for each cap outside the bar.
            objectFacilityrange1.transform.localPosition = new Vector3(PosMin, 0, 0) - new Vector3(facility.GameObject.transform.position.x, 0, 0);
            objectFacilityrange6.transform.localPosition = new Vector3(PosMax, 0, 0) - new Vector3(facility.GameObject.transform.position.x, 0, 0);
            objectFacilityrange5.transform.localPosition = objectFacilityrange1.transform.localPosition + new Vector3(5f, 0, 0);
            mRangeObject.transform.position = facility.GameObject.transform.position;
            mRangeObject.transform.position = mRangeObject.transform.position + RangeZ;
        }
    }
    /// <summary>
    /// 移动范围显示
    /// </summary>
    private void MoveRange(Facility facility)
    {
        // Keeps the indicator with a dragged building according to mRangeType. Circles follow its
        // object, room indicators follow its Position, and the horizontal band is recomputed for
        // ChoisedLocation's row using the saved bar width.
        switch (mRangeType)
        {
            case ERangeType.Circle:
            case ERangeType.Path:
                if (mRangeObject != null)
                {
                    mRangeObject.transform.position = ChoisedFacility.GameObject.transform.position;
                    if (ChoisedFacility.FacilityTemplate.FacilityCase != EFacilityCase.Building || ChoisedFacility.FacilityTemplate.BuildType != EBuildingType.Autoballista)
                    {
                        mRangeObject.transform.position = mRangeObject.transform.position + RangeY;
                    }
                }
                break;
            case ERangeType.Room:
                if (mRangeObject != null)
                {
                    mRangeObject.transform.position = ChoisedFacility.Position.transform.position;
                    mRangeObject.transform.position += RangeY;
                }
                break;
            case ERangeType.SpecifyDirection:
                if (mRangeObject != null)
                {
                    int TownColumns = GameApp.GameWorld.CurrentTown.ColumnsNumber;
                    Vector3 Pos = ChoisedFacility.GameObject.transform.position;
                    float PosMin = Pos.x - facility.FacilityTemplate.Range;
                    float PosMax = Pos.x + facility.FacilityTemplate.Range;
                    Room roomLeft = GameApp.GameWorld.CurrentTown.GetRoomByLocation(ChoisedLocation.Rows, 0);
                    Room roomRight = GameApp.GameWorld.CurrentTown.GetRoomByLocation(ChoisedLocation.Rows, TownColumns - 1);
                    if (roomLeft != null && PosMin < roomLeft.PointLT.x)
                    {
                        PosMin = roomLeft.PointLT.x;
                    }
                    if (roomRight != null && PosMax > roomRight.PointRT.x)
                    {
                        PosMax = roomRight.PointRT.x;
                    }
                    //缩放多少个格子
                    float scal = (PosMax - PosMin - 5f - 5f) / 10f;
                    GameObject objectFacilityrange5 = mRangeObject.transform.FindChild("Facilityrange5").gameObject;
                    GameObject objectFacilityrange1 = mRangeObject.transform.FindChild("Facilityrange1").gameObject;
                    GameObject objectFacilityrange6 = mRangeObject.transform.FindChild("Facilityrange6").gameObject;
                    objectFacilityrange5.transform.localScale = new Vector3(FacilityrangeMXScale * scal, objectFacilityrange5.transform.localScale.y, 1);

                    objectFacilityrange1.transform.localPosition = new Vector3(PosMin, 0, 0) - new Vector3(facility.GameObject.transform.position.x, 0, 0);
                    objectFacilityrange6.transform.localPosition = new Vector3(PosMax, 0, 0) - new Vector3(facility.GameObject.transform.position.x, 0, 0);
                    objectFacilityrange5.transform.localPosition = objectFacilityrange1.transform.localPosition + new Vector3(5f, 0, 0);
                    mRangeObject.transform.position = facility.GameObject.transform.position;
                    mRangeObject.transform.position = mRangeObject.transform.position + RangeZ;
                    // The band is shown again only when both end rooms of the row exist.
                    if (roomLeft != null && roomRight != null)
                    {
                        mRangeObject.SetActive(true);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// 隐藏范围
    /// </summary>
    public void HiddenRange()
    {
        if (mRangeObject != null)
        {
            UnityEngine.Object.Destroy(mRangeObject);
            mRangeObject = null;
        }
    }
    #endregion
    #endregion
    #region CheckFreeRooms
    /// <summary>
    /// Markers created by ShowFreeRooms. InputCheck destroys them all once the first marker's
    /// animation has finished.
    /// </summary>
    private List<GameObject> mLatticegowList = new List<GameObject>();
    /// <summary>
    /// 显示空闲房间
    /// </summary>
    private void ShowFreeRooms()
    {
        // Places a marker with IsLoop off on each room that CanBornRooms(false) returns, and
        // ignores calls while earlier markers are still animating. With no rooms, the flag stays
        // off.
        if (!mIsCheckFreeRoomsAnimation)
        {
            List<Room> checkRooms = GameApp.GameWorld.CurrentTown.CanBornRooms(false);
            foreach (var item in checkRooms)
            {
                GameObject CanBorn = GameApp.InstantiatePrefab("Effect/Prefabs/Latticegow2");
                CanBorn.transform.position = item.Position;
                CanBorn.SetActive(true);
                Animator panelAnimator = CanBorn.GetComponentInChildren<Animator>();
                panelAnimator.SetBool("IsLoop", false);
                mLatticegowList.Add(CanBorn);
            }
            if (checkRooms.Count > 0)
            {
                mIsCheckFreeRoomsAnimation = true;
            }
        }
    }
    #endregion

    #region 可替换方法
    #region 3DTouch
    /// <summary>
    /// 仅用于IOS
    /// </summary>
    private bool mExcute3DTouch = false;
    private bool mOpenTouch = true;
	/// <summary>
	/// 初始化3D Touch
	/// </summary>
    private void InitIOS3dTouch()
    {
        Debug.Log("init 3d touch");
    }

    /// <summary>
    /// True from a press passing half the maximum force until its force falls back to about zero.
    /// </summary>
    private bool mStartTouching = false;

    private void OnIOS3dTouchHandler(float force, float maximumPossibleForce)
    {
        // Force is taken as a fraction of the maximum: 3 of a possible 6 gives 0.5, which does not
        // start a touch, since a start needs more than 0.5. A started touch ends when the fraction
        // drops to 0.0000001 or below, and that check runs before any panel check.
        float F = force / maximumPossibleForce;
        if (mStartTouching && F <= 0.0000001f) {
            mStartTouching = false;
            On3DTouchEnd();
            return;
        }
        // Starts are accepted only while MainMenu or Arrows is active. Over an NGUI collider, or
        // while the guide blocks clicks or rays, the player town's mLastHandleTime is refreshed
        // and nothing starts.
        if (GameApp.GameGui.ActiveUIPanel == EUiPanel.MainMenu
			|| GameApp.GameGui.ActiveUIPanel == EUiPanel.Arrows)
        {
            if (UICamera.lastHit.collider != null || !NGController.mIsCanClick || !NGController.CanRay)
            {
				if( GameApp.GameWorld.PlayerTown != null)
				    GameApp.GameWorld.mLastHandleTime = GameApp.GameSystemTime;
			
                return;
            }
            if (!mStartTouching && F > 0.5f)
            {
                mStartTouching = true;
                On3DTouchStart();
            }
            
        }
    }
    #endregion
    /// <summary>
    /// Sets mExcute3DTouch so the release does not select again. Then, outside battle, in the
    /// player's own town and with layer 8 allowed by the guide, it selects the pressed facility and
    /// opens the panel for its building type: training or magic preparation, research, monster
    /// station, hero throne preparation or the stationed hero, or building info. A building being
    /// upgraded opens nothing.
    /// </summary>
    public void On3DTouchStart()
    {
        Debug.Log("************** On3DTouch   Start");
        mExcute3DTouch = true;
        if (GameApp.BattleSystem.CurrentStage == null)
        {
            if (NGController.mIsNGing && NGController.mLayerDisabled.Contains(LayerMask.LayerToName(8)))
            {
                return;
            }
            if (!GameApp.GameWorld.IsPlayersTown) {
                return;
            }
            GameObject gameObject = RayCastALL(8);
            // The force press must be on the same object that the press-down probe hit.
            if (mClickBeforObject == gameObject && gameObject != null)
            {
                
                OnChoiseFacility();
                Facility facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mClickBeforObject);
                if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
                {
                    Building mBuilding = (Building)facility;
					if (mBuilding.IsUpgradingNow () || mBuilding.BuildingState == EBuildingState.Upgrade)
						return;
                    if (facility.FacilityTemplate.BuildType == EBuildingType.Barracks)
                    {
                        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Train, 0);
                    }
                    else if (facility.FacilityTemplate.BuildType == EBuildingType.MagicRoom)
                    {
                        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Magic, 0);
                    }
                    else if (facility.FacilityTemplate.BuildType == EBuildingType.Laboratory)
                    {
                        // The laboratory is read from ChoisedFacility, which OnChoiseFacility has
                        // just set or which already held it.
                        Laboratory mLaboratory = (Laboratory)GameApp.GameGui.ChoisedFacility;
                        if (mLaboratory.IsUpgradingNow())
                        {
                            return;
                        }
                        GameApp.GameGui.OpenUI(EUiPanel.Research);
                    }
                    else if (facility.FacilityTemplate.BuildType == EBuildingType.SentryRoom)
                    {
                        GameApp.GameGui.OpenUI(EUiPanel.MonsterStation);
                    }
                    else if (facility.FacilityTemplate.BuildType == EBuildingType.HeroThrone)
                    {
                        HeroThrone mHeroThrone = (HeroThrone)facility;
                        // A throne without a stationed hero opens preparation; with one, the Hero
                        // panel opens for that hero with Hidden set.
                        if (mHeroThrone.mStationHero == null) {
                            GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.HeroThrone, 0);
                        } else {
                            XTable attrParam = new XTable();
                            attrParam["Hidden"] = 1;
                            GameApp.GameGui.OpenUI(EUiPanel.Hero, attrParam, mHeroThrone.mStationHero);
                        }
                    }
                    else
                    {
                        XTable attribute = new XTable();
                        attribute["isUpgrade"] = false;
                        GameApp.GameGui.OpenUI(EUiPanel.BuildingInfo, attribute);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the flag so the next release can select normally.
    /// </summary>
    public void On3DTouchEnd() {
        Debug.Log("************** On3DTouch  End");
        mExcute3DTouch = false;
    }

	#endregion
	#endregion
}
