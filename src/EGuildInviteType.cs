/// <summary>
/// How a guild takes new members. The name is also the localization key shown on a search row.
/// </summary>
public enum EGuildInviteType
{
    Open = 1,
    Apply = 2,
    Close = 3,
}
