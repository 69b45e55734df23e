/// <summary>
/// Holds the tip kinds that the alert panel shows; ETipsType names the same enum (see
/// ETipsType.cs).
/// </summary>
public static class GuiSystem
{
    public enum ETipsType
    {
        // A reward gained: icon sprite, amount text and optionally the icon's atlas name.
        GetRewards,
        NoMoreGold,
        NoMoreBlood,
        NoMoreHeroPiece,
        ShareMaxCount,
        GetKakaoEmoji,
        Chat_Banned,
    }
}
