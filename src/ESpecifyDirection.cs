/// <summary>
/// The direction a facility's attack is aimed in (the SpecifyDirection attack parameter).
/// </summary>
public enum ESpecifyDirection
{
    None = 0,
    LeftHand = 1,
    RightHand = 2,
    Horizontal = 3,
    Vertical = 4,
}
