/// <summary>
/// The laboratory (type 9), where techs are researched.
/// </summary>
public class Laboratory : Building
{
    public Laboratory(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }
}
