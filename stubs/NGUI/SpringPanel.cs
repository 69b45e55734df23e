// Stand-in for NGUI's SpringPanel: glides a scroll panel to a target position, keeping its clip offset in step.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        float delta = Time.unscaledDeltaTime;
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done)
        {
            after = target;
            enabled = false;
        }
        t.localPosition = after;
        Vector3 offset = after - before;
        UIPanel panel = GetComponent<UIPanel>();
        // Unlike NGUI, no UIScrollView's scroll bars are updated after the move.
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);
        if (done && onFinished != null)
        {
            current = this;
            try { onFinished(); }
            finally { current = null; }
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
