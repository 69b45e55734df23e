/// <summary>
/// What a crystal-spend confirmation ("Type" of the WindowUseCrystal attributes) pays for.
/// </summary>
public enum EUseDoubleType
{
    Gold = 1,
    Meat = 2,
    Time = 3,
    AddVIPPoint = 4,
}
