// Stand-in for NGUI's UILabel: a text widget keeping its text and look (nothing is rendered).
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Crispness { Never, OnDesktop, Always }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] bool mEncoding = true;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Vector2 mEffectDistance = Vector2.one;
    [SerializeField] int mMaxLineCount;
    [SerializeField] FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] UIFont mFont;
    [SerializeField] bool mApplyGradient;
    [SerializeField] Color mGradientTop = Color.white;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [SerializeField] int mSpacingX;
    [SerializeField] int mSpacingY;

    public string text
    {
        get { return mText; }
        set
        {
            string v = value ?? "";
            if (mText == v) return;
            mText = v;
            MarkAsChanged();
        }
    }

    public string processedText { get { return mText; } }

    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); MarkAsChanged(); } }
    public int defaultFontSize { get { return mFontSize; } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; MarkAsChanged(); } }
    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }
    public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
    public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
    public Object ambigiousFont { get { return mFont; } set { mFont = value as UIFont; } }
    public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
    public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
    public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
    public int spacingX { get { return mSpacingX; } set { mSpacingX = value; } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
    public bool multiLine { get { return mMaxLineCount != 1; } set { mMaxLineCount = value ? 0 : 1; } }

    /// <summary>Rough size of the text: half a font size per character, one font size per line.</summary>
    public Vector2 printedSize
    {
        get
        {
            string[] lines = mText.Split('\n');
            int longest = 0;
            foreach (string l in lines) if (l.Length > longest) longest = l.Length;
            return new Vector2(longest * mFontSize * 0.5f, lines.Length * (mFontSize + mSpacingY));
        }
    }

    /// <summary>
    /// Empty here. NGUI computes the wrapped and shrunk text for the label's size and font, but
    /// this stub's processedText is always the raw text.
    /// </summary>
    public void ProcessText() { }
    public void UpdateNGUIText() { }
    public void AssumeNaturalSize() { Vector2 s = printedSize; SetDimensions(Mathf.CeilToInt(s.x), Mathf.CeilToInt(s.y)); }
    public override void MakePixelPerfect() { base.MakePixelPerfect(); }
    /// <summary>
    /// NGUI wraps to the label's size and returns false when the text does not fit. This stub
    /// passes the text through unchanged and always returns true.
    /// </summary>
    public bool Wrap(string text, out string final) { final = text; return true; }
    /// <summary>
    /// Always null here. NGUI returns the link of a url tag under the position.
    /// </summary>
    public string GetUrlAtPosition(Vector3 worldPos) { return null; }
}
