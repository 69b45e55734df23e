// Stand-in for NGUI's UIWidget: a rectangle of UI with colour, alpha, depth and size (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public delegate void OnDimensionsChanged();
    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, System.Collections.Generic.List<Vector3> verts, System.Collections.Generic.List<Vector2> uvs, System.Collections.Generic.List<Color> cols);

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public OnDimensionsChanged onChange;
    public bool autoResizeBoxCollider;
    public bool hideIfOffScreen;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    [System.NonSerialized] public bool mChanged = true;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor == value) return;
            mColor = value;
            MarkAsChanged();
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            if (mColor.a == value) return;
            mColor.a = value;
            MarkAsChanged();
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
    }

    /// <summary>
    /// raycastDepth here is only the widget's own depth, while NGUI also adds the owning panel's
    /// depth times 1000.
    /// </summary>
    public int raycastDepth { get { return mDepth; } }

    public virtual int width
    {
        get { return mWidth; }
        set
        {
            // The width and height setters only clamp to the minimum and ignore keepAspectRatio
            // and aspectRatio, while NGUI also changes the other side to keep the ratio.
            int v = Mathf.Max(value, minWidth);
            if (mWidth == v) return;
            mWidth = v;
            DimensionsChanged();
        }
    }

    public virtual int height
    {
        get { return mHeight; }
        set
        {
            int v = Mathf.Max(value, minHeight);
            if (mHeight == v) return;
            mHeight = v;
            DimensionsChanged();
        }
    }

    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; MarkAsChanged(); } }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

    public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

    public virtual Texture mainTexture { get { return null; } set { } }
    public virtual Material material { get { return null; } set { } }
    public virtual Shader shader { get { return null; } set { } }

    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } set { } }

    public Vector3[] localCorners
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(w, minWidth);
        mHeight = Mathf.Max(h, minHeight);
        DimensionsChanged();
    }

    void DimensionsChanged()
    {
        MarkAsChanged();
        if (onChange != null) onChange();
    }

    public void SetRect(float x, float y, float w, float h)
    {
        Vector2 o = pivotOffset;
        transform.localPosition = new Vector3(x + o.x * w, y + o.y * h, transform.localPosition.z);
        SetDimensions(Mathf.RoundToInt(w), Mathf.RoundToInt(h));
    }

    public virtual void MarkAsChanged() { mChanged = true; }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

    /// <summary>
    /// frameID is ignored and finalAlpha is returned as it stands, while NGUI works the alpha out
    /// from the parents and caches it per frame.
    /// </summary>
    public float CalculateFinalAlpha(int frameID) { return finalAlpha; }
    /// <summary>
    /// CheckLayer does nothing here, while NGUI moves the widget onto its panel's layer when the
    /// two differ.
    /// </summary>
    public void CheckLayer() { }
    public virtual void UpdateVisibility(bool visibleByAlpha, bool visibleByPanel) { }
}
