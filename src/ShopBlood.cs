/// <summary>
/// The shop tab of Blood currencies, bought with Crystal.
/// </summary>
public class ShopBlood : ShopTab
{
    protected override bool Sells(ECurrencyType type)
    {
        return type == ECurrencyType.Blood1 || type == ECurrencyType.Blood2 || type == ECurrencyType.Blood3 || type == ECurrencyType.Blood4;
    }
}
