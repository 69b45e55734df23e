namespace NG
{
    /// <summary>
    /// What starts a guide sequence: the first launch, a palace level, a building click or a
    /// finished dungeon level.
    /// </summary>
    public enum LoadType
    {
        Auto,
        PalaceLevel,
        BuildingClick,
        FinishPve,
    }
}
