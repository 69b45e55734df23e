/// <summary>
/// Task and daily quest kinds: the QuestType column of DailyQuestTemplate.
/// </summary>
public enum ETaskType
{
    /// <summary>
    /// The numbers are the values written in the QuestType column, beginning at 1. A row's meaning
    /// rests on each number staying with its member, so renumbering or inserting in the middle
    /// changes which task existing rows describe.
    /// </summary>
    UpgradeBuildingTo = 1,
    UpgradeBuildingCount = 2,
    CollectResource = 3,
    StorageResources = 4,
    TrainingMonster = 5,
    PassPVELevel = 6,
    GetStarByPVE = 7,
    GetStarByPVP = 8,
    GetPVPStar = 9,
    UseMagicPVE = 10,
    UseMagicPVP = 11,
    UseMagicAny = 12,
    DestroyBuilding = 13,
    DestroyAnyBuilding = 14,
    CrossBuilding = 15,
    TriggerTrap = 16,
    UpgradePassiveSkill = 17,
    ReplacePassiveSkill = 18,
    HeroExpAdd = 19,
    FeedDragon = 20,
    WaterMagicBean = 21,
    PlaySPVE = 22,
    Rename = 23,
    JoinGuild = 24,
    BindAccount = 25,
    ShareFB = 26,
    IviteFriend = 27,
}
