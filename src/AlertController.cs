using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tips panel: short messages shown one after another at the top of the screen. A tip's
/// text is the localization key "Tips_" + its kind, formatted with the tip's parameters; a
/// reward tip (GetRewards) shows an icon sprite (parameter 0, from the atlas named by parameter
/// 2 when given) and an amount (parameter 1).
/// </summary>
public class AlertController : GuiController
{
    public UILabel TipsLabel;
    public UISprite TipsIcon;
    // How long each tip stays up, in seconds.
    public float mShowTime = 1.5f;

    private class Tip
    {
        public ETipsType Type;
        public object[] Params;
    }

    private readonly Queue<Tip> mTips = new Queue<Tip>();
    private Tip mCurrent;
    private float mCurrentLeft;

    /// <summary>
    /// The tip on screen now, or null.
    /// </summary>
    public string CurrentText
    {
        get { return mCurrent != null && TipsLabel != null ? TipsLabel.text : null; }
    }

    public int PendingCount
    {
        get { return mTips.Count; }
    }

    public void AddTips(ETipsType type, params object[] param)
    {
        mTips.Enqueue(new Tip { Type = type, Params = param ?? new object[0] });
        if (mCurrent == null)
        {
            ShowNext();
        }
        if (!gameObject.activeSelf)
        {
            Open();
        }
    }

    public override void BeforeHidden()
    {
        mTips.Clear();
        mCurrent = null;
    }

    public override void PresentData(float elapsed)
    {
        if (mCurrent == null)
        {
            return;
        }

        mCurrentLeft -= elapsed;
        if (mCurrentLeft <= 0f)
        {
            ShowNext();
            if (mCurrent == null)
            {
                Close();
            }
        }
    }

    private void ShowNext()
    {
        if (mTips.Count == 0)
        {
            mCurrent = null;
            return;
        }

        mCurrent = mTips.Dequeue();
        mCurrentLeft = mShowTime;

        object[] p = mCurrent.Params;
        string text;
        if (mCurrent.Type == ETipsType.GetRewards)
        {
            string amount = p.Length > 1 && p[1] != null ? p[1].ToString() : string.Empty;
            text = "+" + amount;
            if (TipsIcon != null)
            {
                TipsIcon.gameObject.SetActive(true);
                if (p.Length > 2 && p[2] != null)
                {
                    TipsIcon.atlas = GameGui.GetAtlas(p[2].ToString());
                }
                TipsIcon.spriteName = p.Length > 0 && p[0] != null ? p[0].ToString() : string.Empty;
            }
        }
        else
        {
            text = Localization.Get("Tips_" + mCurrent.Type);
            if (p.Length > 0)
            {
                text = string.Format(text, p);
            }
            if (TipsIcon != null)
            {
                TipsIcon.gameObject.SetActive(false);
            }
        }

        SetUILabelContent(TipsLabel, text);
    }
}
