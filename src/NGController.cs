/*
 * Runs scripted NG step sequences. The coroutines Begin, ClickBegin and PveBegin walk a LoadNode's
 * nodes and each node's children, and hand each child's message dictionary to Update through the
 * single mMessage slot. Update performs the action named by the message's "Type" key and clears
 * the slot. When a step is not yet satisfied, Update returns early and leaves the slot set, so the
 * same step is tried again next frame while the coroutine stays blocked. After the last child, the
 * coroutine sets mIsRunOver, and the next Update with an empty slot saves progress to LocalSaved
 * and disables the component; StopAll ends a run at any point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class NGController : MonoBehaviour
{
    /// <summary>
    /// Guards InitNG so OnStart, the node count and the click delegate are set up only on the first
    /// call.
    /// </summary>
    bool mIsInit = false;
    Dictionary<string, GameObject> mGameObjects = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> mGameObjectsRuels = new Dictionary<string, GameObject>();
    /// <summary>
    /// Load sequences keyed by LoadId; when a run finishes, Update removes the entry for
    /// mCurrentLoadNode.
    /// </summary>
    Dictionary<int, NG.LoadNode> mLoadNodes = new Dictionary<int, NG.LoadNode>();
    Dictionary<int, NG.LoadNode> mClickNodes = new Dictionary<int, NG.LoadNode>();
    Dictionary<int, NG.LoadNode> mPveNodes = new Dictionary<int, NG.LoadNode>();
    /// <summary>
    /// The one pending step shared by the coroutines and Update. A coroutine only writes it after
    /// it has gone back to null, and Update only nulls it when the step completes, so at most one
    /// step is in flight at a time.
    /// </summary>
    Dictionary<string, object> mMessage;
    /// <summary>
    /// Phase of the current Click step: 0 means the button handler is not attached yet, 1 means
    /// waiting for the click, 2 means the click was seen and the step completes on the next frame.
    /// </summary>
    int mIsClick = 0;
    /// <summary>
    /// True while a non-looping clip started by a Play step is running, so the clip is started only
    /// once per step.
    /// </summary>
    bool mIsPlay = false;
    bool mIsRunOver = false;
    /// <summary>
    /// Checked by the NpcDefenseEnd and NpcAttackEnd waits, which reset the flag when they pass, so
    /// each raise releases only one wait.
    /// </summary>
    public bool mIsBattleDefenseEnd = false;
    public bool mIsBattleAttackEnd = false;
    /// <summary>
    /// Compared against the Click step's target in phase 1; a match moves the step to phase 2.
    /// </summary>
    public GameObject mClickGameObject = null;
    /// <summary>
    /// Written by OpenBuild steps.
    /// </summary>
    public EBuildType mBuildType = EBuildType.Train;
    /// <summary>
    /// Seconds spent holding a looping Play step; 0 marks the first frame, when the crossfade
    /// starts.
    /// </summary>
    float mAnimationLoopTime = 0;
    /// <summary>
    /// Written by OpenHero steps.
    /// </summary>
    public EHeroAttributeType mHeroAttributeType = EHeroAttributeType.Blood;
    /// <summary>
    /// Holds the scene loaded by a StartScene start step until that scene's play-over callback
    /// clears it.
    /// </summary>
    public StartScene mStartScene = null;
    public GameObject ObjStory;
    /// <summary>
    /// Created once in InitNG and then reused, so the Contains check in the Click step recognises a
    /// handler that is already attached and does not add it twice.
    /// </summary>
    private EventDelegate DelegateOnclick;
    NG.NodeType type;
    string[] objs;
    string obj;
    string animationName;
    string content;
    string tobj;
    NG.WaitType waitType;
    NG.StartType startType;
    bool boolValue;
    int intValue;
    /// <summary>
    /// Sequence being run by Begin; the end-of-run branch of Update reads its LoadId to save
    /// progress and to remove it from mLoadNodes.
    /// </summary>
    NG.LoadNode mCurrentLoadNode;
    NG.LoadNode mCurrentClickLoadNode;
    NG.LoadNode mCurrentPveLoadNode;
    /// <summary>
    /// Size of mLoadNodes as it stands right after OnStart in InitNG.
    /// </summary>
    int mLoadNodeCount;
    /// <summary>
    /// Raised by the start scene's play-over callback and consumed by the StartSceneOver wait.
    /// </summary>
    bool mIsStartOver = false;
    /// <summary>
    /// False after Start and set to true by the first InitNG call.
    /// </summary>
    public bool StartLateUpdate = false;

    int mCurrentPalaceLevel;
    bool mIsCanShowPalaceRule;
    Dictionary<int, string[]> mPalaceRules = new Dictionary<int, string[]>();

    NG.LoadNode loadNode;
    NG.LoadNode clickNode;
    NG.LoadNode pveNode;
    NG.Node node;

    /// <summary>
    /// Static wrapper over mCanRay; several paths below set it back to true when a run ends or a
    /// Click step needs input.
    /// </summary>
    public static bool CanRay {
        get { return mCanRay; }
        set { mCanRay = value; }
    }

    /// <summary>
    /// Resets the shared flags when the component starts: no sequence counts as running or finished
    /// loading, clicks and rays are allowed, and the born-position, hero and magic signals are
    /// cleared. It then calls FindStory.
    /// </summary>
    void Start()
    {
        mIsNGing = false;
        mIsLoadOver = false;
        mIsCanClick = true;
        mCanRay = true;
        mIsChangeBornPosition = false;
        mIsSendHero = false;
        mIsSendMagic = false;
        StartLateUpdate = false;
        FindStory();
    }

    /// <summary>
    /// Does its setup only on the first call and does nothing on later calls, so StartNG can call
    /// it every time it runs.
    /// </summary>
    public void InitNG()
    {
        if (!mIsInit)
        {
            Debug.Log("Init NG");
            OnStart();
            // The count is taken after OnStart has run, so it reflects whatever OnStart put into
            // mLoadNodes.
            mLoadNodeCount = mLoadNodes.Count;
            this.DelegateOnclick = new EventDelegate(this.OnClick);
            mIsInit = true;
            // Raised together with mIsInit, so it stays false until setup has happened.
            StartLateUpdate = true;
        }
    }

    /// <summary>
    /// Each call shows the story object and builds the palace rules, runs the one-time init, and
    /// turns off PVE ray hits when a PveLevelManager exists, then calls CheckLoadNode. Ray hits are
    /// turned back on when a run ends or StopAll runs.
    /// </summary>
    public void StartNG()
    {
		Debug.Log("StartNG");
        ObjStory.SetActive(true);
        InitPalaceRules();
        InitNG();
        if (GameApp.GuildSystem.PveLevelManager != null)
        {
            GameApp.GuildSystem.PveLevelManager.CloseRayHit();
        }
        CheckLoadNode();
    }

    /// <summary>
    /// Executes the pending step. A case that ends in break reaches the line that clears mMessage,
    /// which completes the step and frees the slot. A return leaves the message in place, so the
    /// step is evaluated again next frame and the posting coroutine keeps waiting. With no pending
    /// step, Update handles the end of a run or of loading.
    /// </summary>
    void Update()
    {
        if (mMessage != null)
        {
            NG.NodeType mType = (NG.NodeType)mMessage["Type"];
            switch (mType)
            {
                // Saves where Begin should resume. Begin posts Int as the LoadId and Int2 as the
                // next node index, so a Save inside node 4 of load 3 stores LNG 3 and NG 5, and
                // the next run starts from node 5.
                case NG.NodeType.Save:
                    {
                        int mLoadId = (int)mMessage["Int"];
                        int mChildId = (int)mMessage["Int2"];
                        LocalSaved.Instance.LNG = mLoadId;
                        LocalSaved.Instance.NG = mChildId;
                        LocalSaved.Instance.SavedFile();
                    }
                    break;
                // Empty names and objects that FindObj does not return are skipped without holding
                // the step. Show and the box cases follow the same pattern.
                case NG.NodeType.Hidden:
                    {
                        string[] objs = (string[])mMessage["Strs"];
                        for (int i = 0; i < objs.Length; i++)
                        {
                            if (objs[i].Length > 0)
                            {
                                GameObject mGameObject = FindObj(objs[i], false);
                                if (mGameObject != null)
                                {
                                    mGameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    break;
                case NG.NodeType.Show:
                    {
                        string[] objs = (string[])mMessage["Strs"];
                        for (int i = 0; i < objs.Length; i++)
                        {
                            if (objs[i].Length > 0)
                            {
                                GameObject mGameObject = FindObj(objs[i], false);
                                if (mGameObject != null)
                                {
                                    mGameObject.SetActive(true);
                                }
                            }
                        }
                    }
                    break;
                // A Click step spans at least three Update calls: one to hook the button, one or
                // more waiting for the click, and one to reset.
                case NG.NodeType.Click:
                    {
                        string obj = (string)mMessage["Str"];
                        GameObject mGameObject = FindObj(obj, false);
                        // While the target cannot be found, the phase stays 0 and the step is
                        // retried every frame.
                        if (mIsClick == 0)
                        {
                            if (mGameObject != null)
                            {
                                if (mGameObject.GetComponent<UIButton>() != null)
                                {
                                    // The handler is added only if it is not already present,
                                    // which depends on reusing the one delegate instance from
                                    // InitNG.
                                    if (!mGameObject.GetComponent<UIButton>().onClick.Contains(this.DelegateOnclick))
                                    {
                                        mGameObject.GetComponent<UIButton>().onClick.Add(this.DelegateOnclick);
                                    }

                                    // Only this exact path also gets the handler on continuous
                                    // clicks.
                                    if (obj.Equals("UI Root/UIPanel/Train/Window/Window1/TableMonster/1MonsterIcon(Clone)"))
                                    {
                                        mGameObject.GetComponent<UIButton>().onContinuousClick.Add(this.DelegateOnclick);
                                    }
                                }
                                // Rays are switched on so the player can reach the button while
                                // the step waits.
                                CanRay = true;

                                mIsClick = 1;
                            }
                            return;
                        }
                        else if (mIsClick == 1)
                        {
                            // Phase 1: the click counts once mClickGameObject is the same object
                            // as the target.
                            if (mClickGameObject != null && mClickGameObject == mGameObject)
                            {
                                mIsClick = 2;
                            }
                            // If the target has disappeared, the step goes back to phase 0 so it
                            // can find and hook the object again.
                            if (mIsClick == 1 && mGameObject == null)
                            {
                                mIsClick = 0;
                                return;
                            }
                            // A target named ButtonFinishNow also completes without a click once
                            // the current town's MonsterPopula reaches 10. At 9 or below the step
                            // keeps waiting.
                            if (mIsClick == 1 && mGameObject.name.Equals("ButtonFinishNow"))
                            {
                                if (GameApp.GameWorld.CurrentTown.MonsterPopula < 10)
                                {
                                    return;
                                }
                                mIsClick = 2;
                            }
                            return;
                        }
                        else if (mIsClick == 2)
                        {
                            // Phase 2 resets to 0 for the next Click step and falls through, so
                            // the step completes.
                            mIsClick = 0;
                        }
                    }
                    break;
                // Play holds the step until the animation is considered done. A missing object
                // completes the step at once.
                case NG.NodeType.Play:
                    {
                        string obj = (string)mMessage["Str"];
                        string animationName = (string)mMessage["Str2"];
                        GameObject mGameObject = FindObj(obj, false);
                        if (mGameObject != null)
                        {
                            Animation anim = mGameObject.GetComponent<Animation>();
                            // A looping clip is crossfaded once and then held for 0.5 seconds of
                            // accumulated frame time. At about 60 frames per second that is
                            // roughly 30 Update calls; the timer then resets and the step
                            // completes.
                            if (anim.GetClip(animationName).wrapMode == WrapMode.Loop)
                            {
                                if (mAnimationLoopTime == 0f)
                                {
                                    anim.CrossFade(animationName);
                                }
                                mAnimationLoopTime += Time.deltaTime;
                                if (mAnimationLoopTime >= 0.5f)
                                {
                                    mAnimationLoopTime = 0f;
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                // A non-looping clip is started on the first frame and the step is
                                // held until it stops playing. mIsPlay is then cleared for the
                                // next Play step.
                                if (!mIsPlay)
                                {
                                    anim.Play(animationName);
                                    mIsPlay = true;
                                    return;
                                }
                                else if (mIsPlay && !anim.IsPlaying(animationName))
                                {
                                    mIsPlay = false;
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                    break;
                // Sets the localisation key on the object's UILocalize; a missing object does not
                // hold the step.
                case NG.NodeType.Say:
                    {
                        string obj = (string)mMessage["Str"];
                        string content = (string)mMessage["Str2"];
                        GameObject mGameObject = FindObj(obj, false);
                        if (mGameObject != null)
                        {
                            mGameObject.GetComponent<UILocalize>().SetKey(content);
                        }
                    }
                    break;
                // Places one object over another: Vector is a position offset and Vector2 is Euler
                // rotation. While either object is missing, the step is held.
                case NG.NodeType.Move:
                    {
                        string obj = (string)mMessage["Str"];
                        string tobj = (string)mMessage["Str2"];
                        UnityEngine.Vector3 vector = (UnityEngine.Vector3)mMessage["Vector"];
                        UnityEngine.Vector3 vector2 = (UnityEngine.Vector3)mMessage["Vector2"];
                        GameObject mGameObject = FindObj(obj, false);
                        GameObject mToGameObject = FindObj(tobj, false);
                        if (mGameObject != null && mToGameObject != null)
                        {
                            // For a target on the PVE layer, its world position is projected
                            // through the PVE camera to screen space and then back into the UI
                            // camera's world space. The moved object keeps its own z so its depth
                            // does not change.
                            if (mToGameObject.layer == LayerMask.NameToLayer("PVE"))
                            {
                                Vector3 mPoint = PveLevelManager.Instances.mCamera.WorldToScreenPoint(mToGameObject.transform.position);
                                Vector3 mOPoint = GameGui.GameUICamera.ScreenToWorldPoint(mPoint);
                                Vector3 mPosition = new Vector3(mOPoint.x, mOPoint.y, mGameObject.transform.position.z);
                                mGameObject.transform.position = mPosition + vector;
                            }
                            else if (mToGameObject.layer == 8 || mToGameObject.layer == LayerMask.NameToLayer("VIP"))
                            {
                                // Targets on layer 8 or the VIP layer are converted the same way,
                                // but through Camera.main.
                                Vector3 mPoint = Camera.main.WorldToScreenPoint(mToGameObject.transform.position);
                                Vector3 mOPoint = GameGui.GameUICamera.ScreenToWorldPoint(mPoint);
                                Vector3 mPosition = new Vector3(mOPoint.x, mOPoint.y, mGameObject.transform.position.z);
                                mGameObject.transform.position = mPosition + vector;
                            }
                            else
                            {
                                // On any other layer, the target's world position is used directly
                                // with no camera conversion.
                                mGameObject.transform.position = mToGameObject.transform.position + vector;
                            }
                            // Local rotation is reset before Rotate, so Vector2 sets an absolute
                            // rotation instead of adding to the previous one.
                            mGameObject.transform.localRotation = UnityEngine.Quaternion.identity;
                            mGameObject.transform.Rotate(vector2);
                        }
                        else
                        {
                            return;
                        }
                    }
                    break;
                case NG.NodeType.MoveMainCamera:
                    {
                        // Int is cast to float for the orthographic size, so this step can set
                        // only whole-number sizes.
                        UnityEngine.Vector3 vector = (UnityEngine.Vector3)mMessage["Vector"];
                        int v = (int)mMessage["Int"];
                        Camera.main.transform.localPosition = vector;
                        Camera.main.orthographicSize = (float)v;
                    }
                    break;
                case NG.NodeType.TweenMainCamera:
                    {
                        // Float is the tween duration for both position and size, and Float2 is
                        // the target orthographic size. A negative Float2, such as -1, moves the
                        // camera without changing its size. The tweens run on their own, and the
                        // step completes immediately.
                        UnityEngine.Vector3 vector = (UnityEngine.Vector3)mMessage["Vector"];
                        float v = (float)mMessage["Float"];
                        float v2 = (float)mMessage["Float2"];
                        TweenPosition.Begin(Camera.main.gameObject, v, vector);
                        if (v2 >= 0)
                        {
                            TweenOrthoSize.Begin(Camera.main.gameObject, v, v2);
                        }
                    }
                    break;
                case NG.NodeType.OpenBox:
                    {
                        // Enables the BoxCollider on each named object that has one; CloseBox
                        // below disables them the same way.
                        string[] objs = (string[])mMessage["Strs"];
                        for (int i = 0; i < objs.Length; i++)
                        {
                            if (objs[i].Length > 0)
                            {
                                GameObject mGameObject = FindObj(objs[i], false);
                                if (mGameObject != null)
                                {
                                    BoxCollider box = mGameObject.GetComponent<BoxCollider>();
                                    if (box != null)
                                    {
                                        box.enabled = true;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case NG.NodeType.CloseBox:
                    {
                        string[] objs = (string[])mMessage["Strs"];
                        for (int i = 0; i < objs.Length; i++)
                        {
                            if (objs[i].Length > 0)
                            {
                                GameObject mGameObject = FindObj(objs[i], false);
                                if (mGameObject != null)
                                {
                                    BoxCollider box = mGameObject.GetComponent<BoxCollider>();
                                    if (box != null)
                                    {
                                        box.enabled = false;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Each wait case returns, holding the step, until its condition is met. A wait
                // type with no case here completes at once.
                case NG.NodeType.Wait:
                    {
                        NG.WaitType mGuildType = (NG.WaitType)mMessage["WaitType"];
                        switch (mGuildType)
                        {
                            case NG.WaitType.LoadingOk:
                                //根据loadingPanel进度条进度判断是否执行下一步
                                if (GameApp.ResLoader.Progress != 1f)
                                {
                                    Debug.Log(GameApp.ResLoader.Progress);
                                    return;
                                }
                                break;
                            // Holds until the account is registered and the player town exists and
                            // has finished initialising.
                            case NG.WaitType.CreateAccount:
                                if (!GameApp.AccountSystem.IsRegistered()
                                || (GameApp.GameWorld.PlayerTown == null || (GameApp.GameWorld.PlayerTown != null && !GameApp.GameWorld.PlayerTown.mIsInitOver)))
                                {
                                    return;
                                }
                                break;
                            // Passes once the current town's MonsterPopula is 8 or more.
                            case NG.WaitType.CreateMonster:
                                if (GameApp.GameWorld.CurrentTown.MonsterPopula < 8)
                                {
                                    return;
                                }
                                break;
                            // Counts queued units as well as live ones. For example, MonsterPopula
                            // 5 with one barracks queueing 2 and another queueing 1 and 1 gives 5
                            // + 4 = 9, so the wait passes.
                            case NG.WaitType.ProducingMonster:
                                int mProductedMonster = 0;
                                foreach (var v in GameApp.GameWorld.CurrentTown.Barracks)
                                {
                                    int m = 0;
                                    foreach (var vv in v.MonstersProducting.Values)
                                    {
                                        m = m + vv;
                                    }
                                    mProductedMonster += m;
                                }
                                if (GameApp.GameWorld.CurrentTown.MonsterPopula + mProductedMonster < 8)
                                {
                                    return;
                                }
                                break;
                            // The flag is reset when the wait passes, so a later NpcDefenseEnd
                            // wait needs a new battle end. The NpcAttackEnd case below works the
                            // same way.
                            case NG.WaitType.NpcDefenseEnd:
                                if (!mIsBattleDefenseEnd)
                                {
                                    return;
                                }
                                mIsBattleDefenseEnd = false;
                                break;
                            case NG.WaitType.NpcAttackEnd:
                                if (!mIsBattleAttackEnd)
                                {
                                    return;
                                }
                                mIsBattleAttackEnd = false;
                                break;
                            // Holds while the first expedition army has more than 7 entries and
                            // passes at 7 or fewer.
                            case NG.WaitType.SendMonster:
                                if (GameApp.GameWorld.PlayerTown.ExpeditionsArmy[0].Count > 7)
                                {
                                    return;
                                }
                                break;
                            // The flag is consumed on pass, like the battle-end flags.
                            case NG.WaitType.ChangeBornPosition:
                                if (!mIsChangeBornPosition)
                                {
                                    return;
                                }
                                mIsChangeBornPosition = false;
                                break;
                            // This flag is not reset here. The posting coroutine resets it just
                            // before posting the wait, so only an event after that moment counts.
                            // CreateMagic works the same way.
                            case NG.WaitType.SendHero:
                                if (!mIsSendHero)
                                {
                                    return;
                                }
                                break;
                            // Paired with the StartScene start step: its callback raises
                            // mIsStartOver, and this wait consumes it.
                            case NG.WaitType.StartSceneOver:
                                if (!mIsStartOver)
                                {
                                    return;
                                }
                                mIsStartOver = false;
                                break;
                            case NG.WaitType.CreateMagic:
                                if (!mIsSendMagic)
                                {
                                    return;
                                }
                                break;
                        }
                    }
                    break;
                // Start steps do their action in a single frame and always complete immediately.
                case NG.NodeType.Start:
                    {
                        NG.StartType mStartType = (NG.StartType)mMessage["StartType"];
                        switch (mStartType)
                        {
                            // The play-over callback raises mIsStartOver and drops the scene
                            // reference. A later StartSceneOver wait holds until that callback has
                            // run.
                            case NG.StartType.StartScene:
                                mStartScene = StartScene.LoadScene(false);
                                mStartScene.mActionPlayOver = () =>
                                {
                                    this.mIsStartOver = true;
                                    this.mStartScene = null;
                                };
                                this.mIsStartOver = false;
                                break;
                            case NG.StartType.InputName:
                                break;
                            // Opens the Curtain panel with a parameter table: BattleType 9, and
                            // BattleId and AutoSender taken from the step's Int and Str.
                            case NG.StartType.NGBattle:
                                XTable param = new XTable();
                                param["BattleType"] = 9;
                                param["BattleId"] = (int)mMessage["Int"];
                                param["AutoSender"] = (string)mMessage["Str"];
                                GameApp.GameGui.OpenUI(EUiPanel.Curtain, param);
                                break;
                            case NG.StartType.CanClick:
                                mIsCanClick = true;
                                break;
                            case NG.StartType.CannotClick:
                                mIsCanClick = false;
                                break;
                            case NG.StartType.ShowBornPosition:
                                GameApp.BattleSystem.Assist.ShowCanBornPosition();
                                break;
                            // Blocking and unblocking all clicks is done by opening and closing
                            // the BoxCollider panel.
                            case NG.StartType.CannotClickAll:
                                GameApp.GameGui.OpenUI(EUiPanel.BoxCollider);
                                break;
                            case NG.StartType.CanClickAll:
                                GameApp.GameGui.CloseUI(EUiPanel.BoxCollider);
                                break;
                            case NG.StartType.CanRay:
                                CanRay = true;
                                break;
                            case NG.StartType.CanNotRay:
                                CanRay = false;
                                break;
                            case NG.StartType.CanMoveCamera:
                                CanMoveCamera = true;
                                break;
                            case NG.StartType.CanNotMoveCamera:
                                CanMoveCamera = false;
                                break;
                        }
                    }
                    break;
                case NG.NodeType.OpenBuild:
                    {
                        mBuildType = (EBuildType)mMessage["EBuildType"];
                    }
                    break;
                case NG.NodeType.OpenHero:
                    {
                        mHeroAttributeType = (EHeroAttributeType)mMessage["EHeroAttributeType"];
                    }
                    break;
                // Turns the named object's UIScrollView on or off according to Bool; the step is
                // held while the object is missing.
                case NG.NodeType.OCScrollView:
                    {
                        string obj = (string)mMessage["Str"];
                        bool mBool = (bool)mMessage["Bool"];
                        GameObject mGameObject = FindObj(obj, false);
                        if (mGameObject == null)
                        {
                            return;
                        }
                        mGameObject.GetComponent<UIScrollView>().enabled = mBool;
                    }
                    break;
                // Bool true pauses the game and false resumes it.
                case NG.NodeType.BattlePause:
                    {
                        bool mBool = (bool)mMessage["Bool"];
                        if (mBool)
                        {
							GameApp.Pause();
                        }
                        else
                        {
							GameApp.Resume();
                        }
                    }
                    break;
                // Holds while the label's text parses as an integer that is at least Int. For
                // example, with Int 3, "5" holds and "2" passes. A label that does not parse, or
                // an object with no UILabel, passes at once; a missing object holds.
                case NG.NodeType.WaitLabel:
                    {
                        string obj = (string)mMessage["Str"];
                        int mInt = (int)mMessage["Int"];
                        GameObject mGameObject = FindObj(obj, false);
                        if (mGameObject == null)
                        {
                            return;
                        }
                        UILabel label = mGameObject.GetComponent<UILabel>();
                        if (label != null)
                        {
                            int res = 0;
                            if (int.TryParse(label.text, out res) && res >= mInt)
                            {
                                return;
                            }
                        }
                    }
                    break;
                // Turns PVE ray hits on; ClosePve below turns them off.
                case NG.NodeType.OpenPve:
                    GameApp.GuildSystem.PveLevelManager.StartRayHit();
                    break;
                case NG.NodeType.ClosePve:
                    GameApp.GuildSystem.PveLevelManager.CloseRayHit();
                    break;
                // LayerUsable removes the name from mLayerDisabled, and LayerDisabled adds it. The
                // Contains checks keep each name in the list at most once.
                case NG.NodeType.LayerUsable:
                    {
                        string obj = (string)mMessage["Str"];
                        if (mLayerDisabled.Contains(obj))
                        {
                            mLayerDisabled.Remove(obj);
                        }
                    }
                    break;
                case NG.NodeType.LayerDisabled:
                    {
                        string obj = (string)mMessage["Str"];
                        if (!mLayerDisabled.Contains(obj))
                        {
                            mLayerDisabled.Add(obj);
                        }
                    }
                    break;
                // Sets the object's local scale to Vector; the step is held while the object is
                // missing.
                case NG.NodeType.Translate:
                    {
                        string obj = (string)mMessage["Str"];
                        UnityEngine.Vector3 vector = (UnityEngine.Vector3)mMessage["Vector"];
                        GameObject mGameObject = FindObj(obj, false);
                        if (mGameObject == null)
                        {
                            return;
                        }
                        mGameObject.transform.localScale = vector;
						}
                    break;
                // Starts an alpha tween to Float2 over Float seconds and completes without waiting
                // for the tween to end.
                case NG.NodeType.AlphaSprite:
                    {
                        string obj = (string)mMessage["Str"];
                        float duration = (float)mMessage["Float"];
                        float endValue = (float)mMessage["Float2"];
                        GameObject mGameObject = FindObj(obj, false);
                        if (mGameObject == null)
                        {
                            return;
                        }
                        TweenAlpha.Begin(mGameObject, duration, endValue);
                }
                    break;
                // Str is the music name and Bool says whether it loops.
                case NG.NodeType.PlayMusic:
                    {
                        string obj = (string)mMessage["Str"];
                        bool loop = (bool)mMessage["Bool"];
                        GameApp.PlayMusic(obj, loop);
                }
                    break;
                case NG.NodeType.PlaySound:
                    {
                        string obj = (string)mMessage["Str"];
                        GameApp.PlaySound(obj);
                }
                    break;
                // Passes the level template id and star count from the step to NpcManager.
                case NG.NodeType.UpdatePveProcess:
                    {
                        int levelTemplateId = (int)mMessage["levelTemplateId"];
                        int star = (int)mMessage["star"];
                        NpcManager.Instance.UpdateProcess(levelTemplateId, star);
                    }
                    break;
			}
            // Reached only through break, so every step that returned earlier is still pending on
            // the next frame.
            mMessage = null;
        }
        else
        {
            // Runs once a coroutine has posted its last step and that step has been cleared.
            if (mIsRunOver)
            {
                mIsNGing = false;
                if (mCurrentLoadNode != null)
                {
                    // Only mCurrentLoadNode is used here. ClickBegin and PveBegin set their own
                    // current-node fields, not this one.
                    mLoadNodes.Remove(mCurrentLoadNode.LoadId);
                }
                CheckIsOver();
                if (mCurrentLoadNode != null)
                {
                    // Progress moves to the start of the next load. For example, finishing LoadId
                    // 3 saves LNG 4 and NG 0.
                    LocalSaved.Instance.LNG = mCurrentLoadNode.LoadId + 1;
                    LocalSaved.Instance.NG = 0;
                }
                LocalSaved.Instance.SavedFile();
                Debug.Log("RunOver :" + LocalSaved.Instance.LNG + "_" + LocalSaved.Instance.NG);
				ObjStory.SetActive(false);
                // Disabling the component stops Update, so this branch is not repeated. Begin
                // re-enables the component when a new run starts.
                this.enabled = false;
                
                CanRay = true;

                GameApp.GuildSystem.PveLevelManager.StartRayHit();
            }

            // Ends the whole sequence when loading is flagged as over. The node cache is cleared,
            // clicks and rays are restored, and the component is disabled.
            if (mIsLoadOver)
            {
                Debug.Log("newbie guide end !!!!!!!!!!!!!!!");
                ObjStory.SetActive(false);
                mGameObjects.Clear();
                mIsNGing = false;
                mIsCanClick = true;
                this.enabled = false;

                CanRay = true;

                GameApp.GuildSystem.PveLevelManager.StartRayHit();
            }
        }
    }

    /// <summary>
    /// Stops any running sequence coroutine and records progress as LNG 9, NG 0, wherever the run
    /// was. It then hides the guide objects and shuts down the same way the load-over branch does.
    /// </summary>
    public void StopAll()
    {
        StopAllCoroutines();

        LocalSaved.Instance.LNG = 9;
        LocalSaved.Instance.NG = 0;
        LocalSaved.Instance.SavedFile();
        // Drops the pending step so no half-finished action runs after the stop.
        mMessage = null;
        GameObject mGameObject = FindObj("NPCBlack", false);
        if (mGameObject != null)
        {
            mGameObject.SetActive(false);
        }
        mGameObject = FindObj("NPCtalk", false);
        if (mGameObject != null)
        {
            mGameObject.SetActive(false);
        }

        mGameObject = FindObj("NPCtalk2", false);
        if (mGameObject != null)
        {
            mGameObject.SetActive(false);
        }
        mGameObject = FindObj("NPCtalk3", false);
        if (mGameObject != null)
        {
            mGameObject.SetActive(false);
        }
        // These help objects are searched for recursively under the UI Root/UIPanel object.
        GameObject objCanvas = GameObject.Find("UI Root/UIPanel");
        XUtility.FindGameObjectInChildrenRecursively(objCanvas, "HelpPoint").SetActive(false);
        XUtility.FindGameObjectInChildrenRecursively(objCanvas, "HelpArrows").SetActive(false);
        XUtility.FindGameObjectInChildrenRecursively(objCanvas, "HelpArrowsAttack").SetActive(false);
        
        ObjStory.SetActive(false);
        mGameObjects.Clear();
        mIsNGing = false;
        mIsCanClick = true;
        this.enabled = false;

        CanRay = true;
        
        GameApp.GuildSystem.PveLevelManager.StartRayHit();
    }

    /// <summary>
    /// Runs one load sequence from the saved node index onward. It does nothing when another
    /// sequence is already running, since mIsNGing stays set until Update finishes the run.
    /// </summary>
    private IEnumerator Begin(NG.LoadNode loadNode)
    {
        if (!mIsNGing)
        {
            Debug.Log("Begin " + loadNode.LoadId + "_" + LocalSaved.Instance.NG);
			// For any LoadId above 1, it first polls every 0.5 seconds until MainMenu is the
			// active UI panel. LoadId 1 starts immediately.
			while (loadNode.LoadId > 1) 
			{
                Debug.Log(GameApp.GameGui.ActiveUIPanel);
                if (GameApp.GameGui.ActiveUIPanel == EUiPanel.MainMenu)
				{
					break;
				}
				yield return new WaitForSeconds (0.5f);
			}
            mCurrentLoadNode = loadNode;
            mIsNGing = true;
            mIsRunOver = false;
            ObjStory.SetActive(true);
            this.enabled = true;

            // For load 2, at or before saved node 3, meat is topped up to 1000. For example, 640
            // in stock adds 360, and that action is recorded with values 0 and 360.
            if (mCurrentLoadNode.LoadId == 2 && LocalSaved.Instance.NG <= 3)
            {
                if (GameApp.GameWorld.PlayerTown.MeatStockTotal < 1000)
                {
                    int add = 1000 - GameApp.GameWorld.PlayerTown.MeatStockTotal;
                    GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Meat, add, false, "newbie_guide");
                    GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_NGADDRESOURCE, new int[] { 0, add });
                }
            }

            // Starting at the saved NG index skips nodes already completed by an earlier Save
            // step.
            for (int i = LocalSaved.Instance.NG; i < mCurrentLoadNode.Nodes.Count; i++)
            {
                NG.Node mNode = mCurrentLoadNode.Nodes[i];

                for (int j = 0; j < mNode.mChilds.Count; j++)
                {
                    NG.NodeChild mChild = mNode.mChilds[j];

                    // Waits until Update has completed the previous step, so steps never overlap.
                    while (mMessage != null)
                    {
                        yield return new WaitForSeconds(0.01f);
                    }

                    // Update dispatches on this Type key.
                    mChild.mMessage.Add("Type", mChild.mType);
                    switch (mChild.mType)
                    {
                        // Adds the resume point as the next node index, so a restart does not
                        // repeat this node.
                        case NG.NodeType.Save:
                            mChild.mMessage.Add("Int", mCurrentLoadNode.LoadId);
                            mChild.mMessage.Add("Int2", i + 1);
                            mMessage = mChild.mMessage;
                            Debug.Log("Save :" + mCurrentLoadNode.LoadId + "_" + (i + 1));
                            break;
                        case NG.NodeType.Hidden:
                        case NG.NodeType.Show:
                        case NG.NodeType.Click:
                        case NG.NodeType.Play:
                        case NG.NodeType.Say:
                        case NG.NodeType.Move:
                        case NG.NodeType.MoveMainCamera:
                        case NG.NodeType.TweenMainCamera:
                        case NG.NodeType.CloseBox:
                        case NG.NodeType.OpenBox:
                        case NG.NodeType.Start:
                        case NG.NodeType.OpenBuild:
                        case NG.NodeType.OpenHero:
                        case NG.NodeType.OCScrollView:
                        case NG.NodeType.BattlePause:
                        case NG.NodeType.WaitLabel:
                        case NG.NodeType.ClosePve:
                        case NG.NodeType.OpenPve:
                        case NG.NodeType.LayerUsable:
                        case NG.NodeType.LayerDisabled:
                        case NG.NodeType.Translate:
                        case NG.NodeType.AlphaSprite:
                        case NG.NodeType.PlayMusic:
                        case NG.NodeType.PlaySound:
                        case NG.NodeType.UpdatePveProcess:
                            mMessage = mChild.mMessage;
                            break;
                        // Free is handled entirely here: the coroutine pauses for Float seconds
                        // and never posts to Update.
                        case NG.NodeType.Free:
                            yield return new WaitForSeconds((float)mChild.mMessage["Float"]);
                            break;
                        // The hero and magic signals are reset before the wait is seen by Update,
                        // so only events that come after this step release it.
                        case NG.NodeType.Wait:
                            mMessage = mChild.mMessage;
                            NG.WaitType gType = (NG.WaitType)mMessage["WaitType"];
                            if (gType == NG.WaitType.SendHero)
                                mIsSendHero = false;
                            if (gType == NG.WaitType.CreateMagic)
                                mIsSendMagic = false;
                            break;
                    }
                }

                // Reports each finished node index of this load to GAController.
                GAController.Instance.CountNG(mCurrentLoadNode.LoadId, i);
            }
            // Tells Update that every step has been posted and run, so the next empty frame saves
            // progress and ends the run.
            mIsRunOver = true;

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Runs a whole click sequence from node 0. Unlike Begin, it ignores the saved NG index, does
    /// not wait for the main menu, does not report nodes, and does nothing for Save steps.
    /// </summary>
    private IEnumerator ClickBegin(NG.LoadNode loadNode)
    {
        if (!mIsNGing)
        {
            mCurrentClickLoadNode = loadNode;
            mIsNGing = true;
            mIsRunOver = false;
            ObjStory.SetActive(true);
            this.enabled = true;
            
            Debug.Log("ClickBegin ");
            for (int i = 0; i < mCurrentClickLoadNode.Nodes.Count; i++)
            {
                NG.Node mNode = mCurrentClickLoadNode.Nodes[i];

                for (int j = 0; j < mNode.mChilds.Count; j++)
                {
                    NG.NodeChild mChild = mNode.mChilds[j];

                    while (mMessage != null)
                    {
                        yield return new WaitForSeconds(0.01f);
                    }

                    // A child whose type has the underlying value 0 gets no Type key.
                    if (mChild.mType != 0)
                        mChild.mMessage.Add("Type", mChild.mType);
                    switch (mChild.mType)
                    {
                        // Save steps are skipped, so this sequence leaves the saved progress
                        // unchanged.
                        case NG.NodeType.Save:
                            break;
                        case NG.NodeType.Hidden:
                        case NG.NodeType.Show:
                        case NG.NodeType.Click:
                        case NG.NodeType.Play:
                        case NG.NodeType.Say:
                        case NG.NodeType.Move:
                        case NG.NodeType.MoveMainCamera:
                        case NG.NodeType.TweenMainCamera:
                        case NG.NodeType.CloseBox:
                        case NG.NodeType.OpenBox:
                        case NG.NodeType.Start:
                        case NG.NodeType.OpenBuild:
                        case NG.NodeType.OpenHero:
                        case NG.NodeType.OCScrollView:
                        case NG.NodeType.BattlePause:
                        case NG.NodeType.WaitLabel:
                        case NG.NodeType.ClosePve:
                        case NG.NodeType.OpenPve:
                        case NG.NodeType.LayerUsable:
                        case NG.NodeType.LayerDisabled:
                        case NG.NodeType.Translate:
                        case NG.NodeType.AlphaSprite:
                        case NG.NodeType.PlayMusic:
                        case NG.NodeType.PlaySound:
                        case NG.NodeType.UpdatePveProcess:
                            mMessage = mChild.mMessage;
                            break;
                        case NG.NodeType.Free:
                            yield return new WaitForSeconds((float)mChild.mMessage["Float"]);
                            break;
                        case NG.NodeType.Wait:
                            mMessage = mChild.mMessage;
                            NG.WaitType gType = (NG.WaitType)mMessage["WaitType"];
                            if (gType == NG.WaitType.SendHero)
                                mIsSendHero = false;
                            if (gType == NG.WaitType.CreateMagic)
                                mIsSendMagic = false;
                            break;
                    }
                }
            }
            
            mIsRunOver = true;

            yield return new WaitForSeconds(1f);
		}
	}

    /// <summary>
    /// Works like ClickBegin for a PVE sequence, and also logs each child's type together with its
    /// Str and Str2 values.
    /// </summary>
    private IEnumerator PveBegin(NG.LoadNode loadNode)
    {
        if (!mIsNGing)
        {
            mCurrentPveLoadNode = loadNode;
            mIsNGing = true;
            mIsRunOver = false;
            ObjStory.SetActive(true);
            this.enabled = true;
            
            Debug.Log("PveBegin ");
            for (int i = 0; i < mCurrentPveLoadNode.Nodes.Count; i++)
            {
                NG.Node mNode = mCurrentPveLoadNode.Nodes[i];

                for (int j = 0; j < mNode.mChilds.Count; j++)
                {
                    // Builds the log text from whichever of Str and Str2 the child has; it is
                    // empty when it has neither.
                    string output = string.Empty;
                    NG.NodeChild mChild = mNode.mChilds[j];
                    if (mChild.mMessage.ContainsKey("Str"))
                    {
                        output += mChild.mMessage["Str"];
                    }
                    if (mChild.mMessage.ContainsKey("Str2"))
                    {
                        output += mChild.mMessage["Str2"];
                    }
                    Debug.Log(mChild.mType + " ? " + output);
                    while (mMessage != null)
                    {
                        yield return new WaitForSeconds(0.01f);
                    }

                    if (mChild.mType != 0)
                        mChild.mMessage.Add("Type", mChild.mType);
                    switch (mChild.mType)
                    {
                        case NG.NodeType.Save:
                            break;
                        case NG.NodeType.Hidden:
                        case NG.NodeType.Show:
                        case NG.NodeType.Click:
                        case NG.NodeType.Play:
                        case NG.NodeType.Say:
                        case NG.NodeType.Move:
                        case NG.NodeType.MoveMainCamera:
                        case NG.NodeType.TweenMainCamera:
                        case NG.NodeType.CloseBox:
                        case NG.NodeType.OpenBox:
                        case NG.NodeType.Start:
                        case NG.NodeType.OpenBuild:
                        case NG.NodeType.OpenHero:
                        case NG.NodeType.OCScrollView:
                        case NG.NodeType.BattlePause:
                        case NG.NodeType.WaitLabel:
                        case NG.NodeType.ClosePve:
                        case NG.NodeType.OpenPve:
                        case NG.NodeType.LayerUsable:
                        case NG.NodeType.LayerDisabled:
                        case NG.NodeType.Translate:
                        case NG.NodeType.AlphaSprite:
                        case NG.NodeType.PlayMusic:
                        case NG.NodeType.PlaySound:
                        case NG.NodeType.UpdatePveProcess:
                            mMessage = mChild.mMessage;
                            break;
                        case NG.NodeType.Free:
                            yield return new WaitForSeconds((float)mChild.mMessage["Float"]);
                            break;
                        case NG.NodeType.Wait:
                            mMessage = mChild.mMessage;
                            NG.WaitType gType = (NG.WaitType)mMessage["WaitType"];
                            if (gType == NG.WaitType.SendHero)
                                mIsSendHero = false;
                            if (gType == NG.WaitType.CreateMagic)
                                mIsSendMagic = false;
                            break;
                    }
                }
            }

            mIsRunOver = true;

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Checks once a second whether the player town has a birth location for the building given by
    /// BuildingDic[FreeRoomsType][1]. Once one exists, it starts Begin for this load.
    /// </summary>
    IEnumerator CheckFreeRooms(NG.LoadNode loadNode)
    {
        while (GameApp.GameWorld.PlayerTown.GetVirtualBuildingBirthLocation(FacilityTemplate.BuildingDic[loadNode.FreeRoomsType][1]) == null)
        {
            yield return new WaitForSeconds(1);
        }
        StartCoroutine(this.Begin(loadNode));
    }
}
