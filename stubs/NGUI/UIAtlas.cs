// Stand-in for NGUI's UIAtlas: a sprite sheet; any sprite name asked for answers with a blank placeholder entry.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] Material material;
    [SerializeField] float mPixelSize = 1f;
    [SerializeField] UIAtlas mReplacement;

    public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }
    public Material spriteMaterial { get { return material; } set { material = value; } }
    public Texture texture { get { return material != null ? material.mainTexture : null; } }
    public float pixelSize { get { return mPixelSize; } set { mPixelSize = value; } }
    public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value; } }
    public bool premultipliedAlpha { get { return false; } }

    /// <summary>The sprite of that name; a missing one is added as a blank 32x32 entry so art is never absent.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (mReplacement != null) return mReplacement.GetSprite(name);
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData sd in mSprites)
            if (sd.name == name) return sd;
        UISpriteData blank = new UISpriteData { name = name };
        mSprites.Add(blank);
        return blank;
    }

    public BetterList<string> GetListOfSprites()
    {
        BetterList<string> list = new BetterList<string>();
        foreach (UISpriteData sd in mSprites) list.Add(sd.name);
        return list;
    }

    public BetterList<string> GetListOfSprites(string match)
    {
        BetterList<string> list = new BetterList<string>();
        foreach (UISpriteData sd in mSprites)
            if (string.IsNullOrEmpty(match) || sd.name.ToLowerInvariant().Contains(match.ToLowerInvariant())) list.Add(sd.name);
        return list;
    }

    public void MarkSpriteListAsChanged() { }
    public void MarkAsChanged() { }
}
