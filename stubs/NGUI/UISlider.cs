// Stand-in for NGUI's UISlider: a draggable UIProgressBar.
using UnityEngine;

/// <summary>
/// A progress bar with an obsolete value alias and a collider check.
/// </summary>
public class UISlider : UIProgressBar
{
    [System.Obsolete("Use 'value' instead")]
    public float sliderValue { get { return value; } set { this.value = value; } }

    public bool isColliderEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
    }
}
