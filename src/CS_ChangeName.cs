/// <summary>
/// Castle-protocol rename of the player's town.
/// </summary>
public class CS_ChangeName : MSerialize
{
    public string Name;
}
