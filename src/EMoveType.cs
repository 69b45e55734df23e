/// <summary>
/// What a press on the town does: nothing decided yet, pan the camera or drag the chosen
/// building.
/// </summary>
public enum EMoveType
{
    Free,
    Camera,
    Facility,
}
