/// <summary>
/// Main-menu features that appear only from a palace level on (see GameWorld.GetViewStartPalaceLevel).
/// </summary>
public enum EIconShowState
{
    Sign7Day,
    GuildIcon,
    WorldBoss,
}
