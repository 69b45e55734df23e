/// <summary>
/// One guild tech at its current level.
/// </summary>
public class GuildTech
{
    public EGuildTechType TechType;
    public int Level;

    /// <summary>
    /// The row of this tech at its level, or null when the sheet has none.
    /// </summary>
    public GuildTechTemplate Template
    {
        get
        {
            if (!GuildTechTemplate.TechDic.ContainsKey(TechType))
            {
                return null;
            }
            foreach (GuildTechTemplate template in GuildTechTemplate.TechDic[TechType])
            {
                if (template.Level == Level)
                {
                    return template;
                }
            }
            return null;
        }
    }
}
