/// <summary>
/// The palace (building type 1): its level is the town's level, and it stores gold and meat.
/// </summary>
public class Palace : Building
{
    public int GoldStock;

    public int MeatStock;

    public Palace(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }
}
