/// <summary>
/// The shop tab of Hearts, bought with Crystal.
/// </summary>
public class ShopHeart : ShopTab
{
    protected override bool Sells(ECurrencyType type)
    {
        return type == ECurrencyType.Heart;
    }
}
