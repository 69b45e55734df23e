using System.Collections.Generic;

/// <summary>
/// Training troops in the barracks of the player's town: a troop is queued for its cost in meat
/// while the town has room for it, and joins the town's troops when its time is up.
/// </summary>
public partial class Town
{
    /// <summary>
    /// Why a troop is not queued.
    /// </summary>
    public enum ETrainRefusal
    {
        None,
        Cost,
        Capacity,
    }

    /// <summary>
    /// The first level of a troop kind, which holds its training data.
    /// </summary>
    public static MonsterTemplate TrainTemplate(EMonsterType type)
    {
        MonsterTemplate lowest = null;
        foreach (MonsterTemplate template in MonsterTemplate.msTemplates.Values)
        {
            if (!template.IsItHero && template.MonsterType == type && (lowest == null || template.Level < lowest.Level))
            {
                lowest = template;
            }
        }
        return lowest;
    }

    /// <summary>
    /// The troop kinds a barracks of the level trains, by kind.
    /// </summary>
    public static List<MonsterTemplate> TrainableMonsters(int barracksLevel)
    {
        List<MonsterTemplate> list = new List<MonsterTemplate>();
        foreach (MonsterTemplate template in MonsterTemplate.msTemplates.Values)
        {
            if (!template.IsItHero && TrainTemplate(template.MonsterType) == template && template.BarracksLevel > 0 && template.BarracksLevel <= barracksLevel)
            {
                list.Add(template);
            }
        }
        list.Sort((a, b) => a.Type.CompareTo(b.Type));
        return list;
    }

    /// <summary>
    /// The troops queued in every barracks.
    /// </summary>
    public int ProducingPopula
    {
        get
        {
            int count = 0;
            foreach (Barracks barracks in Barracks)
            {
                count += barracks.mTrainingQueue.Count;
            }
            return count;
        }
    }

    /// <summary>
    /// Queues one troop of the kind in the barracks, paying its cost, and tells the server. Refused
    /// when the town's troops and queues fill its capacity, or when the meat is short.
    /// </summary>
    public ETrainRefusal TrainMonster(Barracks barracks, MonsterTemplate template)
    {
        if (MonsterPopula + ProducingPopula >= MaxCapacityPopulation)
        {
            return ETrainRefusal.Capacity;
        }
        if (!IsEnoughCurrency(ECurrencyType.Meat, template.TrainCost))
        {
            return ETrainRefusal.Cost;
        }
        ReductResources(ECurrencyType.Meat, template.TrainCost, "train_monster");
        int end = barracks.QueueEndTime + template.TrainTime;
        if (barracks.mTrainingQueue.Count == 0)
        {
            barracks.mProduceEndTime = end;
        }
        barracks.Queue(template.MonsterType, 1);

        SendTraining(barracks, new Dictionary<EMonsterType, int> { { template.MonsterType, 1 } }, end, false);
        return ETrainRefusal.None;
    }

    /// <summary>
    /// Troops whose time is up leave their queue for the town's troops; the daily quests count
    /// them.
    /// </summary>
    public void UpdateTraining()
    {
        Dictionary<EMonsterType, int> before = null;
        foreach (Barracks barracks in Barracks)
        {
            Dictionary<EMonsterType, int> trained = new Dictionary<EMonsterType, int>();
            while (barracks.mTrainingQueue.Count > 0 && barracks.mProduceEndTime <= GameApp.GameSystemTime)
            {
                if (before == null)
                {
                    before = new Dictionary<EMonsterType, int>(mMonsters);
                }
                EMonsterType type = barracks.mTrainingQueue[0];
                barracks.mTrainingQueue.RemoveAt(0);
                if (--barracks.MonstersProducting[type] <= 0)
                {
                    barracks.MonstersProducting.Remove(type);
                }
                int count;
                mMonsters.TryGetValue(type, out count);
                mMonsters[type] = count + 1;
                trained.TryGetValue(type, out count);
                trained[type] = count + 1;
                if (barracks.mTrainingQueue.Count > 0)
                {
                    barracks.mProduceEndTime += TrainTemplate(barracks.mTrainingQueue[0]).TrainTime;
                }
            }
            if (trained.Count > 0)
            {
                SendTraining(barracks, trained, GameApp.GameSystemTime, true);
            }
        }
        if (before != null)
        {
            CountMonsterPopula();
            mIsMonsterChanged = true;
            if (GameApp.DailyQuestSystem.mIsHasQuest)
            {
                GameApp.DailyQuestSystem.UpdateTrainingMonster(before);
                GameApp.DailyQuestSystem.SaveFile();
            }
            GameApp.GameWorld.SaveTrainingMonster();
        }
    }

    // Tells the server of troops queued in the barracks, or trained there with the town's troops.
    private void SendTraining(Barracks barracks, Dictionary<EMonsterType, int> troops, int timestamp, bool trained)
    {
        SprotoType.Training.request request = new SprotoType.Training.request();
        request.bid = barracks.FacilityId;
        request.training = new SprotoType.town.TrainingProduce();
        request.training.troops = Troops(troops);
        request.training.timestamp = timestamp;
        if (trained)
        {
            request.troops = Troops(mMonsters);
        }
        request.checksum = GenResourceCheckSum();
        GameApp.SendToServer(request, (int)EServerMsgId.LC_TOWN_TRAINING);
    }

    private static List<SprotoType.common.Troop> Troops(Dictionary<EMonsterType, int> troops)
    {
        List<SprotoType.common.Troop> list = new List<SprotoType.common.Troop>();
        foreach (KeyValuePair<EMonsterType, int> kv in troops)
        {
            list.Add(new SprotoType.common.Troop { troop_type = (int)kv.Key, count = kv.Value });
        }
        return list;
    }
}
