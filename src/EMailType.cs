/// <summary>
/// Kind of a mail log: an attack the player made, a defence of the player's town, or a system mail.
/// </summary>
public enum EMailType
{
    Attack = 1,
    Defense = 2,
    System = 3,
}
