using UnityEngine;

/// <summary>
/// Keeps the panel's edge widgets clear of a notched ("bang") screen: on, LeftSide moves right and
/// RightSide moves left by Offset; off, they return.
/// </summary>
public class BangScreenPanel : MonoBehaviour
{
    public Transform[] LeftSide;
    public Transform[] RightSide;
    public float Offset = 60f;

    private bool mIsBangScreen;

    public bool IsBangScreen
    {
        get { return mIsBangScreen; }
    }

    public void SetBangScreen(bool isBangScreen)
    {
        if (mIsBangScreen == isBangScreen)
        {
            return;
        }
        mIsBangScreen = isBangScreen;
        float shift = isBangScreen ? Offset : -Offset;
        Move(LeftSide, shift);
        Move(RightSide, -shift);
    }

    private static void Move(Transform[] side, float shift)
    {
        if (side == null)
        {
            return;
        }
        foreach (Transform t in side)
        {
            if (t != null)
            {
                t.localPosition = t.localPosition + new Vector3(shift, 0f, 0f);
            }
        }
    }
}
