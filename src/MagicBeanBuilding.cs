/// <summary>
/// The magic bean plant that stands in the player's town while the bean system is open. It is not
/// one of the town's facilities: MagicBeanSystem holds it.
/// </summary>
public class MagicBeanBuilding : Building
{
    public MagicBeanBuilding(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }
}
