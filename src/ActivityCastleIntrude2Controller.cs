/// <summary>
/// Jim's treasure panel: the level of ChallengeJim with its stars, cost and rewards; a level above
/// the palace's is locked.
/// </summary>
public class ActivityCastleIntrude2Controller : ActivityPanelController
{
    protected override ECurtainType BattleType
    {
        get { return ECurtainType.ChallengeJim; }
    }

    protected override int TimeLeft
    {
        get { return (int)GameApp.ActivitiesSystem.ChallengeJim.mTimeLeft; }
    }

    protected override string Level
    {
        get
        {
            ChallengeJim jim = GameApp.ActivitiesSystem.ChallengeJim;
            // The level is shown as current over maximum, so levels 3 and 10 give "3/10".
            return jim.mCurrentLevel + "/" + jim.mMaxLevel;
        }
    }

    protected override int Star
    {
        get { return GameApp.ActivitiesSystem.ChallengeJim.mCurrentStar; }
    }

    protected override NpcReward GetCost()
    {
        // The cost comes from the template row for the current level. A level with no row gives
        // null.
        JimTreasureTemplate template = JimTreasureTemplate.GetTemplate(GameApp.ActivitiesSystem.ChallengeJim.mCurrentLevel);
        return template != null ? template.GetCost() : null;
    }

    protected override bool IsEnoughCost()
    {
        return GameApp.ActivitiesSystem.ChallengeJim.IsEnoughCost();
    }

    protected override bool IsLocked()
    {
        // GetCost is checked first, so a level without a template is locked whatever
        // ChallengeJim.IsLocked would return.
        return GetCost() == null || GameApp.ActivitiesSystem.ChallengeJim.IsLocked();
    }

    protected override string GetReward()
    {
        JimTreasureTemplate template = JimTreasureTemplate.GetTemplate(GameApp.ActivitiesSystem.ChallengeJim.mCurrentLevel);
        // When no template exists for the current level, the reward text is empty.
        return template != null ? StarRewards(template.GetReward) : string.Empty;
    }
}
