// Stand-in for NGUI's UISprite: a widget showing a named sprite from an atlas.
using UnityEngine;

/// <summary>
/// Shows a named atlas sprite; changing the atlas or the name marks it changed, and pixel-perfect
/// uses the sprite's padded size.
/// </summary>
public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas == value) return;
            mAtlas = value;
            MarkAsChanged();
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            string v = value ?? "";
            if (mSpriteName == v) return;
            mSpriteName = v;
            MarkAsChanged();
        }
    }

    public bool isValid { get { return GetAtlasSprite() != null; } }

    public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

    public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }
    public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }

    /// <summary>Takes the sprite's own size for simple and filled sprites.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd == null || (mType != Type.Simple && mType != Type.Filled)) return;
        SetDimensions(sd.width + sd.paddingLeft + sd.paddingRight, sd.height + sd.paddingTop + sd.paddingBottom);
    }
}
