// Stand-in for NGUI's TweenAlpha: fades a widget or panel (or a sprite renderer) between two alphas.
using UnityEngine;

public class TweenAlpha : UITweener
{
    [Range(0f, 1f)] public float from = 1f;
    [Range(0f, 1f)] public float to = 1f;

    [System.NonSerialized] float mAlpha = 1f;

    public float value
    {
        // Unlike NGUI, a renderer's material is not faded here; with neither a UIRect nor a
        // SpriteRenderer the alpha is only stored in mAlpha.
        get
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) return rect.alpha;
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            return sr != null ? sr.color.a : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) { rect.alpha = value; return; }
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null) { Color c = sr.color; c.a = value; sr.color = c; }
        }
    }

    [System.Obsolete("Use 'value' instead")]
    public float alpha { get { return value; } set { this.value = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha) { return Begin(go, duration, alpha, 0f); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.delay = delay;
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
