/*
 * Tracks the day's quests, each a DailyQuest holding progress toward its template's target, and
 * three reward tiers that become claimable once 2, 4 and 6 quests are finished. Game events enter
 * through AddPoint, which updates matching quests and reports the new state to the server, and
 * claims go through GetReward. GetState serializes everything as reward states followed by quest
 * id and value pairs, and LoadFile reads that format back when the server initializes or resets
 * the quest list. SaveFile can be held back while mWaitSendServer is set and flushed later by
 * SendServerInfo.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;
using SprotoType;
using Sproto;

public class DailyQuest
{
    public DailyQuestTemplate mTemplate;

    public int mValue = 0;

    public bool mIsFinish = false;

    /// <summary>
    /// Throws when the template id is unknown. A quest whose starting value already meets
    /// TargetNumber is created finished, but its value is not clamped here.
    /// </summary>
    public DailyQuest(int questId, int value)
    {
        mTemplate = DailyQuestTemplate.GetTemplate(questId);

        if(mTemplate == null)
        {
            throw new Exception("Not Found DailyQuestTemplate By Id :" + questId);
        }

        mValue = value;

        mIsFinish = (mValue >= mTemplate.TargetNumber);
    }

    /// <summary>
    /// Accumulates progress, capping the value at TargetNumber, and a finished quest ignores
    /// further input. For a target of 5 and a value of 3, adding 4 gives 7, which is clamped to 5
    /// and marks the quest finished.
    /// </summary>
    public void AddValue(int number)
    {
        if (mIsFinish)
            return;

        int targetNumber = mTemplate.TargetNumber;

        mValue += number;

        if (mValue >= targetNumber)
        {
            mValue = targetNumber;
            mIsFinish = true;
        }   
    }

    /// <summary>
    /// Keeps the highest reported number rather than a sum. With a value of 3, a report of 2
    /// changes nothing, and a report of 6 against a target of 5 stores 5 and finishes the quest.
    /// </summary>
    public void UpdateValue(int number)
    {
        if (mIsFinish)
            return;

        int targetNumber = mTemplate.TargetNumber;

        if (number > mValue)
        {
            mValue = number;

            if (mValue >= targetNumber)
            {
                mValue = targetNumber;
                mIsFinish = true;
            }
        }
    }
}

public class DailyQuestReward
{
    public NpcReward Reward;
    public EDailyQuestState State;
    public int TemplateId;

    public DailyQuestReward(int templateid)
    {
        TemplateId = templateid;
        Reward = new NpcReward(DailyQuestTemplate.GetTemplate(TemplateId).Rewards);
        State = EDailyQuestState.UnFinish;
    }

    /// <summary>
    /// Only moves UnFinish to UnGet, so a reward that is already claimable or already claimed
    /// (WasGet) keeps its state when its threshold is reached again.
    /// </summary>
    public void SetFinish()
    {
        if (State == EDailyQuestState.UnFinish)
        {
            State = EDailyQuestState.UnGet;
        }
    }
}

public class DailyQuestSystem : KernelSystem
{
    /// <summary>
    /// Tiers 1 to 3, filled by UpdateReward from quest templates with a matching RewardsLevel.
    /// GetState reads all three, and AddPoint reads each one once its threshold is met.
    /// </summary>
    public DailyQuestReward Reward_1;
    public DailyQuestReward Reward_2;
    public DailyQuestReward Reward_3;

    public Dictionary<int, DailyQuest> DailyQuestList = new Dictionary<int, DailyQuest>();

    public int mFinishPoint = 0;

    /// <summary>
    /// Seconds between UpdatePoint refreshes. mUpdateTimeLeft starts at 0, so the first Update call
    /// refreshes at once.
    /// </summary>
    private float mUpdateTime = 2f;

    public float RefreshTimeLeft = 0;

    private float mUpdateTimeLeft = 0;

    public bool mIsHasQuest = false;

    /// <summary>
    /// While true, SaveFile only flags pending data in mHasInfoToSend instead of sending.
    /// </summary>
    public bool mWaitSendServer = false;

    private bool mHasInfoToSend = false;

    public int FinishCount
    {
        get
        {
            int finishCount = 0;

            foreach(DailyQuest dailyQuest in DailyQuestList.Values)
            {
                if (dailyQuest.mIsFinish)
                {
                    finishCount ++;
                }
            }

            return finishCount;
        }
    }
    #region 初始化 需要重置部分

    public bool Init()
    {
        mIsHasQuest = false;

        return true;
    }

    public void Update(float elapsed)
    {
        mUpdateTimeLeft -= elapsed;

        if (mUpdateTimeLeft < 0)
        {
            mUpdateTimeLeft = mUpdateTime;

            //刷新提示
            UpdatePoint();
        }
    }

    public void Quit()
    {
    }

    /// <summary>
    /// Counts the reward tiers waiting to be claimed (state UnGet) into mFinishPoint, and a null
    /// tier counts as nothing.
    /// </summary>
    public void UpdatePoint()
    {
        int finishCount = 0;
        if (Reward_1 != null)
        {
            if (Reward_1.State == EDailyQuestState.UnGet)
            {
                finishCount++;
            }
        }

        if (Reward_2 != null)
        {
            if (Reward_2.State == EDailyQuestState.UnGet)
            {
                finishCount++;
            }
        }

        if (Reward_3 != null)
        {
            if (Reward_3.State == EDailyQuestState.UnGet)
            {
                finishCount++;
            }
        }

        mFinishPoint = finishCount;
    }

    /// <summary>
    /// Rebuilds quests from the server's ids, each starting at value 0. It then picks reward tiers,
    /// restores saved progress and reward states from saveInfo, and credits training progress
    /// against the locally saved monster counts before reporting the merged state. A duplicate id
    /// makes Dictionary.Add throw.
    /// </summary>
    private void Init(List<long> infoes, int QuestDate, string saveInfo)
    {
        if (infoes != null && infoes.Count > 0)
        {
            mIsHasQuest = true;
            foreach (int id in infoes)
            {
                DailyQuest dailyQuest = new DailyQuest(id, 0);
                DailyQuestList.Add(id, dailyQuest);

            }

            UpdateReward();

            LoadFile(saveInfo);

            Dictionary<EMonsterType, int> trainMonsters = new Dictionary<EMonsterType, int>();

            // TrainingMonster holds "type,count" pairs separated by ';'. For example "3,10;5,2"
            // gives type 3 with 10 and type 5 with 2, and a repeated type or malformed pair
            // throws.
            if (LocalSaved.Instance.TrainingMonster.Length > 0)
            {
                string[] parts = LocalSaved.Instance.TrainingMonster.Split(';');

                foreach (string part in parts)
                {
                    string[] monsterInfo = part.Split(',');
                    trainMonsters.Add((EMonsterType)int.Parse(monsterInfo[0]), int.Parse(monsterInfo[1]));
                }
            }

            UpdateTrainingMonster(trainMonsters);

            SaveFile();
        }
        else
        {
            mIsHasQuest = false;
            Debug.Log("NULLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLL");
        }
    }

    /// <summary>
    /// Each template with rewards and a RewardsLevel of 1, 2 or 3 gets a fresh UnFinish reward for
    /// that tier. When two quests share a level, the later one in enumeration order wins.
    /// </summary>
    public void UpdateReward()
    {
        foreach (DailyQuest dailyQuest in DailyQuestList.Values)
        {
            if (dailyQuest.mTemplate.Rewards.Length > 0 && dailyQuest.mTemplate.RewardsLevel > 0)
            {
                DailyQuestReward dailyQuestReward = new DailyQuestReward(dailyQuest.mTemplate.TemplateID);

                if (dailyQuest.mTemplate.RewardsLevel == 1)
                {
                    Reward_1 = dailyQuestReward;
                }
                else if (dailyQuest.mTemplate.RewardsLevel == 2)
                {
                    Reward_2 = dailyQuestReward;
                }
                else if (dailyQuest.mTemplate.RewardsLevel == 3)
                {
                    Reward_3 = dailyQuestReward;
                }
            }
        }
    }

    /// <summary>
    /// Credits each unfinished TrainingMonster quest with the rise in the town's count of its
    /// target monster since beforeMonster was recorded, never a negative amount. For example 3
    /// before and 7 now adds 4, 7 before and 3 now adds 0, and a type missing before counts from 0.
    /// Types absent from the town are skipped.
    /// </summary>
    public void UpdateTrainingMonster(Dictionary<EMonsterType, int> beforeMonster)
    {
        Town myTown = GameApp.GameWorld.PlayerTown;

        foreach (DailyQuest dailyQuest in DailyQuestList.Values)
        {
            if(dailyQuest.mTemplate.QuestEType == ETaskType.TrainingMonster
                && !dailyQuest.mIsFinish)
            {
                EMonsterType eMonsterType = (EMonsterType)dailyQuest.mTemplate.TargetUnit;

                if (myTown.Monsters.ContainsKey(eMonsterType))
                {
                    int beforeNumber = 0;

                    if (beforeMonster.ContainsKey(eMonsterType))
                    {
                        beforeNumber = beforeMonster[eMonsterType];
                    }

                    int changeNumber = myTown.Monsters[eMonsterType] - beforeNumber;

                    if (changeNumber < 0)
                        changeNumber = 0;

                    dailyQuest.AddValue(changeNumber);
                }
            }
        }
    }

    public void AddPoint(ETaskType type, int targetUnit, int targetNumber)
    {
        // Progress is ignored entirely below palace level 3.
        if (GameApp.GameWorld.PlayerTown.PalaceLevel < 3)
            return;

        int finishCount = 0;

        foreach(DailyQuest dailyQuest in DailyQuestList.Values)
        {
            if (dailyQuest.mTemplate.QuestEType == type
                && !dailyQuest.mIsFinish)
            {
                switch (type)
                {
                    // Star quests accept any event whose targetUnit is at least the template's
                    // TargetUnit and add targetNumber. With TargetUnit 2, an event with targetUnit
                    // 3 counts but one with 1 does not.
                    case ETaskType.GetStarByPVP:
                    case ETaskType.GetStarByPVE:
                        {
                            if (targetUnit >= dailyQuest.mTemplate.TargetUnit)
                            {
                                dailyQuest.AddValue(targetNumber);
                                // Each matching quest triggers its own SaveFile, and each call
                                // sends the full state string.
                                SaveFile();
                            }
                            break;
                        }
                    // These report an absolute figure for one specific unit, so UpdateValue keeps
                    // the maximum instead of summing.
                    case ETaskType.UpgradeBuildingTo:
                    case ETaskType.StorageResources:
                    case ETaskType.UpgradePassiveSkill:
                        {
                            if (dailyQuest.mTemplate.TargetUnit == targetUnit)
                            {
                                dailyQuest.UpdateValue(targetNumber);
                                SaveFile();
                            }
                            break;
                        }
                    case ETaskType.PassPVELevel:
                    case ETaskType.CollectResource:
                    case ETaskType.TrainingMonster:
                    case ETaskType.UseMagicPVP:
                    case ETaskType.UseMagicPVE:
                    case ETaskType.UseMagicAny:
                    case ETaskType.DestroyBuilding:
                    case ETaskType.CrossBuilding:
                    case ETaskType.TriggerTrap:
                    case ETaskType.Rename:
                    case ETaskType.JoinGuild:
                    case ETaskType.BindAccount:
                        {
                            if (dailyQuest.mTemplate.TargetUnit == targetUnit)
                            {
                                dailyQuest.AddValue(targetNumber);
                                SaveFile();
                            }
                            break;
                        }
                    // These count any occurrence of the type without checking targetUnit.
                    case ETaskType.ShareFB:
                    case ETaskType.IviteFriend:
                    case ETaskType.PlaySPVE:
                    case ETaskType.UpgradeBuildingCount:
                    case ETaskType.ReplacePassiveSkill:
                    case ETaskType.DestroyAnyBuilding:
                    case ETaskType.HeroExpAdd:
                    case ETaskType.GetPVPStar:
                    case ETaskType.FeedDragon:
                    case ETaskType.WaterMagicBean:
                        {
                            dailyQuest.AddValue(targetNumber);
                            SaveFile();
                            break;
                        }
                }
            }

            // Counts every finished quest, not only those of this type, after this event's update.
            if (dailyQuest.mIsFinish)
            {
                finishCount++;
            }
        }

        // SaveFile has already sent the state inside the loop, so a tier that just became UnGet is
        // reported on the next save.
        if (finishCount >= 2)
        {
            Reward_1.SetFinish();
        }

        if (finishCount >= 4)
        {
            Reward_2.SetFinish();
        }

        if (finishCount >= 6)
        {
            Reward_3.SetFinish();
        }
    }

    /// <summary>
    /// Grants the reward's resources locally, marks it WasGet and records the action and
    /// achievement. It then sends the claim with the gifts, a resource checksum, the tier number
    /// and the full state string. SaveFile and UpdatePoint follow so the server and mFinishPoint
    /// reflect the claim at once.
    /// </summary>
    public void GetReward(DailyQuestReward reward)
    {
        GameApp.GameWorld.PlayerTown.AddNpcResource(reward.Reward, "daily_quest_reward");
        reward.State = EDailyQuestState.WasGet;

        GameApp.GameWorld.AddRecordAction(ERecordAction.ReceiveRewardDailyQuest, reward.TemplateId);

        GameApp.AchievementSystem.AddPoint(EAchievementType.TaskMaster, 1);

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("PalaceLevel", GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
        data.Add("RewardLevel", DailyQuestTemplate.GetTemplate(reward.TemplateId).RewardsLevel.ToString("00"));

        //发送领取信息到服务器
        ClaimDailyQuest.request request = new ClaimDailyQuest.request();
        request.gifts = reward.Reward.GetGiftRewards();
        request.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
        request.task_num = DailyQuestTemplate.GetTemplate(reward.TemplateId).RewardsLevel;
        request.status = GetState();
        GameApp.SendToServer(request, 307);
        SaveFile();
        UpdatePoint();
    }

    /// <summary>
    /// Produces for example "1,0,0;101,3;102,5" for reward states 1, 0 and 0 and quests 101 and 102
    /// at values 3 and 5, with the trailing ';' trimmed.
    /// </summary>
    private string GetState()
    {
        string saveString = ((int)(Reward_1.State )) + "," + ((int)(Reward_2.State )) + "," + ((int)(Reward_3.State)) + ";";

        foreach (DailyQuest dailyQuest in DailyQuestList.Values)
        {
            saveString += dailyQuest.mTemplate.TemplateID + "," + dailyQuest.mValue + ";";
        }

        if (saveString.Length > 0)
        {
            saveString = saveString.Substring(0, saveString.Length - 1);
        }

        return saveString;
    }

    public void InitDailyQuestSend(SprotoType.stat.DailyQuests info)
    {
        // The list is cleared even when info is null, leaving no quests, and the reward tiers are
        // not reset here.
        DailyQuestList.Clear();

        if (info == null)
            return;

        RefreshTimeLeft = info.refresh_time;
        Init(info.quests, (int)info.recv_time, info.status);
    }

    #endregion

    #region Net

    /// <summary>
    /// 服务器发起重置时间 只负责重置 不负责初始化
    /// </summary>
    /// <param name="msg"></param>
    public void On_DailyTaskNotify(SprotoTypeBase msg)
    {
        if (msg == null)
        {
            return;
        }

        Debug.Log("<color=Red>服务器发起重置命令重置7天签到</color>");
        // Applies the server's daily reset to several systems, including re-initializing the daily
        // quests from daily_quests. It then acknowledges with the notification's tid and zeroes
        // the town's daily counters.
        SprotoType.DailyTaskNotify.request response = (SprotoType.DailyTaskNotify.request)msg;
        GameApp.ActivitiesSystem.ShareMaxCount = (int)response.share;
        GameApp.ActivitiesSystem.SharePVPBattle = (int)response.pvp_share;
        GameApp.GameWorld.InitDailyMedalGift(response.daily_medal);
        InitDailyQuestSend(response.daily_quests);
        GameApp.BlackMarketSystem.InitGoodsInfo(response.black_market);
        GameApp.SignSystem.Reset7DayInfo(response.continue_sign);

        ConfirmDailyTask.request res = new ConfirmDailyTask.request();
        res.tid = response.tid;
        GameApp.SendToServer(res, 309);
        GameApp.GameWorld.PlayerTown.DailyAttackCount = 0;
        GameApp.GameWorld.PlayerTown.DailyGivedCount = 0;
        GameApp.GameWorld.PlayerTown.DailyInvitedCount = 0;
    }

    /// <summary>
    /// Sends the full state immediately unless sending is on hold, in which case the data is only
    /// marked pending for SendServerInfo.
    /// </summary>
    public void SaveFile()
    {
        if (!mWaitSendServer)
        {
            RefeshDailyQuest.request request = new RefeshDailyQuest.request();
            request.status = GetState();

            GameApp.SendToServer(request, 306);
        }
        else
        {
            mHasInfoToSend = true;
        }
    }

    /// <summary>
    /// Expects the GetState format. If any saved quest id is not in the current list, it returns
    /// before applying anything, reward states included, so a save from another quest set is
    /// discarded. A duplicate id or malformed number throws.
    /// </summary>
    public void LoadFile(string saveString)
    {
        if (saveString != null && saveString.Length > 0)
        {
            string[] savaInfo = saveString.Split(';');

            Dictionary<int, int> mystate = new Dictionary<int, int>();

            for (int i = 1; i < savaInfo.Length; i++)
            {
                var parts = savaInfo[i].Split(',');
                int questId = int.Parse(parts[0]);
                int value = int.Parse(parts[1]);
                mystate.Add(questId, value);
            }

            foreach (int id in mystate.Keys)
            {
                if (!DailyQuestList.ContainsKey(id))
                    return;
            }

            foreach (int id in mystate.Keys)
            {
                if (DailyQuestList.ContainsKey(id))
                {
                    DailyQuestList[id].mValue = mystate[id];
                    // AddValue(0) clamps the restored value to the target and sets the finished
                    // flag when the target has been reached.
                    DailyQuestList[id].AddValue(0);
                }
            }

            string[] states = savaInfo[0].Split(',');
            Reward_1.State = (EDailyQuestState)int.Parse(states[0]);
            Reward_2.State = (EDailyQuestState)int.Parse(states[1]);
            Reward_3.State = (EDailyQuestState)int.Parse(states[2]);
        }
    }


    /// <summary>
    /// Sends pending state by clearing the hold for one SaveFile call. The hold is left set
    /// afterwards whatever it was before, and nothing is sent when no data is pending.
    /// </summary>
    public void SendServerInfo()
    {
        if (mHasInfoToSend)
        {
            mWaitSendServer = false;
            SaveFile();
            mWaitSendServer = true;
            mHasInfoToSend = false;
        }
    }

    #endregion
}
