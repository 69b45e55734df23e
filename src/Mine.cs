/// <summary>
/// A gold mine or meat mine: it produces FacilityTemplate.Product units of its
/// ProductCurrencyType an hour.
/// </summary>
public class Mine : Building
{
    public Mine(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }

    /// <summary>
    /// Units produced an hour; an upgrading mine produces nothing.
    /// </summary>
    public float CountProductHour()
    {
        if (mBuildingState == EBuildingState.Upgrade)
        {
            return 0f;
        }
        return mFacilityTemplate.Product;
    }

    /// <summary>
    /// The production factor: 1, plus the player's resource-addition buff (a percentage) when
    /// withBuff is set.
    /// </summary>
    public float GetMineEfficiency(bool withBuff)
    {
        float efficiency = 1f;
        if (withBuff && GameApp.ActivitiesSystem != null && GameApp.ActivitiesSystem.ActivityBuff != null)
        {
            efficiency += GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.ResourceAddition);
        }
        return efficiency;
    }
}
