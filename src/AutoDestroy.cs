using UnityEngine;

/// <summary>
/// Destroys its object DelayTime seconds after it starts.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public float DelayTime = 1f;
    float mTimer = 0f;

    void Update()
    {
        mTimer += Time.deltaTime;
        if (mTimer >= DelayTime)
        {
            Destroy(gameObject);
            enabled = false;
        }
    }
}
