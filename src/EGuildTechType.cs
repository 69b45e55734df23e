/// <summary>
/// Guild tech kinds: the TechType column of GuildTechTemplate.
/// </summary>
public enum EGuildTechType
{
}
