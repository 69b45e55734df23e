/// <summary>
/// One unit line of a battle report: what fought (mUnitType, mType, mLevel), how many fought and
/// were lost, and the monster tech it carried.
/// </summary>
public class MailBattleUnit
{
    public ECombatUnitType mUnitType;
    /// <summary>
    /// The monster or hero type for monsters and heroes; the template id for magic and items.
    /// </summary>
    public int mType;
    public int mLevel;
    public int mFightNumber;
    public int mLoseNumber;
    public int mTechType;
    public int mTechLevel;

    /// <summary>
    /// The template of this unit: the MonsterTemplate row of its type and level for monsters and
    /// heroes, mType itself for magic, items and the dragon.
    /// </summary>
    public int GetTemplateId()
    {
        if (mUnitType == ECombatUnitType.Monster || mUnitType == ECombatUnitType.Hero)
        {
            foreach (MonsterTemplate template in MonsterTemplate.msTemplates.Values)
            {
                if (template.Type == mType && template.Level == mLevel)
                {
                    return template.TemplateID;
                }
            }
            return mType * 10 + mLevel;
        }
        return mType;
    }
}
