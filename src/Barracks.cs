using System.Collections.Generic;

/// <summary>
/// The barracks (type 7), where troops are trained: MonstersProducting is the training queue,
/// troop type to how many are still being trained.
/// </summary>
public class Barracks : Building
{
    public Dictionary<EMonsterType, int> MonstersProducting = new Dictionary<EMonsterType, int>();

    public Barracks(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }
}
