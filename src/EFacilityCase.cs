/// <summary>
/// What kind of thing a facility is: the Case column of FacilityTemplate.
/// </summary>
public enum EFacilityCase
{
    Building = 1,
    Stair = 2,
}
