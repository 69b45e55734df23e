/// <summary>
/// Kinds of package the server keeps for the player (pay_vp_type); the
/// promotional package is 1.
/// </summary>
public enum EActivityType
{
    PAY_VP_LEVEL = 2,
}
