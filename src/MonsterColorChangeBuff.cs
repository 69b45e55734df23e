using UnityEngine;

/// <summary>
/// Tints a unit for TimeStay seconds once StartCountDown is set (Medusa's grey stone), then
/// restores its colour and removes itself.
/// </summary>
public class MonsterColorChangeBuff : MonoBehaviour
{
    public EColorType Color = EColorType.normal;
    public float TimeStay = 0f;
    public bool StartCountDown = false;
    public EColorType CurrentColor = EColorType.normal;

    public void Init()
    {
        CurrentColor = Color;
    }

    void Update()
    {
        if (!StartCountDown)
        {
            return;
        }
        TimeStay -= Time.deltaTime;
        if (TimeStay <= 0f)
        {
            CurrentColor = EColorType.normal;
            StartCountDown = false;
            Destroy(this);
        }
    }
}
