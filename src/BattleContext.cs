/// <summary>
/// State of the battle being fought or replayed: the towns, the settlement, whether it has started
/// or been left, and how much of the defender's town (by building weight) is destroyed.
/// </summary>
public class BattleContext
{
    public BattleSettlement Settlement;
    /// <summary>The attacker's town, which is settled at the end.</summary>
    public Town MyTown;
    public Town EnemyTown;
    public LevelTemplate Level;
    public bool VoluntarilyQuit = false;
    public bool IsStarted = false;
    public bool IsEnemyPalaceDestroyed = false;
    /// <summary>Percent (0 to 100) of the defender's building weight destroyed.</summary>
    public float DestoryPercent = 0f;
    public int AllWightNum = 0;
    public int AliveWightNum = 0;
    /// <summary>The stage the battle runs on; null outside a battle.</summary>
    public BattleStage CurrentStage;
}
