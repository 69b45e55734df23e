/// <summary>
/// The player's answer to a guild recommendation, reported to the server (rtype of
/// GuildRecommendResult).
/// </summary>
public enum ERecommendFinishType
{
    Join = 1,
    Reject = 2,
}
