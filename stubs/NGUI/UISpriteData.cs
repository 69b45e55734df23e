// Stand-in for NGUI's UISpriteData: one sprite's place and borders inside an atlas.
[System.Serializable]
public class UISpriteData
{
    /// <summary>
    /// Holds one sprite's rectangle in the atlas, with its border and padding, which the has-checks
    /// test for any nonzero side.
    /// </summary>
    public string name = "Sprite";
    public int x;
    public int y;
    public int width = 32;
    public int height = 32;
    public int borderLeft;
    public int borderRight;
    public int borderTop;
    public int borderBottom;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;

    public bool hasBorder { get { return (borderLeft | borderRight | borderTop | borderBottom) != 0; } }
    public bool hasPadding { get { return (paddingLeft | paddingRight | paddingTop | paddingBottom) != 0; } }

    public void SetRect(int x, int y, int width, int height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public void CopyFrom(UISpriteData sd)
    {
        name = sd.name; x = sd.x; y = sd.y; width = sd.width; height = sd.height;
        borderLeft = sd.borderLeft; borderRight = sd.borderRight; borderTop = sd.borderTop; borderBottom = sd.borderBottom;
        paddingLeft = sd.paddingLeft; paddingRight = sd.paddingRight; paddingTop = sd.paddingTop; paddingBottom = sd.paddingBottom;
    }
}
