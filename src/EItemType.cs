/// <summary>
/// Item kinds: the Type column of ClientItemTemplate. A resource item stands for the currency its
/// CSubTypeID names.
/// </summary>
public enum EItemType
{
    Resource = 1,
    Consumable = 2,
    Hero = 3,
}
