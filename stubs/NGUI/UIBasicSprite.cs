// Stand-in for NGUI's UIBasicSprite: the shared settings of sprites and textures (draw type, fill, flip).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum AdvancedType { Invisible, Sliced, Tiled }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public AdvancedType centerType = AdvancedType.Sliced;
    public AdvancedType leftType = AdvancedType.Sliced;
    public AdvancedType rightType = AdvancedType.Sliced;
    public AdvancedType bottomType = AdvancedType.Sliced;
    public AdvancedType topType = AdvancedType.Sliced;

    public virtual Type type { get { return mType; } set { if (mType != value) { mType = value; MarkAsChanged(); } } }
    /// <summary>
    /// In this stub, fillDirection, invert and flip call MarkAsChanged even when the new value
    /// equals the old one, whereas NGUI's setters skip an unchanged value.
    /// </summary>
    public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; MarkAsChanged(); } }

    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mFillAmount == v) return;
            mFillAmount = v;
            MarkAsChanged();
        }
    }

    public bool invert { get { return mInvert; } set { mInvert = value; MarkAsChanged(); } }
    public Flip flip { get { return mFlip; } set { mFlip = value; MarkAsChanged(); } }
}
