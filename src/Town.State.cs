using System;
using System.Collections.Generic;
using UnityEngine;
using SprotoType;

/// <summary>
/// The town's state: its facilities on the grid of rooms, its currencies, troops, heroes and
/// armies, and the loading of a town from the server's town message.
/// </summary>
public partial class Town
{
    // A town is at least this many columns wide.
    public const int DefaultColumnsNumber = 8;

    private Dictionary<int, Facility> mFacilities = new Dictionary<int, Facility>();
    // The magic bean plant of the layout: none of its facilities; the player's town puts it up.
    private MagicBeanBuilding mMagicBeanBuilding;
    public Room[,] mRooms = new Room[0, 0];
    private int mRowsNumber;
    private int mColumnsNumber;

    private Dictionary<EMonsterType, int> mMonsters = new Dictionary<EMonsterType, int>();
    private Dictionary<EHeroType, Hero> mHeroes = new Dictionary<EHeroType, Hero>();
    private List<CombatUnit> mExpeditionsArmy = new List<CombatUnit>();
    private List<CombatUnit> mDefenseArmy = new List<CombatUnit>();

    private int mCrystalNumber;
    private int mGoldStockTotal;
    private int mMeatStockTotal;
    private int mGoldMax;
    private int mMeatMax;
    private int mBlood1;
    private int mBlood2;
    private int mBlood3;
    private int mBlood4;
    private int mSpirit;
    private int mHeroPiece;
    private int mHeartNumber;
    private int mActivity_Point;
    private int mSpeederBuilding1;
    private int mSpeederBuilding2;
    private int mSpeederBuilding3;
    private int mProductGoldHour;
    private int mProductMeatHour;
    private int mWorkerNumber;
    private int mWorkerMaxNumber;
    private int mMonsterPopula;

    // Grave stones left by battles: "row,column" to how many (at most 3).
    private Dictionary<string, int> mGraveStone = new Dictionary<string, int>();
    private List<GameObject> mStones = new List<GameObject>();

    public BattleSettlement BattleSettlement;
    public NpcManager mNpcManager = NpcManager.Instance;
    public bool mIsMonsterChanged;
    public bool mIsInitOver;
    public int mRevengeId;
    public float mProtectTimeLeft;

    // Techs by building id, and by troop type.
    public Dictionary<int, Tech> mBuildingTechs = new Dictionary<int, Tech>();
    public Dictionary<int, Tech> mMonsterTechs = new Dictionary<int, Tech>();

    public GameObject mTownObject;
    public GameObject mTownDoor;
    public GameObject mBackGround;
    public GameObject mVIPGameObject;
    // The building being placed and not yet confirmed, if any.
    public Facility mVirtualFacility;

    /// <summary>
    /// Raised for each building object made while the town loads, with its building id.
    /// </summary>
    public event Action<int, GameObject> Playback;

    public int PlayerId;
    public string NickName = string.Empty;
    public int PlayerLevel = 1;
    public int ExpNumber;
    public int Medal;
    public int GuildId;
    public int NewValue;
    public int VipPointShow;
    public int VIPLevel;
    public int ActiveTimeLeft;
    public int CountryNumber;
    public int FlagChangeTime;
    public int DailyAttackCount;
    public int DailyGivedCount;
    public int DailyInvitedCount;
    public int TotalInviteCount;
    public bool IsExpeditions;
    public int MaxCapacityPopulation;

    public Town()
    {
    }

    public Town(SprotoType.town.Town townInfo)
    {
        LoadTownInfo(townInfo);
    }

    public Dictionary<int, Facility> Facilities
    {
        get { return mFacilities; }
    }

    public int RowsNumber
    {
        get { return mRowsNumber; }
    }

    public int ColumnsNumber
    {
        get { return mColumnsNumber; }
    }

    public Dictionary<EMonsterType, int> Monsters
    {
        get { return mMonsters; }
    }

    public Dictionary<EHeroType, Hero> Heroes
    {
        get { return mHeroes; }
    }

    public List<CombatUnit> ExpeditionsArmy
    {
        get { return mExpeditionsArmy; }
    }

    public List<CombatUnit> DefenseArmy
    {
        get { return mDefenseArmy; }
    }

    public int CrystalNumber
    {
        get { return mCrystalNumber; }
        set { mCrystalNumber = value; }
    }

