using UnityEngine;

/// <summary>
/// Grows the object it is added to from nothing to its own scale over a short time, so a range
/// indicator opens out instead of popping up.
/// </summary>
public class GradCubage : MonoBehaviour
{
    public float mDuration = 0.2f;

    private Vector3 mTargetScale;
    private float mElapsed;

    void Awake()
    {
        mTargetScale = transform.localScale;
        mElapsed = 0f;
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float t = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
        transform.localScale = mTargetScale * t;
        if (t >= 1f)
        {
            enabled = false;
        }
    }
}
