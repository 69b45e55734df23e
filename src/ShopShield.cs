/// <summary>
/// The shop tab of protection and the other goods no other tab sells (speeders, summon keys,
/// potions and items), bought with Crystal.
/// </summary>
public class ShopShield : ShopTab
{
    protected override bool Sells(ECurrencyType type)
    {
        return type >= ECurrencyType.SpeederBuilding1 && type != ECurrencyType.WhiteIronMineral && type != ECurrencyType.WhiteIronIngot;
    }
}
