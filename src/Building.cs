using UnityEngine;

/// <summary>
/// A facility of the Building case: it has a level and may be upgrading, with a worker hut
/// assigned to it until mUpgradeEndTime (GameApp.GameSystemTime seconds).
/// </summary>
public class Building : Facility
{
    protected EBuildingState mBuildingState = EBuildingState.Normal;

    public int mUpgradeEndTime;

    public Building(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }

    public EBuildingState BuildingState
    {
        get { return mBuildingState; }
        set { mBuildingState = value; }
    }

    /// <summary>
    /// True while an upgrade has time left on the game clock.
    /// </summary>
    public bool IsUpgradingNow()
    {
        return mBuildingState == EBuildingState.Upgrade && mUpgradeEndTime > GameApp.GameSystemTime;
    }

    /// <summary>
    /// Starts an upgrade that ends at endTime.
    /// </summary>
    public virtual void StartUpgrade(int endTime)
    {
        mBuildingState = EBuildingState.Upgrade;
        mUpgradeEndTime = endTime;
    }

    /// <summary>
    /// Ends the upgrade: the building takes the next level's template when there is one, its hut
    /// is free again and the town counts its workers, caps and production anew; the upgrade goes
    /// to the player's tasks.
    /// </summary>
    public virtual void FinishUpgrade()
    {
        mBuildingState = EBuildingState.Normal;
        mUpgradeEndTime = 0;
        FacilityTemplate next = FacilityTemplate.GetTemplate(mFacilityTemplate.TemplateID + 1);
        if (next != null && next.Type == mFacilityTemplate.Type)
        {
            mFacilityTemplate = next;
            if (this is Barracks && mTown != null)
            {
                mTown.CountMaxCapacityPopulation();
            }
            // A new palace level may bring the player's level package.
            if (this is Palace && mTown != null && mTown == GameApp.GameWorld.PlayerTown)
            {
                GameApp.ActivitiesSystem.LevelPackage.LevelUp();
            }
        }
        if (mTown != null)
        {
            mTown.OnUpgradeFinished(this);
            if (mTown == GameApp.GameWorld.PlayerTown)
            {
                GameApp.TaskSystem.AddPoint(ETaskType.UpgradeBuildingTo, mFacilityTemplate.Type, mFacilityTemplate.Level);
                GameApp.TaskSystem.AddPoint(ETaskType.UpgradeBuildingCount, mFacilityTemplate.Type, 1);
            }
        }
    }
}
