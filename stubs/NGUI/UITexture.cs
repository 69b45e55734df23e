// Stand-in for NGUI's UITexture: a widget showing a whole texture.
using UnityEngine;

/// <summary>
/// Shows a texture, its own or else the material's, through uvRect; the pixel-perfect size is the
/// texture size times the rect.
/// </summary>
public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public override Texture mainTexture
    {
        get { return mTexture != null ? mTexture : mMat != null ? mMat.mainTexture : null; }
        set
        {
            if (mTexture == value) return;
            mTexture = value;
            MarkAsChanged();
        }
    }

    public override Material material { get { return mMat; } set { mMat = value; MarkAsChanged(); } }

    public override Shader shader
    {
        get { return mMat != null ? mMat.shader : mShader; }
        set
        {
            if (mMat != null) mMat.shader = value;
            else mShader = value;
            MarkAsChanged();
        }
    }

    public Rect uvRect { get { return mRect; } set { mRect = value; MarkAsChanged(); } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex != null && (mType == Type.Simple || mType == Type.Filled))
            SetDimensions(Mathf.RoundToInt(tex.width * mRect.width), Mathf.RoundToInt(tex.height * mRect.height));
    }
}
