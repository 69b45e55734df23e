/// <summary>
/// The castle intrude panel: the level of CastleIntrude with its stars and the rewards of its
/// castle; a start costs a heart.
/// </summary>
public class ActivityCastleIntrudeController : ActivityPanelController
{
    protected override ECurtainType BattleType
    {
        get { return ECurtainType.CastleIntrude; }
    }

    protected override int TimeLeft
    {
        get { return (int)GameApp.ActivitiesSystem.CastleIntrude.mTimeLeft; }
    }

    protected override string Level
    {
        get
        {
            CastleIntrude castle = GameApp.ActivitiesSystem.CastleIntrude;
            return castle.mCurrentLevel + "/" + castle.mMaxLevel;
        }
    }

    protected override int Star
    {
        get { return GameApp.ActivitiesSystem.CastleIntrude.mCurrentStar; }
    }

    protected override string GetReward()
    {
        ExpeditionaryRewardTemplate template = ExpeditionaryRewardTemplate.GetTemplate(GameApp.ActivitiesSystem.CastleIntrude.mCurrentLevel);
        return template != null ? StarRewards(template.GetReward) : string.Empty;
    }
}
