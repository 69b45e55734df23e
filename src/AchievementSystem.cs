using System.Collections.Generic;

/// <summary>
/// The player's achievements: points by kind. A kind fed running totals (isTotal) keeps the
/// highest total; the others add up.
/// </summary>
public class AchievementSystem : KernelSystem
{
    // Set when points changed since the panel last showed them.
    public bool mIsChanged;

    // Rewards earned and not yet received, shown on the main menu.
    public int mUnReceivePoint;

    private Dictionary<EAchievementType, int> mPoints = new Dictionary<EAchievementType, int>();

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    public int GetPoint(EAchievementType type)
    {
        int value = 0;
        mPoints.TryGetValue(type, out value);
        return value;
    }

    public void AddPoint(EAchievementType type, int value, bool isTotal = false)
    {
        int old = GetPoint(type);
        if (isTotal || type == EAchievementType.MedalCollector)
        {
            mPoints[type] = System.Math.Max(old, value);
        }
        else if (value > 0)
        {
            mPoints[type] = old + value;
        }
        mIsChanged = true;
    }
}
