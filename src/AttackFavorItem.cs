/*
 * Plain data pair linking a battle unit type to a species id.
 */
using System;

public class AttackFavorItem
{
    public BattleUnitType Type;
    public int  SpeciesId;
}
