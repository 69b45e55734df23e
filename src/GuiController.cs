/*
 * Base class for UI panels: Unity's enable, update and disable callbacks drive the virtual hooks
 * BeforeShow, PresentData and BeforeHidden, which subclasses override. Enabling runs BeforeShow
 * and then PresentData(0). After that, Update calls PresentData again about every mUpdateTime
 * seconds and passes the real time since the last call. Open, Close and ReOpen switch the
 * GameObject's active state, so they fire those same callbacks, and each plays the matching window
 * clip when the Animation component has one. Goto hands off from this panel to another panel's
 * controller. The static helpers set NGUI widget text and sprites only when the widget is
 * non-null.
 */
using System;
using UnityEngine;

public class GuiController : MonoBehaviour
{
    /// <summary>
    /// Created in the constructor, so Attribute is non-null unless a caller assigns null to it.
    /// </summary>
    private XTable mAttribute;
    /// <summary>
    /// Seconds between periodic PresentData calls. At zero or below, PresentData fires every frame.
    /// </summary>
    public float mUpdateTime;
    private float mTimeLeft;
    private float mElapsed;
    private XTable mPanelMsg;

    public System.Action mEvent;
    public OnClickYes OnClickYes;
    public OnClickYesXT OnClickYesXT;
    public OnClickNo OnClickNo;
    public object ParamS;

    public GuiController()
    {
        this.mAttribute = new XTable();
    }

    void Start()
    {
    }

    void OnEnable()
    {
        this.BeforeShow();
        this.mElapsed = 0f;
        this.PresentData(0f);
    }

    void Update()
    {
        this.mElapsed += Time.deltaTime;
        // Example with mUpdateTime 0.5 and 0.2 s frames: after a reset, mTimeLeft goes 0.5, 0.3,
        // 0.1, then -0.1, which fires PresentData(0.6). Overshoot is not carried over, because
        // mTimeLeft is reset to the full interval.
        this.mTimeLeft -= Time.deltaTime;
        if (this.mTimeLeft <= 0f)
        {
            // The next call is due one interval later; elapsed is the time since the last call.
            float elapsed = this.mElapsed;
            this.mElapsed = 0f;
            this.mTimeLeft = this.mUpdateTime;
            this.PresentData(elapsed);
        }
    }

    void OnDisable()
    {
        this.BeforeHidden();
    }

    public XTable Attribute
    {
        get
        {
            return this.mAttribute;
        }
        set
        {
            this.mAttribute = value;
        }
    }

    public XTable PanelMsg
    {
        get
        {
            return this.mPanelMsg;
        }
        set
        {
            this.mPanelMsg = value;
        }
    }

    public bool IsOpen
    {
        get
        {
            // Reports whether the panel is shown, through NGUI's active check on this GameObject.
            return NGUITools.GetActive(gameObject);
        }
    }

    // 显示之前
    public virtual void BeforeShow()
    {
    }

    // 显示数据
    public virtual void PresentData(float elapsed)
    {

    }

    // 隐藏之前
    public virtual void BeforeHidden()
    {

    }

    // 开启界面
    public virtual void Open()
    {
        // An already active panel returns here, so the windowIn clip does not restart and the show
        // hooks do not run again.
        if (gameObject.activeSelf)
        {
            return;
        }

        // Activation triggers OnEnable, so BeforeShow and PresentData(0) run before the animation
        // below starts.
        NGUITools.SetActive(gameObject, true, false);

        UnityEngine.Animation animation = gameObject.GetComponent<UnityEngine.Animation>();
        if (animation != null)
        {
            animation.enabled = true;
            if (animation.GetClip(GameApp.EUIShow.windowIn.ToString()) != null)
            {
                animation.PlayQueued(GameApp.EUIShow.windowIn.ToString(), QueueMode.PlayNow);
            }
        }
    }

    // 隐藏界面
    public virtual void Close()
    {
        // Deactivation triggers OnDisable, so BeforeHidden runs before the windowOut clip is
        // looked up.
        NGUITools.SetActive(gameObject, false);

        UnityEngine.Animation animation = gameObject.GetComponent<UnityEngine.Animation>();
        if (animation != null)
        {
            animation.enabled = true;
            if (animation.GetClip(GameApp.EUIShow.windowOut.ToString()) != null)
            {
                animation.PlayQueued(GameApp.EUIShow.windowOut.ToString(), QueueMode.PlayNow);
            }
        }
    }

    // 重新开启界面
    public virtual void ReOpen()
    {
        // Switching off and then on forces OnDisable and OnEnable even when the panel is already
        // open. This reruns BeforeHidden, BeforeShow and PresentData(0), unlike Open.
        gameObject.SetActive(false);
        gameObject.SetActive(true);

        UnityEngine.Animation animation = gameObject.GetComponent<UnityEngine.Animation>();
        if (animation != null)
        {
            animation.enabled = true;
            if (animation.GetClip(GameApp.EUIShow.windowIn.ToString()) != null)
            {
                animation.PlayQueued(GameApp.EUIShow.windowIn.ToString(), QueueMode.PlayNow);
            }
        }
    }

    // 本界面返回按钮事件处理
    // 界面重写此函数以实现返回按钮，若界面未重写，则按esc键时不响应返回按钮事件
    // 如果该界面存在返回逻辑，需要在ReturnBack()函数内返回true，反之，需要返回false
    public virtual bool ReturnBack()
    {
        return false;
    }

    // 界面跳转
    public virtual void Goto(GameObject destUi)
    {
        // If the target is null or has no GuiController, this panel stays open and nothing
        // changes.
        if (destUi == null)
        {
            return;
        }

        GuiController controller = destUi.GetComponent<GuiController>();
        if (controller == null)
        {
            return;
        }

        // Closing first means this panel's BeforeHidden runs before the target's BeforeShow.
        Close();
        controller.Open();
    }

    public static void SetUILabelContent(UILabel label, string str)
    {
        if (null != label)
        {
            label.text = str;
        }
    }

    public static void SetUISpriteName(UISprite sprite, string sn)
    {
        if (null != sprite)
        {
            sprite.spriteName = sn;
        }
        else
        {
            // A missing sprite is only logged; the name is dropped.
            Debug.Log("null");
        }
    }

    public static void SetUISpriteName(UIAtlas atlas, UISprite sprite, string sn)
    {
        // If either argument is null, nothing is assigned and nothing is logged.
        if (null != atlas && null != sprite)
        {
            sprite.atlas = atlas;
            sprite.spriteName = sn;
        }
    }
}
