// Stand-in for NGUI's TweenOrthoSize: changes a camera's orthographic size between two values.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class TweenOrthoSize : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>
    /// If the object has no Camera, this stub reads 0 and ignores writes, where NGUI's
    /// TweenOrthoSize throws on the missing camera.
    /// </summary>
    public float value
    {
        get { Camera c = cachedCamera; return c != null ? c.orthographicSize : 0f; }
        set { Camera c = cachedCamera; if (c != null) c.orthographicSize = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenOrthoSize Begin(GameObject go, float duration, float to)
    {
        TweenOrthoSize comp = Begin<TweenOrthoSize>(go, duration);
        comp.from = comp.value;
        comp.to = to;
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