    public int GoldStockTotal
    {
        get { return mGoldStockTotal; }
    }

    public int MeatStockTotal
    {
        get { return mMeatStockTotal; }
    }

    public int GoldMax
    {
        get { return mGoldMax; }
    }

    public int MeatMax
    {
        get { return mMeatMax; }
    }

    public int Blood1
    {
        get { return mBlood1; }
        set { mBlood1 = value; }
    }

    public int Blood2
    {
        get { return mBlood2; }
        set { mBlood2 = value; }
    }

    public int Blood3
    {
        get { return mBlood3; }
        set { mBlood3 = value; }
    }

    public int Blood4
    {
        get { return mBlood4; }
        set { mBlood4 = value; }
    }

    public int Spirit
    {
        get { return mSpirit; }
        set { mSpirit = value; }
    }

    public int HeroPiece
    {
        get { return mHeroPiece; }
        set { mHeroPiece = value; }
    }

    public int HeartNumber
    {
        get { return mHeartNumber; }
        set { mHeartNumber = value; }
    }

    public int Activity_Point
    {
        get { return mActivity_Point; }
        set { mActivity_Point = value; }
    }

    public int SpeederBuilding1
    {
        get { return mSpeederBuilding1; }
        set { mSpeederBuilding1 = value; }
    }

    public int SpeederBuilding2
    {
        get { return mSpeederBuilding2; }
        set { mSpeederBuilding2 = value; }
    }

    public int SpeederBuilding3
    {
        get { return mSpeederBuilding3; }
        set { mSpeederBuilding3 = value; }
    }

    /// <summary>
    /// Magic points live in the magic room; 0 without one.
    /// </summary>
    public int PointNumber
    {
        get { return MagicRoom != null ? MagicRoom.PointNumber : 0; }
    }

    public int ProductGoldHour
    {
        get { return mProductGoldHour; }
    }

    public int ProductMeatHour
    {
        get { return mProductMeatHour; }
    }

    public int WorkerNumber
    {
        get { return mWorkerNumber; }
    }

    public int WorkerMaxNumber
    {
        get { return mWorkerMaxNumber; }
    }

    public int MonsterPopula
    {
        get { return mMonsterPopula; }
    }

    public Palace Palace
    {
        get { return GetFirst<Palace>(); }
    }

    /// <summary>
    /// The palace's level; 0 for a town without a palace.
    /// </summary>
    public int PalaceLevel
    {
        get
        {
            Palace palace = Palace;
            return palace != null ? palace.FacilityTemplate.Level : 0;
        }
    }

    public MagicRoom MagicRoom
    {
        get { return GetFirst<MagicRoom>(); }
    }

    public List<WorkerHut> WorkerHuts
    {
        get { return GetAll<WorkerHut>(); }
    }

    public List<Barracks> Barracks
    {
        get { return GetAll<Barracks>(); }
    }

    public List<Building> Buildings
    {
        get { return GetAll<Building>(); }
    }

