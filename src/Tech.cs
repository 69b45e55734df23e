using System.Collections.Generic;

/// <summary>
/// The techs researched for one building (keyed by bid) or one troop type: the level of each
/// tech type, and the tech type in use.
/// </summary>
public class Tech
{
    public int mOwnerId;

    public int mUseTech;

    public Dictionary<int, int> mLevels = new Dictionary<int, int>();

    public Tech(int ownerId)
    {
        mOwnerId = ownerId;
    }

    public int GetLevel(int techType)
    {
        int level = 0;
        mLevels.TryGetValue(techType, out level);
        return level;
    }

    public void SetLevel(int techType, int level)
    {
        mLevels[techType] = level;
    }

    /// <summary>
    /// The template of the tech in use at its researched level, or null when none is in use or
    /// its level is not in the config.
    /// </summary>
    public TechTemplate GetTechTemplateUse()
    {
        if (mUseTech == 0)
        {
            return null;
        }
        Dictionary<int, TechTemplate> levels;
        if (!TechTemplate.MonsterTechDic.TryGetValue(mUseTech, out levels))
        {
            return GetTemplate(mUseTech, GetLevel(mUseTech));
        }
        TechTemplate template;
        levels.TryGetValue(GetLevel(mUseTech), out template);
        return template;
    }

    private static TechTemplate GetTemplate(int techType, int level)
    {
        foreach (TechTemplate template in TechTemplate.msTemplates.Values)
        {
            if (template.TechType == techType && template.Level == level)
            {
                return template;
            }
        }
        return null;
    }
}
