using UnityEngine;

/// <summary>
/// A worker hut (type 6). BuildingId is the building its worker is upgrading, 0 when free.
/// </summary>
public class WorkerHut : Building
{
    public int BuildingId;

    private GameObject mWorker;

    public WorkerHut(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }

    public bool IsFree
    {
        get { return BuildingId == 0; }
    }

    /// <summary>
    /// Shows the worker at home when the hut is free, and hides it while it works elsewhere.
    /// </summary>
    public void ShowWorker()
    {
        if (mGameObject == null)
        {
            return;
        }
        if (mWorker == null)
        {
            mWorker = new GameObject("Worker");
            mWorker.transform.parent = mGameObject.transform;
        }
        mWorker.SetActive(BuildingId == 0);
    }
}
