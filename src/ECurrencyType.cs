/// <summary>
/// Resource and currency kinds. The name doubles as the icon sprite name.
/// </summary>
public enum ECurrencyType
{
    Gold = 1,
    Meat = 2,
    Crystal = 3,
    Blood1 = 4,
    Blood2 = 5,
    Blood3 = 6,
    Blood4 = 7,
    Spirit = 8,
    Heart = 9,
    HeroPiece = 10,
    Point = 11,
    Activity_Point = 12,
    VIP_Point = 13,
    VIP_Times = 14,
    SpeederBuilding1 = 15,
    SpeederBuilding2 = 16,
    SpeederBuilding3 = 17,
    SummonKey_1 = 18,
    SummonKey_2 = 19,
    SummonKey_3 = 20,
    HeroExpPotion_1 = 21,
    HeroExpPotion_2 = 22,
    HeroExpPotion_3 = 23,
    WhiteIronMineral = 24,
    WhiteIronIngot = 25,
    Item = 26,
    ItemNew = 27,
}
