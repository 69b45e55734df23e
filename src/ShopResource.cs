/// <summary>
/// The shop tab of Gold, meat and white iron, bought with Crystal.
/// </summary>
public class ShopResource : ShopTab
{
    protected override bool Sells(ECurrencyType type)
    {
        return type == ECurrencyType.Gold || type == ECurrencyType.Meat || type == ECurrencyType.WhiteIronMineral || type == ECurrencyType.WhiteIronIngot;
    }
}
