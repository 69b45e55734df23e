/// <summary>
/// Guild settings: how many league battles count towards the weekly score.
/// </summary>
public class GuildConfigs
{
    public int GuiidWeeksIntegralNumber = 5;
}
