/// <summary>
/// One guild battle reward line: Type is an ECurrencyType, or an item template id above 10000.
/// </summary>
public class LordWarReward
{
    public int Type;
    public int Num;

    public LordWarReward()
    {
    }

    public LordWarReward(int type, int num)
    {
        Type = type;
        Num = num;
    }
}
