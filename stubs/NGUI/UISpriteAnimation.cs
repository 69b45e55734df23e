// Stand-in for NGUI's UISpriteAnimation: steps a sprite through the atlas sprites sharing a name prefix.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cycles the sprite through the atlas names that start with the prefix, sorted by ordinal, at mFPS
/// frames a second; without loop it stops after the last frame, which stays shown.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;
    [SerializeField] protected bool mSnap = true;

    [System.NonSerialized] protected float mDelta;
    [System.NonSerialized] protected int mIndex;
    [System.NonSerialized] protected bool mActive = true;
    [System.NonSerialized] protected List<string> mSpriteNames = new List<string>();

    public int frames { get { return mSpriteNames.Count; } }
    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
    public bool loop { get { return mLoop; } set { mLoop = value; } }
    public bool isPlaying { get { return mActive; } }

    protected virtual void Start() { RebuildSpriteList(); }

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (rate < mDelta)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = mLoop;
            }
            if (mActive) Apply();
        }
    }

    void Apply()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite == null || mIndex >= mSpriteNames.Count) return;
        sprite.spriteName = mSpriteNames[mIndex];
        if (mSnap) sprite.MakePixelPerfect();
    }

    public void RebuildSpriteList()
    {
        mSpriteNames.Clear();
        UISprite sprite = GetComponent<UISprite>();
        if (sprite == null || sprite.atlas == null) return;
        foreach (UISpriteData sd in sprite.atlas.spriteList)
            if (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix)) mSpriteNames.Add(sd.name);
        mSpriteNames.Sort(string.CompareOrdinal);
    }

    public void Play() { mActive = true; }
    public void Pause() { mActive = false; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        Apply();
    }
}
