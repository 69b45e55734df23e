// Stand-in for NGUI's UIButton: a clickable widget; Click() is what a player's tap does (runs onClick via the OnClick message).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public bool dragHighlight;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>Runs every frame while the button is held down.</summary>
    public List<EventDelegate> onContinuousClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    [System.NonSerialized] UISprite mSprite;
    [System.NonSerialized] bool mPressed;

    /// <summary>Enabled, and its collider (if it has one) enabled.</summary>
    public override bool isEnabled
    {
        get
        {
            // NGUI also counts an enabled Collider2D. This stub looks only at a 3D Collider, so a
            // button with only a 2D collider counts as enabled whenever the component is.
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                foreach (UIButton b in GetComponents<UIButton>()) b.SetState(value ? State.Normal : State.Disabled, false);
            }
            else enabled = value;
        }
    }

    public string normalSprite
    {
        get
        {
            if (!mInitDone) OnInit();
            return mNormalSprite;
        }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }

    protected virtual void OnEnable()
    {
        if (!mInitDone) OnInit();
        SetState(isEnabled ? State.Normal : State.Disabled, true);
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (mSprite == null) return;
        string sprite = mNormalSprite;
        if (state == State.Hover && !string.IsNullOrEmpty(hoverSprite)) sprite = hoverSprite;
        else if (state == State.Pressed && !string.IsNullOrEmpty(pressedSprite)) sprite = pressedSprite;
        else if (state == State.Disabled && !string.IsNullOrEmpty(disabledSprite)) sprite = disabledSprite;
        if (!string.IsNullOrEmpty(sprite)) mSprite.spriteName = sprite;
    }

    protected override void OnPress(bool isPressed)
    {
        mPressed = isPressed && isEnabled;
        base.OnPress(isPressed);
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }

    void Update()
    {
        if (!mPressed || onContinuousClick.Count == 0) return;
        current = this;
        try { EventDelegate.Execute(onContinuousClick); }
        finally { current = null; }
    }

    /// <summary>A player's tap: only an active, enabled button reacts. Sends OnClick to the button's object.</summary>
    public bool Click()
    {
        if (!gameObject.activeInHierarchy || !isEnabled) return false;
        UICamera.Notify(gameObject, "OnClick", null);
        return true;
    }
}
