/// <summary>
/// The tabs of the Build panel, chosen by its "BuildType" attribute; the guide keeps the one it
/// points at.
/// </summary>
public enum EBuildType
{
    CreditExchange1 = 1,
    Altar = 2,
    Building = 3,
    Defense = 4,
    Train = 5,
}
