/// <summary>
/// Why a town is visited, passed to the curtain as "VisitType": a friend (the curtain closes the
/// friends panel) or another player from a ranking or a guild (it closes the guild members panel).
/// </summary>
public enum EVisitType
{
    CheckFriend = 1,
    CheckOther = 2,
}
