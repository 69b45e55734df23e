/// <summary>
/// Phase of the guild battle: nothing scheduled, preparing, fighting, or over.
/// </summary>
public enum EDomainBattleState
{
    None = 0,
    Prepare = 1,
    Combating = 2,
    End = 3,
}
