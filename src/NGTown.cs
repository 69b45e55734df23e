/// <summary>
/// Towns of the newbie guide's battles. Each battle's towns are Lua-table text in the game data,
/// Resources/NGBattle/&lt;battle id&gt;.txt: { Defense = { town }, Attack = { town } }, each town in
/// the form Town.GetSCTownByXTable reads. A missing battle or side gives null.
/// </summary>
public class NGTown
{
    XTable Load(int battleId)
    {
        string text = GameApp.ResLoader.GetLuaFile("NGBattle/" + battleId);
        return XDataExchange.Lua.GetTable(text);
    }

    SCTOWN GetSide(int battleId, string side)
    {
        XTable battle = Load(battleId);
        if (battle == null || !battle.Contains(side))
        {
            return null;
        }
        XTable town = battle[side] as XTable;
        return town != null ? Town.GetSCTownByXTable(town) : null;
    }

    public SCTOWN Attack_DefenseTown(int battleId)
    {
        return GetSide(battleId, "Defense");
    }

    public SCTOWN Attack_AttackTown(int battleId)
    {
        return GetSide(battleId, "Attack");
    }
}
