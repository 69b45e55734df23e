/// <summary>
/// Battle display options: IsOptimization turns on the facing optimisation of sprites at the start
/// of a battle (the setting's "battle start effect" off).
/// </summary>
public class BattleExpand
{
    static BattleExpand msInstance;

    public bool IsOptimization = false;

    public static BattleExpand Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new BattleExpand();
            }
            return msInstance;
        }
    }
}
