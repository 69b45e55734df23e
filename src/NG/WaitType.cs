namespace NG
{
    /// <summary>
    /// The condition a Wait step holds for.
    /// </summary>
    public enum WaitType
    {
        LoadingOk,
        CreateAccount,
        CreateMonster,
        ProducingMonster,
        NpcDefenseEnd,
        NpcAttackEnd,
        SendMonster,
        ChangeBornPosition,
        SendHero,
        StartSceneOver,
        CreateMagic,
    }
}
