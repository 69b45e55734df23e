// Stand-in for NGUI's UIToggle: a checkbox or radio button; value changes run onChange, and a group keeps one checked.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A checkbox kept in a static list while enabled; checking one of a nonzero group unchecks the
/// others.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public Animation activeAnimation;
    public bool startsActive;
    public bool instantTween;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    [System.Obsolete("Use 'value' instead")]
    public bool isChecked { get { return value; } set { this.value = value; } }

    public bool isColliderEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
    }

    public static UIToggle GetActiveToggle(int group)
    {
        foreach (UIToggle t in list)
            if (t != null && t.group == group && t.mIsActive) return t;
        return null;
    }

    void Awake()
    {
        mIsActive = mIsActive || startsActive;
        UpdateVisual();
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void OnClick()
    {
        if (enabled && isColliderEnabled) value = !mIsActive;
    }

    public void Set(bool state) { Set(state, true); }

    /// <summary>Checks or unchecks; checking one of a group unchecks the others. onChange runs on a change when notify.</summary>
    public void Set(bool state, bool notify)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle t in list.ToArray())
                if (t != this && t != null && t.group == group && t.mIsActive) t.Set(false, notify);
        }
        mIsActive = state;
        UpdateVisual();
        if (notify && onChange.Count > 0)
        {
            UIToggle previous = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = previous; }
        }
    }

    /// <summary>
    /// Only sets the sprite's alpha at once here; NGUI tweens it unless instantTween is set and
    /// also plays activeAnimation.
    /// </summary>
    void UpdateVisual()
    {
        if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
    }
}
