namespace NG
{
    /// <summary>
    /// The kind of one guide step. Save is 0, the default of a child that names no other kind.
    /// </summary>
    public enum NodeType
    {
        Save = 0,
        Hidden,
        Show,
        Click,
        Play,
        Say,
        Move,
        MoveMainCamera,
        TweenMainCamera,
        OpenBox,
        CloseBox,
        Wait,
        Start,
        Free,
        OpenBuild,
        OpenHero,
        OCScrollView,
        BattlePause,
        WaitLabel,
        OpenPve,
        ClosePve,
        LayerUsable,
        LayerDisabled,
        Translate,
        AlphaSprite,
        PlayMusic,
        PlaySound,
        UpdatePveProcess,
    }
}
