using System.Collections.Generic;

/// <summary>
/// The barracks (type 7), where troops are trained: MonstersProducting is the training queue,
/// troop type to how many are still being trained; mTrainingQueue holds them in training order,
/// the first one trained at mProduceEndTime (GameApp.GameSystemTime seconds).
/// </summary>
public class Barracks : Building
{
    public Dictionary<EMonsterType, int> MonstersProducting = new Dictionary<EMonsterType, int>();
    public List<EMonsterType> mTrainingQueue = new List<EMonsterType>();
    public int mProduceEndTime;

    public Barracks(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }

    /// <summary>
    /// The second the last troop of the queue is trained; the game clock's now for an empty queue.
    /// </summary>
    public int QueueEndTime
    {
        get
        {
            if (mTrainingQueue.Count == 0)
            {
                return GameApp.GameSystemTime;
            }
            int end = mProduceEndTime;
            for (int i = 1; i < mTrainingQueue.Count; i++)
            {
                end += Town.TrainTemplate(mTrainingQueue[i]).TrainTime;
            }
            return end;
        }
    }

    /// <summary>Troops of a kind join the end of the queue.</summary>
    public void Queue(EMonsterType type, int count)
    {
        for (int i = 0; i < count; i++)
        {
            mTrainingQueue.Add(type);
        }
        int queued;
        MonstersProducting.TryGetValue(type, out queued);
        MonstersProducting[type] = queued + count;
    }
}
