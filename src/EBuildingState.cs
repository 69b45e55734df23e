/// <summary>
/// The state of a building: standing, or being upgraded by a worker.
/// </summary>
public enum EBuildingState
{
    Normal = 0,
    Upgrade = 1,
}
