/// <summary>
/// The magic room (type 8): it holds the town's magic points, up to FacilityTemplate.Product, full
/// as the town loads.
/// PointRecoverTime is the game-clock second the next point comes back, 0 when none is due.
/// </summary>
public class MagicRoom : Building
{
    private int mPointNumber;

    public int PointRecoverTime;

    public MagicRoom(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
        mPointNumber = PointMaxNumber;
    }

    public int PointNumber
    {
        get { return mPointNumber; }
        set { mPointNumber = value; }
    }

    public int PointMaxNumber
    {
        get { return mFacilityTemplate.Product; }
    }

    /// <summary>
    /// Adds points; rewards may fill the room past its maximum.
    /// </summary>
    public void AddPointNumber(int number)
    {
        if (number <= 0)
        {
            return;
        }
        mPointNumber += number;
    }
}
