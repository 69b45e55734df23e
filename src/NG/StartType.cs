namespace NG
{
    /// <summary>
    /// The action of a Start step.
    /// </summary>
    public enum StartType
    {
        StartScene,
        InputName,
        NGBattle,
        CanClick,
        CannotClick,
        ShowBornPosition,
        CannotClickAll,
        CanClickAll,
        CanRay,
        CanNotRay,
        CanMoveCamera,
        CanNotMoveCamera,
    }
}
