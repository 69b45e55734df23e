/// <summary>
/// The field a battle runs on; it shares the battle's context.
/// </summary>
public class BattleStage
{
    public BattleContext Context;

    public BattleStage(BattleContext context)
    {
        Context = context;
    }
}
