/// <summary>
/// The hero throne (type 10): mStationHero is the hero fielded on it, null when none. A throne
/// fields one of the town's heroes that no other throne holds.
/// </summary>
public class HeroThrone : Building
{
    public Hero mStationHero;

    public HeroThrone(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
        foreach (Hero hero in town.Heroes.Values)
        {
            if (hero.mIsOwned && town.GetHeroSationThrone(hero) == null)
            {
                mStationHero = hero;
                break;
            }
        }
    }
}
