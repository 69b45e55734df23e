using UnityEngine;

/// <summary>
/// The task hint on the main menu: Tips shows for ShowTime seconds once every Interval seconds.
/// </summary>
public class MainMenuTaskTips : MonoBehaviour
{
    public GameObject Tips;
    public float Interval = 10f;
    public float ShowTime = 3f;

    private float mTime;

    /// <summary>
    /// Advances the hint by the frame's time; the main menu calls it every frame.
    /// </summary>
    public void PlayAnimation(float elapsed)
    {
        if (Tips == null)
        {
            return;
        }
        mTime += elapsed;
        if (mTime >= Interval)
        {
            mTime -= Interval;
        }
        bool show = mTime < ShowTime;
        if (Tips.activeSelf != show)
        {
            Tips.SetActive(show);
        }
    }
}
