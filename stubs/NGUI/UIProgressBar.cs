// Stand-in for NGUI's UIProgressBar: a 0..1 value (optionally in steps) shown by a foreground widget; changes run onChange.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a 0..1 value, rounded to numberOfSteps when there are more than one, and runs onChange
/// when the shown value changes.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public OnDragFinished onDragFinished;
    public Transform thumb;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

    public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; UpdateVisual(); } }
    public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }
    public FillDirection fillDirection { get { return mFill; } set { mFill = value; } }

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set { Set(value, true); }
    }

    public float alpha
    {
        get { return mFG != null ? mFG.alpha : mBG != null ? mBG.alpha : 1f; }
        set
        {
            if (mFG != null) mFG.alpha = value;
            if (mBG != null) mBG.alpha = value;
        }
    }

    protected void Set(float input, bool notify)
    {
        float val = Mathf.Clamp01(input);
        if (mValue == val) return;
        float before = value;
        mValue = val;
        UpdateVisual();
        if (notify && before != value && onChange.Count > 0)
        {
            UIProgressBar previous = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = previous; }
        }
    }

    public virtual void ForceUpdate() { UpdateVisual(); }

    /// <summary>
    /// Only a filled foreground sprite follows the value here; NGUI also resizes other foregrounds
    /// and moves the thumb.
    /// </summary>
    protected void UpdateVisual()
    {
        UIBasicSprite sprite = mFG as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
    }
}
