// Stand-in for NGUI's UIPlayTween: plays the tweens of a target when its trigger event arrives (a click by default).
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Plays the tweens of one group on the target, or on this object when no target is set, when the
/// chosen trigger event arrives, and runs onFinished once the last of them finishes, counted down
/// by mActive.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay;
    public bool resetIfDisabled;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [System.NonSerialized] int mActive;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }
    void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Play(true); }

    void OnHover(bool isOver)
    {
        if (!enabled) return;
        if (trigger == Trigger.OnHover || (trigger == Trigger.OnHoverTrue && isOver) || (trigger == Trigger.OnHoverFalse && !isOver)) Play(isOver);
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed)) Play(isPressed);
    }

    void OnSelect(bool isSelected)
    {
        if (!enabled) return;
        if (trigger == Trigger.OnSelect || (trigger == Trigger.OnSelectTrue && isSelected) || (trigger == Trigger.OnSelectFalse && !isSelected)) Play(isSelected);
    }

    /// <summary>Plays the target's tweens of this group; forward reverses when playDirection is Reverse.</summary>
    public void Play(bool forward)
    {
        mActive = 0;
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (!NGUITools.GetActive(go))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(go, true);
        }
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        if (playDirection == Direction.Reverse) forward = !forward;
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (playDirection == Direction.Toggle) tw.Toggle();
            else
            {
                if (resetOnPlay || (resetIfDisabled && !tw.enabled)) tw.ResetToBeginning();
                tw.Play(forward);
            }
            ++mActive;
            EventDelegate.Add(tw.onFinished, OnFinished, true);
        }
    }

    void OnFinished()
    {
        if (--mActive != 0 || current != null) return;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
            UITweener tw = UITweener.current;
            if (tw != null && disableWhenFinished != DisableCondition.DoNotDisable && (int)tw.direction == (int)disableWhenFinished)
                NGUITools.SetActive(tw.gameObject, false);
        }
        finally { current = null; }
    }
}
