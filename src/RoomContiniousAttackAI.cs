using UnityEngine;

/// <summary>
/// AI of a tar-trap defence: keeps attacking whatever stands in its room.
/// </summary>
public class RoomContiniousAttackAI : AIAgent
{
}
