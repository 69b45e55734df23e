/// <summary>
/// A gold mine or meat mine: it produces FacilityTemplate.Product units of its
/// ProductCurrencyType an hour, and holds its output, up to its capacity, until it is collected.
/// </summary>
public class Mine : Building
{
    // Output held from before the last change of rate, and the game-clock second from which the
    // current rate counts.
    private int mHeldProduct;
    private int mProductStartTime;

    public Mine(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
        mProductStartTime = GameApp.GameSystemTime;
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

    /// <summary>
    /// How much the mine holds: gold mines hold CapacityGold, meat mines CapacityMeat.
    /// </summary>
    public int Capacity
    {
        get { return mFacilityTemplate.ProductCurrencyType == ECurrencyType.Gold ? mFacilityTemplate.CapacityGold : mFacilityTemplate.CapacityMeat; }
    }

    /// <summary>
    /// The output held now: the hourly rate with its efficiency over the game-clock time since
    /// the rate last changed, added to what was held before, up to the capacity.
    /// </summary>
    public int GetProduct()
    {
        float hours = (GameApp.GameSystemTime - mProductStartTime) / 3600f;
        int product = mHeldProduct + (int)(CountProductHour() * GetMineEfficiency(true) * hours);
        return System.Math.Max(0, System.Math.Min(product, Capacity));
    }

    /// <summary>
    /// Takes collected units out of the mine.
    /// </summary>
    public void TakeProduct(int number)
    {
        mHeldProduct = GetProduct() - number;
        mProductStartTime = GameApp.GameSystemTime;
    }

    public override void StartUpgrade(int endTime)
    {
        TakeProduct(0);
        base.StartUpgrade(endTime);
    }

    public override void FinishUpgrade()
    {
        TakeProduct(0);
        base.FinishUpgrade();
    }
}
