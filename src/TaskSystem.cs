using System.Collections.Generic;

/// <summary>
/// The player's tasks: progress by task type and target unit (the highest value reported for
/// stock-like tasks, a running total for the others), passed on to the daily quests.
/// </summary>
public class TaskSystem : KernelSystem
{
    // Tasks finished and not yet collected, shown on the main menu: a magic bean hunt counts from
    // the end of its time until it is collected (MagicBeanSystem).
    public int mFinishPoint;

    private Dictionary<ETaskType, Dictionary<int, int>> mPoints = new Dictionary<ETaskType, Dictionary<int, int>>();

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

    public int GetPoint(ETaskType type, int targetUnit)
    {
        Dictionary<int, int> units;
        int value = 0;
        if (mPoints.TryGetValue(type, out units))
        {
            units.TryGetValue(targetUnit, out value);
        }
        return value;
    }

    /// <summary>
    /// Records progress: StorageResources tasks keep the highest total reported, other tasks add
    /// the value up. The daily quests get the same report.
    /// </summary>
    public void AddPoint(ETaskType type, int targetUnit, int value = 1)
    {
        Dictionary<int, int> units;
        if (!mPoints.TryGetValue(type, out units))
        {
            units = new Dictionary<int, int>();
            mPoints.Add(type, units);
        }
        int old = GetPoint(type, targetUnit);
        units[targetUnit] = type == ETaskType.StorageResources ? System.Math.Max(old, value) : old + value;
        if (GameApp.DailyQuestSystem != null)
        {
            GameApp.DailyQuestSystem.AddPoint(type, targetUnit, value);
        }
    }
}
