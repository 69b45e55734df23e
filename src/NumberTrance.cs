using UnityEngine;

/// <summary>
/// Animated counter on a HUD figure: the label counts, and the slider slides, from the shown value
/// to the last one set, within Duration seconds.
/// </summary>
public class NumberTrance : MonoBehaviour
{
    public UILabel Label;
    public UISlider Slider;
    public float Duration = 0.5f;

    private int mTarget;
    private float mShown;
    private float mLabelSpeed;
    private float mSliderTarget;
    private float mSliderSpeed;

    /// <summary>
    /// The value the label counts to.
    /// </summary>
    public int Target
    {
        get { return mTarget; }
    }

    public void SetLabel(int value)
    {
        if (value == mTarget)
        {
            return;
        }
        mTarget = value;
        mLabelSpeed = Mathf.Abs(mTarget - mShown) / Mathf.Max(Duration, 0.01f);
    }

    public void SetSlider(float value)
    {
        if (Slider == null || value == mSliderTarget)
        {
            return;
        }
        mSliderTarget = value;
        mSliderSpeed = Mathf.Abs(mSliderTarget - Slider.value) / Mathf.Max(Duration, 0.01f);
    }

    void Update()
    {
        float delta = Time.deltaTime;
        if (mShown != mTarget)
        {
            mShown = Mathf.MoveTowards(mShown, mTarget, Mathf.Max(mLabelSpeed, 1f) * delta);
            if (Label != null)
            {
                Label.text = ((int)mShown).ToString();
            }
        }
        else if (Label != null && Label.text != mTarget.ToString())
        {
            Label.text = mTarget.ToString();
        }

        if (Slider != null && Slider.value != mSliderTarget)
        {
            Slider.value = Mathf.MoveTowards(Slider.value, mSliderTarget, Mathf.Max(mSliderSpeed, 0.01f) * delta);
        }
    }
}
