/// <summary>
/// The tabs of the shop window; ShopController opens the one its "ShopType" attribute names.
/// </summary>
public enum EShopType
{
    Crystal = 0,
    Blood = 1,
    Heart = 2,
    Shield = 3,
    Resource = 4,
}
