// Stand-in for NGUI's TweenColor: tints a widget (or sprite renderer) between two colours.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    [System.NonSerialized] Color mColor = Color.white;

    public Color value
    {
        // Unlike NGUI, lights and renderer materials are not tinted here; otherwise the colour is
        // only stored in mColor.
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.color;
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            return sr != null ? sr.color : mColor;
        }
        set
        {
            mColor = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) { w.color = value; return; }
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null) sr.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
