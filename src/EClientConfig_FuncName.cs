/// <summary>
/// Names of the config functions that InvokeFunctionTemplate holds; callers pass ToString() of a
/// value to GameApp.InvokeFunction.
/// </summary>
public enum EClientConfig_FuncName
{
    GetFormationConfig,
    HeroAdventureNumber,
    VIPDailyRewards,
    GetBossRewardPercent,
    WorldBossBuildingLevel,
    GetWorldBossSingleBattleCost,
    CreateVPPool,
    HeroGetExp,
    GetScoreNum,
    GetSingleScoreReward,
    GuildWarGetBlood,
    PVPGetActivityPoint,
    ChangeNameCosts,
    GetContinuousSignInReward,
    GetMagicBeanTask,
}
