/// <summary>
/// VIP settings: the palace level from which VIP packs are offered.
/// </summary>
public class VipConfig
{
    public int OpenPalaceLevel = 1;
}
