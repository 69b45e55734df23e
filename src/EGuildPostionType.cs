/// <summary>
/// Guild positions: the Position column of GuildPositionTemplate. The name is also the
/// localization key of the position.
/// </summary>
public enum EGuildPostionType
{
    King = 1,
    Rider = 2,
    Commoner = 3,
    Sentry = 4,
}
