/// <summary>
/// ProductType column of PayTemplate. 5 is the level pack, which LevelPackage compares by number.
/// </summary>
public enum EPayProductType
{
    Crystal = 1,
    MonthCard = 2,
    Package = 4,
}
