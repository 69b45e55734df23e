using UnityEngine;

/// <summary>
/// A battle effect object that destroys itself after LifeTime seconds (0: lives until destroyed).
/// </summary>
public class EffectPrefab : MonoBehaviour
{
    public float LifeTime = 0f;
    float mTimer = 0f;

    void Update()
    {
        if (LifeTime <= 0f)
        {
            return;
        }
        mTimer += Time.deltaTime;
        if (mTimer >= LifeTime)
        {
            Destroy(gameObject);
            enabled = false;
        }
    }
}