    private T GetFirst<T>() where T : Facility
    {
        foreach (Facility facility in mFacilities.Values)
        {
            T t = facility as T;
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    private List<T> GetAll<T>() where T : Facility
    {
        List<T> list = new List<T>();
        foreach (Facility facility in mFacilities.Values)
        {
            T t = facility as T;
            if (t != null)
            {
                list.Add(t);
            }
        }
        return list;
    }

    /// <summary>
    /// Builds the town from the server's message: the facilities of the layout (template id =
    /// type * 100 + level, type = bid % 256) with the barracks' queues, the rooms, the worker
    /// assignments and the techs; then counts capacities, stocks, workers, production and
    /// population.
    /// </summary>
    public void LoadTownInfo(SprotoType.town.Town townInfo)
    {
        mIsInitOver = false;
        mFacilities.Clear();
        mMagicBeanBuilding = null;
        if (townInfo.profile != null)
        {
            NickName = townInfo.profile.name;
            if (townInfo.profile.HasLevel)
            {
                PlayerLevel = (int)townInfo.profile.level;
            }
            ExpNumber = (int)townInfo.profile.exp;
            VIPLevel = (int)townInfo.profile.vip_level;
            VipPointShow = (int)townInfo.profile.vip_point;
            FlagChangeTime = (int)townInfo.profile.flag_change_time;
            GuildId = (int)townInfo.profile.guild_id;
            Medal = (int)townInfo.profile.medal;
        }
        if (townInfo.training != null && townInfo.training.troops != null)
        {
            foreach (common.Troop troop in townInfo.training.troops)
            {
                // A hero comes as a troop of its hero type, at its level among the troop levels.
                Dictionary<int, MonsterTemplate> heroLevels;
                if (MonsterTemplate.HeroDic.TryGetValue((EHeroType)troop.troop_type, out heroLevels))
                {
                    town.TroopLevel heroLevel = null;
                    if (townInfo.troop_levels != null)
                    {
                        townInfo.troop_levels.TryGetValue(troop.troop_type, out heroLevel);
                    }
                    MonsterTemplate heroTemplate;
                    if (heroLevels.TryGetValue(heroLevel != null ? (int)heroLevel.level : 1, out heroTemplate))
                    {
                        AddHero(heroTemplate);
                    }
                    continue;
                }
                EMonsterType monsterType = (EMonsterType)troop.troop_type;
                int count = 0;
                mMonsters.TryGetValue(monsterType, out count);
                mMonsters[monsterType] = count + (int)troop.count;
            }
        }
        // The grid: one row per row used, at least DefaultColumnsNumber columns.
        int rows = 0;
        int columns = DefaultColumnsNumber;
        List<Facility> loaded = new List<Facility>();
        if (townInfo.layout != null)
        {
            foreach (town.BuildingProfile profile in townInfo.layout.Values)
            {
                int bid = (int)profile.bid;
                int type = bid % 256;
                int level = (int)profile.level;
                FacilityTemplate template = FacilityTemplate.GetTemplate(type * 100 + level);
                if (template == null)
                {
                    Debug.LogError("LoadTownInfo: no template for building " + bid + " level " + level);
                    continue;
                }
                Facility facility = CreateFacility(bid, template, (int)profile.x, (int)profile.y);
                // A barracks goes on with its queue: the troops in training order, the first one
                // trained at the queue's timestamp.
                Barracks barracks = facility as Barracks;
                if (barracks != null && profile.training != null && profile.training.troops != null)
                {
                    foreach (common.Troop troop in profile.training.troops)
                    {
                        barracks.Queue((EMonsterType)troop.troop_type, (int)troop.count);
                    }
                    barracks.mProduceEndTime = (int)profile.training.timestamp;
                }
                if (facility is MagicBeanBuilding)
                {
                    mMagicBeanBuilding = (MagicBeanBuilding)facility;
                    continue;
                }
                loaded.Add(facility);
                rows = Math.Max(rows, facility.LocationRows + 1);
                columns = Math.Max(columns, facility.LocationColumns + template.Tile);
            }
        }
        mRowsNumber = rows;
        mColumnsNumber = columns;
        mRooms = new Room[mRowsNumber, mColumnsNumber];
        for (int i = 0; i < mRowsNumber; i++)
        {
            for (int j = 0; j < mColumnsNumber; j++)
            {
                mRooms[i, j] = new Room(this, i, j);
            }
        }
        foreach (Facility facility in loaded)
        {
            mFacilities[facility.FacilityId] = facility;
            facility.FillRoomId();
        }
        // Worker huts and the buildings they upgrade.
        if (townInfo.worker_dorms != null)
        {
            foreach (town.WorkerDorm dorm in townInfo.worker_dorms.Values)
            {
                WorkerHut hut = GetFacilityByID((int)dorm.bid) as WorkerHut;
                if (hut == null)
                {
                    continue;
                }
                hut.BuildingId = (int)dorm.working_bid;
                Building building = GetFacilityByID(hut.BuildingId) as Building;
                if (building != null)
                {
                    building.StartUpgrade((int)dorm.timestamp);
                }
            }
        }
        LoadTechs(townInfo.profile_ext);
        // The objects: one per facility under the town's root object, which rides on the GameApp
        // object; staircases carry their index after the prefab's name.
        mTownObject = new GameObject("Town");
        mTownObject.transform.parent = GameApp.msInstance.transform;
        int staircases = 0;
        foreach (Facility facility in loaded)
        {
            GameObject go = facility.CreateGameObject(mTownObject.transform);
            if (facility.FacilityTemplate.BuildType == EBuildingType.Staircase)
            {
                go.name += staircases++;
            }
            if (Playback != null)
            {
                Playback(facility.FacilityId, go);
            }
        }
        CountGoldAndMeatMax();
        CountGoldAndMeatStock();
        LoadCurrencies(townInfo.checksum);
        InitWorker();
        CountProductHour();
        CountMonsterPopula();
        CountMaxCapacityPopulation();
        mIsInitOver = true;
    }

    /// <summary>
    /// The player's currencies as the server keeps them; gold and meat fill the stores up to
    /// their capacity.
    /// </summary>
    private void LoadCurrencies(common.Checksum checksum)
    {
        if (checksum == null)
        {
            return;
        }
        mCrystalNumber = (int)checksum.crystal;
        mGoldStockTotal = Math.Min((int)checksum.gold, mGoldMax);
        AllotGold(mGoldStockTotal);
        mMeatStockTotal = Math.Min((int)checksum.meat, mMeatMax);
        AllotMeat(mMeatStockTotal);
        mBlood1 = (int)checksum.blood1;
        mBlood2 = (int)checksum.blood2;
        mBlood3 = (int)checksum.blood3;
        mBlood4 = (int)checksum.blood4;
        mSpirit = (int)checksum.spirit;
        mHeroPiece = (int)checksum.hero_piece;
        mHeartNumber = (int)checksum.heart;
        mActivity_Point = (int)checksum.activity_point;
    }

    /// <summary>
    /// The troops the town can hold: what each barracks holds (its template's Product, as the
    /// magic room's points).
    /// </summary>
    public void CountMaxCapacityPopulation()
    {
        int capacity = 0;
        foreach (Barracks barracks in Barracks)
        {
            capacity += barracks.FacilityTemplate.Product;
        }
        MaxCapacityPopulation = capacity;
    }

    private void LoadTechs(town.TownProfileExt profileExt)
    {
        mBuildingTechs = new Dictionary<int, Tech>();
        mMonsterTechs = new Dictionary<int, Tech>();
        if (profileExt == null)
        {
            return;
        }
        if (profileExt.building_techs != null)
        {
            foreach (town.BuildingTech buildingTech in profileExt.building_techs.Values)
            {
                Tech tech = new Tech((int)buildingTech.bid);
                tech.mUseTech = (int)buildingTech.ttype;
                tech.SetLevel((int)buildingTech.ttype, (int)buildingTech.level);
                mBuildingTechs[tech.mOwnerId] = tech;
            }
        }
        if (profileExt.troop_techs != null)
        {
            foreach (town.TroopTech troopTech in profileExt.troop_techs.Values)
            {
                Tech tech = new Tech((int)troopTech.troop_type);
                tech.mUseTech = (int)troopTech.use_tech;
                if (troopTech.techs != null)
                {
                    foreach (town.TroopTechItem item in troopTech.techs.Values)
                    {
                        tech.SetLevel((int)item.ttype, (int)item.level);
                    }
                }
                mMonsterTechs[tech.mOwnerId] = tech;
            }
        }
    }

    /// <summary>
    /// Makes the facility of the kind its building type calls for.
    /// </summary>
    private Facility CreateFacility(int bid, FacilityTemplate template, int rows, int columns)
    {
        if (template.FacilityCase != EFacilityCase.Building)
        {
            return new Facility(this, bid, template, rows, columns);
        }
        switch (template.BuildType)
        {
            case EBuildingType.Palace:
                return new Palace(this, bid, template, rows, columns);
            case EBuildingType.GoldStorage:
            case EBuildingType.MeatStorage:
                return new Storage(this, bid, template, rows, columns);
            case EBuildingType.GoldMine:
            case EBuildingType.MeatMine:
                return new Mine(this, bid, template, rows, columns);
            case EBuildingType.Worker:
                return new WorkerHut(this, bid, template, rows, columns);
            case EBuildingType.MagicRoom:
                return new MagicRoom(this, bid, template, rows, columns);
            case EBuildingType.Barracks:
                return new Barracks(this, bid, template, rows, columns);
            case EBuildingType.Laboratory:
                return new Laboratory(this, bid, template, rows, columns);
            case EBuildingType.HeroThrone:
                return new HeroThrone(this, bid, template, rows, columns);
            case EBuildingType.DragonLair:
                return new DragonLair(this, bid, template, rows, columns);
            case EBuildingType.MagicBean:
                return new MagicBeanBuilding(this, bid, template, rows, columns);
        }
        return new Building(this, bid, template, rows, columns);
    }

    public Room GetRoomByLocation(int rows, int columns)
    {
        if (mRooms == null || rows < 0 || columns < 0 || rows >= mRooms.GetLength(0) || columns >= mRooms.GetLength(1))
        {
            return null;
        }
        return mRooms[rows, columns];
    }

    public Facility GetFacilityByID(int facilityId)
    {
        Facility facility = null;
        if (facilityId != 0)
        {
            mFacilities.TryGetValue(facilityId, out facility);
        }
        return facility;
    }

    /// <summary>
    /// The facility whose object is the given one or one of its parents.
    /// </summary>
    public Facility GetFacilityByGameObject(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return null;
        }
        Transform transform = gameObject.transform;
        while (transform != null)
        {
            foreach (Facility facility in mFacilities.Values)
            {
                if (facility.GameObject != null && facility.GameObject == transform.gameObject)
                {
                    return facility;
                }
            }
            if (mVirtualFacility != null && mVirtualFacility.GameObject == transform.gameObject)
            {
                return mVirtualFacility;
            }
            transform = transform.parent;
        }
        return null;
    }

    /// <summary>
    /// The first free place, row by row from the bottom, where a facility of the template fits;
    /// null when there is none.
    /// </summary>
    public FacilityLocation GetVirtualBuildingBirthLocation(FacilityTemplate facilityTemplate)
    {
        if (facilityTemplate == null)
        {
            return null;
        }
        for (int i = 0; i < mRowsNumber; i++)
        {
            for (int j = 0; j < mColumnsNumber; j++)
            {
                if (IsCanMoveToNewLocation(GetRoomByLocation(i, j), facilityTemplate, 0))
                {
                    return new FacilityLocation(i, j);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A new building id of the type: the next free index in the high bytes.
    /// </summary>
    private int NewFacilityId(int type)
    {
        int index = 1;
        foreach (int bid in mFacilities.Keys)
        {
            index = Math.Max(index, bid / 256 + 1);
        }
        return index * 256 + type;
    }

    /// <summary>
    /// Adds a building of the template at the first place it fits; null when none is left.
    /// </summary>
    public Building AddBuilding(FacilityTemplate facilityTemplate)
    {
        FacilityLocation location = GetVirtualBuildingBirthLocation(facilityTemplate);
        if (location == null)
        {
            return null;
        }
        Building building = CreateFacility(NewFacilityId(facilityTemplate.Type), facilityTemplate, location.Rows, location.Columns) as Building;
        if (building == null)
        {
            return null;
        }
        mFacilities[building.FacilityId] = building;
        building.FillRoomId();
        if (mTownObject != null)
        {
            building.CreateGameObject(mTownObject.transform);
        }
        CountGoldAndMeatMax();
        CountWorker();
        CountProductHour();
        CountMaxCapacityPopulation();
        return building;
    }

    /// <summary>
    /// Drops the building being placed, if any.
    /// </summary>
    public void CancelBuild()
    {
        if (mVirtualFacility == null)
        {
            return;
        }
        mVirtualFacility.ClearRoomId();
        if (mVirtualFacility.GameObject != null)
        {
            UnityEngine.Object.Destroy(mVirtualFacility.GameObject);
        }
        mVirtualFacility = null;
    }

    /// <summary>
    /// A hut with no building to work on, or null.
    /// </summary>
    public WorkerHut GetFreeWorkerHut()
    {
        foreach (WorkerHut hut in WorkerHuts)
        {
            if (hut.BuildingId == 0)
            {
                return hut;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the player the hero of the template; a hero already owned is kept.
    /// </summary>
    public Hero AddHero(MonsterTemplate template)
    {
        if (template == null)
        {
            return null;
        }
        Hero hero;
        if (!mHeroes.TryGetValue(template.HeroType, out hero))
        {
            hero = new Hero(template);
            mHeroes.Add(template.HeroType, hero);
        }
        return hero;
    }

    /// <summary>
    /// Every hero of the game: the owned ones, and a fresh unowned one for each other type.
    /// </summary>
    public List<Hero> GetAllHero()
    {
        List<Hero> list = new List<Hero>();
        foreach (EHeroType heroType in MonsterTemplate.HeroDic.Keys)
        {
            Hero hero;
            if (!mHeroes.TryGetValue(heroType, out hero))
            {
                hero = new Hero(heroType);
            }
            list.Add(hero);
        }
        return list;
    }

    /// <summary>
    /// The hero throne the hero is fielded on; with null, the first throne that has a hero.
    /// </summary>
    public HeroThrone GetHeroSationThrone(Hero hero)
    {
        foreach (HeroThrone throne in GetAll<HeroThrone>())
        {
            if (hero == null ? throne.mStationHero != null : throne.mStationHero == hero)
            {
                return throne;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts the troops the town holds.
    /// </summary>
    public void CountMonsterPopula()
    {
        int popula = 0;
        foreach (int count in mMonsters.Values)
        {
            popula += count;
        }
        mMonsterPopula = popula;
    }

    /// <summary>
    /// Adds every currency of a reward, then its items.
    /// </summary>
    public void AddNpcResource(NpcReward reward, string reason)
    {
        if (reward == null)
        {
            return;
        }
        foreach (KeyValuePair<ECurrencyType, int> kv in reward.Values())
        {
            AddResources(kv.Key, kv.Value, true, reason);
        }
        foreach (KeyValuePair<ClientItemTemplate, int> kv in reward.mItems)
        {
            GameApp.ItemSystem.AddItem(kv.Key.TemplateID, kv.Value, true);
        }
    }

    public bool ReductHeart(int number)
    {
        if (number < 0 || mHeartNumber < number)
        {
            return false;
        }
        mHeartNumber -= number;
        return true;
    }

    /// <summary>
    /// Makes the town a new army for a battle of the type (unless one waits, made before or left
    /// by a battle that settles none), and the settlement it will end with.
    /// </summary>
    public BattleSettlement StartForBattle(EBattleType battleType)
    {
        if (mExpeditionsArmy.Count == 0)
        {
            BuildArmy();
        }
        BattleSettlement = new BattleSettlement(battleType);
        BattleSettlement.MagicPoints = PointNumber;
        return BattleSettlement;
    }

    /// <summary>
    /// The army: each kind of the town's troops (at its first level) with its count, then each
    /// hero it owns that has health left, with that health.
    /// </summary>
    private void BuildArmy()
    {
        foreach (KeyValuePair<EMonsterType, int> troop in mMonsters)
        {
            foreach (MonsterTemplate template in MonsterTemplate.msTemplates.Values)
            {
                if (troop.Value > 0 && !template.IsItHero && template.MonsterType == troop.Key && template.Level == 1)
                {
                    mExpeditionsArmy.Add(new CombatUnit(ECombatUnitType.Monster, template, troop.Value));
                }
            }
        }
        foreach (Hero hero in mHeroes.Values)
        {
            if (hero.mIsOwned && hero.mHpLife > 0f)
            {
                CombatUnit unit = new CombatUnit(ECombatUnitType.Hero, hero.mMonsterTemplate, 1);
                unit.HeroHealthPoint = hero.mHpLife;
                mExpeditionsArmy.Add(unit);
            }
        }
    }

    /// <summary>
    /// VIP time: seconds added to what is left.
    /// </summary>
    public void VIPActive(int seconds)
    {
        if (seconds <= 0)
        {
            return;
        }
        ActiveTimeLeft = Math.Max(0, ActiveTimeLeft) + seconds;
        if (VIPLevel == 0)
        {
            VIPLevel = 1;
        }
    }

    /// <summary>
    /// VIP points; the VIP level they make is the server's.
    /// </summary>
    public void AddVipPoint(int point)
    {
        if (point <= 0)
        {
            return;
        }
        VipPointShow += point;
    }

    /// <summary>
    /// Tells the server of a VIP point product bought for its price in crystals; its caller spends
    /// the price and adds the points itself, and the reply brings the server's VIP level.
    /// </summary>
    public bool VIPBuyPoint(int templateId, int point)
    {
        VIPPointProductTemplate template = VIPPointProductTemplate.GetTemplate(templateId);
        if (template == null || point <= 0)
        {
            return false;
        }
        SprotoType.BuyVipPoint.request request = new SprotoType.BuyVipPoint.request();
        request.template_id = templateId;
        request.point = point;
        request.crystal = template.Price;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_BUY_VIP_POINT);
        return true;
    }

    /// <summary>
    /// The VIP building: it stands beside the player's town from its load, under the town's object,
    /// and a tap on it opens the month cards.
    /// </summary>
    public void CreateVIPGameObject()
    {
        if (mVIPGameObject == null && mTownObject != null)
        {
            mVIPGameObject = GameApp.InstantiatePrefab("Facilities/Vipbuilding/Prefabs/Vipbuilding");
            mVIPGameObject.transform.parent = mTownObject.transform;
            mVIPGameObject.transform.position = GridManager.RoomPosition(0, -2);
        }
    }

    public void UpdateKakaoInviteTaskState(int level)
    {
        TotalInviteCount = Math.Max(TotalInviteCount, level);
    }

    /// <summary>
    /// Moves the background by a part of the camera's move, for depth.
    /// </summary>
    public void MoveBackGround(Vector3 delta)
    {
        if (mBackGround != null)
        {
            mBackGround.transform.position += delta * 0.5f;
        }
    }

    /// <summary>
    /// Troop objects are made by the battle; the town only clears its grave stones.
    /// </summary>
    public void ResetMonstersObject()
    {
        DestroyStones();
        mIsMonsterChanged = false;
    }

    /// <summary>
    /// The town as a message: its profile and layout, as LoadTownInfo reads them.
    /// </summary>
    public SCTOWN GetTown(bool withTechs)
    {
        SCTOWN result = new SCTOWN();
        result.profile = new town.TownProfile();
        result.profile.name = NickName;
        result.profile.castle_level = PalaceLevel;
        result.layout = new Dictionary<long, town.BuildingProfile>();
        foreach (Facility facility in mFacilities.Values)
        {
            town.BuildingProfile profile = new town.BuildingProfile();
            profile.bid = facility.FacilityId;
            profile.x = facility.LocationRows;
            profile.y = facility.LocationColumns;
            profile.level = facility.FacilityTemplate.Level;
            result.layout.Add(profile.bid, profile);
        }
        return result;
    }

    /// <summary>
    /// A town message from its Lua-table text form: Name, and Layout as a list of
    /// { Bid, X, Y, Level } tables.
    /// </summary>
    public static SCTOWN GetSCTownByXTable(XTable table)
    {
        SCTOWN result = new SCTOWN();
        result.profile = new town.TownProfile();
        result.profile.name = table.Contains("Name") ? table.String("Name") : string.Empty;
        result.layout = new Dictionary<long, town.BuildingProfile>();
        if (table.Contains("Layout"))
        {
            XTable layout = table["Layout"] as XTable;
            List<string> keys = layout != null ? layout.Keys : new List<string>();
            foreach (string key in keys)
            {
                XTable item = layout[key] as XTable;
                if (item == null)
                {
                    continue;
                }
                town.BuildingProfile profile = new town.BuildingProfile();
                profile.bid = item.Int("Bid");
                profile.x = item.Int("X");
                profile.y = item.Int("Y");
                profile.level = item.Int("Level");
                result.layout[profile.bid] = profile;
            }
        }
        // The army, as the town message carries it: troops by type and count, each hero as a
        // troop of its hero type with its level among the troop levels.
        result.training = new town.TrainingProduce();
        result.training.troops = new List<common.Troop>();
        result.troop_levels = new Dictionary<long, town.TroopLevel>();
        foreach (XTable troop in Entries(table, "Troops"))
        {
            result.training.troops.Add(new common.Troop { troop_type = troop.Int("Type"), count = troop.Int("Count") });
        }
        foreach (XTable hero in Entries(table, "Heroes"))
        {
            result.training.troops.Add(new common.Troop { troop_type = hero.Int("Type"), count = 1 });
            result.troop_levels[hero.Int("Type")] = new town.TroopLevel { troop_type = hero.Int("Type"), level = hero.Int("Level") };
        }
        return result;
    }

    private static List<XTable> Entries(XTable table, string key)
    {
        List<XTable> entries = new List<XTable>();
        XTable list = table.Contains(key) ? table[key] as XTable : null;
        foreach (string item in list != null ? list.Keys : new List<string>())
        {
            if (list[item] is XTable)
            {
                entries.Add((XTable)list[item]);
            }
        }
        return entries;
    }
}
