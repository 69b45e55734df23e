/// <summary>
/// Kinds of social share; the value is the SocialShareTemplate id.
/// </summary>
public enum EShareType
{
    PVPBattle = 1,
    Hero = 2,
}
