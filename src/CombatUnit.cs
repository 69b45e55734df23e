/// <summary>
/// One entry of an army sent into (or defending in) a battle: a troop type with its count, a hero,
/// a magic, an item or a dragon, and what the battle left of it.
/// </summary>
public class CombatUnit
{
    public ECombatUnitType CombatUnitType;

    public MonsterTemplate MonsterTemplate;

    // How many were sent, and how many died in the battle.
    public int Count;

    public int DeathCount;

    // A hero's health (0 to 1) at the end of the battle.
    public float HeroHealthPoint = 1f;

    public CombatUnit()
    {
    }

    public CombatUnit(ECombatUnitType combatUnitType, MonsterTemplate monsterTemplate, int count)
    {
        CombatUnitType = combatUnitType;
        MonsterTemplate = monsterTemplate;
        Count = count;
    }

    /// <summary>
    /// The deaths, never more than were sent.
    /// </summary>
    public int GetRealDeathCount()
    {
        if (DeathCount < 0)
        {
            return 0;
        }
        return DeathCount > Count ? Count : DeathCount;
    }
}
