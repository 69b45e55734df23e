/// <summary>
/// The hero throne (type 10): mStationHero is the hero fielded on it, null when none.
/// </summary>
public class HeroThrone : Building
{
    public Hero mStationHero;

    public HeroThrone(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }
}
