/// <summary>
/// The world boss panel: the boss's hp, the player's scores, the reward share the hp gives and the
/// cost of a fight, asked of the server as the panel opens.
/// </summary>
public class ActivityWorldBossController : ActivityPanelController
{
    public UILabel LabelHp;
    public UILabel LabelScore;

    public override void BeforeShow()
    {
        base.BeforeShow();
        GameApp.ActivitiesSystem.ChallengeWorldBoss.SendQueryBossHp();
    }

    public override void PresentData(float elapsed)
    {
        base.PresentData(elapsed);
        ChallengeWorldBoss boss = GameApp.ActivitiesSystem.ChallengeWorldBoss;
        LabelHp.text = boss.BossHp + "%";
        LabelScore.text = boss.TotalScore.ToString();
    }

    protected override ECurtainType BattleType
    {
        get { return ECurtainType.ChallengeWorldBoss; }
    }

    protected override int TimeLeft
    {
        get
        {
            ChallengeWorldBoss boss = GameApp.ActivitiesSystem.ChallengeWorldBoss;
            return boss.IsOpen ? boss.ActivityEndTimeLeft : 0;
        }
    }

    protected override string Level
    {
        get { return GameApp.ActivitiesSystem.ChallengeWorldBoss.GetState().ToString(); }
    }

    protected override NpcReward GetCost()
    {
        return new NpcReward((string)GameApp.InvokeFunction(EClientConfig_FuncName.GetWorldBossSingleBattleCost.ToString(), new object[] { }));
    }

    protected override bool IsEnoughCost()
    {
        return GameApp.ActivitiesSystem.ChallengeWorldBoss.IsEnoughCost();
    }

    protected override string GetReward()
    {
        return GameApp.ActivitiesSystem.ChallengeWorldBoss.HpRewardAdd + "%";
    }
}
