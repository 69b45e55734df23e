using UnityEngine;

/// <summary>
/// The guild battle's town info panel; the battle map shows Infos up close and Info from afar.
/// </summary>
public class GuildInfoConroller : GuiController
{
    public GameObject Info;
    public GameObject Infos;
}
