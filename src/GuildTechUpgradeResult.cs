/// <summary>
/// Carries the result of a guild tech upgrade: contribution gained, currency reward, top
/// contributor's details and country ids.
/// </summary>
public class GuildTechUpgradeResult
{
    public GuildTech GuildTech;
    public int GetContribute;
    public ECurrencyType RewardType;
    public int RewardValue;

    public string TopName;
    public int TopContribute;

    public int ContributeResCount;
    public int MyCountryID;
    public int TopCountryID;
}
