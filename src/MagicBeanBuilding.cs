using UnityEngine;

/// <summary>
/// The magic bean plant: a building of the town's layout that answers taps on the Bean layer. In
/// the player's town MagicBeanSystem holds it and runs its hunts.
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
