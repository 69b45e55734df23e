// Stand-in for NGUI's UIRect: the base of widgets and panels, with anchors and an alpha.
using UnityEngine;

/// <summary>
/// Base for widgets, with four anchor points and an alpha multiplied down through UIRect parents
/// into finalAlpha.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        [System.NonSerialized] public UIRect rect;
        [System.NonSerialized] public Camera targetCam;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }

        public void SetToNearest(float abs0, float abs1, float abs2) { }
        public void SetHorizontal(Transform parent, float localPos) { }
        public void SetVertical(Transform parent, float localPos) { }
    }

    public enum AnchorUpdate { OnStart, OnUpdate, OnEnable }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    public virtual float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p != null ? p.finalAlpha * alpha : alpha;
        }
    }

    public UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            return t != null ? NGUITools.FindInParents<UIRect>(t.gameObject) : null;
        }
    }

    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }

    public bool isAnchored
    {
        get { return leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target; }
    }

    public virtual bool isAnchoredHorizontally { get { return leftAnchor.target || rightAnchor.target; } }
    public virtual bool isAnchoredVertically { get { return bottomAnchor.target || topAnchor.target; } }

    public void SetAnchor(Transform t)
    {
        leftAnchor.target = rightAnchor.target = topAnchor.target = bottomAnchor.target = t;
    }

    public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }

    /// <summary>
    /// These three do nothing here, so anchors never move or resize the rect, unlike NGUI, whose
    /// UpdateAnchors does.
    /// </summary>
    public void ResetAnchors() { }
    public void ResetAndUpdateAnchors() { }
    public void UpdateAnchors() { }

    public virtual void Invalidate(bool includeChildren) { }
    public virtual void ParentHasChanged() { }
}
