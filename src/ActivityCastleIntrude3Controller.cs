/// <summary>
/// Hero Sam's adventure panel: the level of SamHeroTreasure with its stars, cost and rewards.
/// </summary>
public class ActivityCastleIntrude3Controller : ActivityPanelController
{
    protected override ECurtainType BattleType
    {
        get { return ECurtainType.ChallengeSamHero; }
    }

    protected override int TimeLeft
    {
        get { return GameApp.ActivitiesSystem.SamHeroTreasure.TimeLeft; }
    }

    protected override string Level
    {
        // Only the current level number is shown here, with no maximum.
        get { return GameApp.ActivitiesSystem.SamHeroTreasure.CurrentLevel.ToString(); }
    }

    protected override int Star
    {
        get { return GameApp.ActivitiesSystem.SamHeroTreasure.CurrentStar; }
    }

    protected override NpcReward GetCost()
    {
        // SamHeroTreasure picks the template for its current level itself.
        HeroAdventureTemplate template = GameApp.ActivitiesSystem.SamHeroTreasure.GetCurrentTemplate();
        return template != null ? template.GetCost() : null;
    }

    protected override bool IsEnoughCost()
    {
        return GameApp.ActivitiesSystem.SamHeroTreasure.IsEnoughCost();
    }

    protected override bool IsLocked()
    {
        // This panel is locked only when the current level has no template or cost, and no other
        // lock check is made.
        return GetCost() == null;
    }

    protected override string GetReward()
    {
        HeroAdventureTemplate template = GameApp.ActivitiesSystem.SamHeroTreasure.GetCurrentTemplate();
        // When there is no current template, the reward text is empty.
        return template != null ? StarRewards(template.GetReward) : string.Empty;
    }
}
