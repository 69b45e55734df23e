using UnityEngine;

/// <summary>
/// The magic bean plant: it comes with the town's layout but is none of the town's facilities (it
/// takes no part in battles). Only the player's own town puts it up, in the room it stands in,
/// answering taps on the Bean layer; there MagicBeanSystem holds it and runs its hunts.
/// </summary>
public class MagicBeanBuilding : Building
{
    public MagicBeanBuilding(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
        : base(town, facilityId, facilityTemplate, rows, columns)
    {
    }

    public override GameObject CreateGameObject(Transform parent)
    {
        GameObject go = base.CreateGameObject(parent);
        go.layer = LayerMask.NameToLayer("Bean");
        return go;
    }
}
