/// <summary>
/// A gold storage (type 5) or meat storage (type 4): the share of the town's stock it holds.
/// </summary>
public class Storage : Building
{
    public int GoldStock;

    public int MeatStock;

    public Storage(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }
}
