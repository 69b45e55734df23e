// Stand-in for NGUI's UIScrollView: moves its panel's content; clip offset follows the move.
using UnityEngine;

/// <summary>
/// Moves its own transform, shifts the UIPanel's clip offset the other way, and remembers the first
/// position and offset for ResetPosition.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public bool smoothDragStart = true;
    public bool iOSDragEmulation = true;
    public float scrollWheelFactor = 0.25f;
    public float momentumAmount = 35f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    [System.NonSerialized] public Vector3 currentMomentum = Vector3.zero;
    [System.NonSerialized] Vector3 mStartPosition;
    [System.NonSerialized] Vector2 mStartClipOffset;
    [System.NonSerialized] bool mStartCaptured;
    [System.NonSerialized] bool mPressed;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public bool isDragging { get { return mPressed; } }
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }
    /// <summary>
    /// Same as the can-move checks here; NGUI also requires the content to be larger than the
    /// panel.
    /// </summary>
    public bool shouldMoveHorizontally { get { return canMoveHorizontally; } }
    public bool shouldMoveVertically { get { return canMoveVertically; } }

    /// <summary>
    /// Always empty here, and the bounds, scrollbar, scroll and drag methods below do nothing, so
    /// SetDragAmount ignores x and y.
    /// </summary>
    public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

    void Capture()
    {
        if (mStartCaptured) return;
        mStartCaptured = true;
        mStartPosition = transform.localPosition;
        UIPanel p = panel;
        mStartClipOffset = p != null ? p.clipOffset : Vector2.zero;
    }

    void Awake() { Capture(); }

    /// <summary>Moves the content by a local offset; the panel's clip offset moves the other way.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        Capture();
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = p.clipOffset - new Vector2(relative.x, relative.y);
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute);
        Vector3 b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    /// <summary>Back to where the content was at the start.</summary>
    public void ResetPosition()
    {
        Capture();
        transform.localPosition = mStartPosition;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartClipOffset;
        currentMomentum = Vector3.zero;
    }

    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Capture();
        if (updateScrollbars) UpdateScrollbars(true);
    }

    public void UpdatePosition() { }
    public void UpdateScrollbars() { UpdateScrollbars(true); }
    public virtual void UpdateScrollbars(bool recalculateBounds) { }
    public void InvalidateBounds() { }
    public bool RestrictWithinBounds(bool instant) { return false; }
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical) { return false; }
    public void DisableSpring() { SpringPanel sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; }
    public void Scroll(float delta) { }
    public void Drag() { }

    public void Press(bool pressed)
    {
        mPressed = pressed;
        if (pressed) { if (onDragStarted != null) onDragStarted(); }
        else if (onDragFinished != null) onDragFinished();
    }
}
