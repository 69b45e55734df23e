using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Building in the player's town: a new building waits as the virtual building until it is
/// placed, upgrades take a free worker hut until the server's end time, and mines hand over the
/// output they hold.
/// </summary>
public partial class Town
{
    /// <summary>
    /// Why an upgrade or a placement is refused.
    /// </summary>
    public enum EBuildRefusal
    {
        None,
        NoFreeWorker,
        PalaceLevel,
        MaxLevel,
        Upgrading,
        NoPlace,
    }

    /// <summary>
    /// Makes the building of the template as the virtual building, at the first place it fits,
    /// with its object in the town; null when no place is left.
    /// </summary>
    public Building CreateVirtualBuilding(FacilityTemplate facilityTemplate)
    {
        CancelBuild();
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
        if (mTownObject != null)
        {
            building.CreateGameObject(mTownObject.transform);
        }
        mVirtualFacility = building;
        return building;
    }

    /// <summary>
    /// Places the virtual building at the location for good and tells the server. A free worker
    /// hut is needed to build.
    /// </summary>
    public EBuildRefusal PlaceVirtualBuilding(FacilityLocation location)
    {
        Facility facility = mVirtualFacility;
        if (facility == null || location == null)
        {
            return EBuildRefusal.NoPlace;
        }
        if (GetFreeWorkerHut() == null)
        {
            return EBuildRefusal.NoFreeWorker;
        }
        facility.SaveLocationInEdit(location);
        mVirtualFacility = null;
        mFacilities[facility.FacilityId] = facility;
        CountGoldAndMeatMax();
        CountWorker();
        CountProductHour();
        CountMaxCapacityPopulation();
        GlobalEvent.DispatchTownLayoutChanged();
        SprotoType.BuildBuilding.request request = new SprotoType.BuildBuilding.request();
        request.bid = facility.FacilityId;
        request.x = facility.LocationRows;
        request.y = facility.LocationColumns;
        request.level = facility.FacilityTemplate.Level;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_TOWN_BUILD);
        return EBuildRefusal.None;
    }

    /// <summary>
    /// Starts the upgrade of the building with a free worker hut and asks the server for its end
    /// time. Refused while it upgrades, at its last level, when the next level needs a higher
    /// palace, or with no free hut.
    /// </summary>
    public EBuildRefusal UpgradeBuilding(Building building)
    {
        if (building.BuildingState == EBuildingState.Upgrade || GetWorkerIdFromFacilityId(building.FacilityId) != 0)
        {
            return EBuildRefusal.Upgrading;
        }
        FacilityTemplate next = FacilityTemplate.GetTemplate(building.FacilityTemplate.TemplateID + 1);
        if (next == null || next.Type != building.FacilityTemplate.Type)
        {
            return EBuildRefusal.MaxLevel;
        }
        if (next.PalaceLevel > PalaceLevel)
        {
            return EBuildRefusal.PalaceLevel;
        }
        WorkerHut hut = GetFreeWorkerHut();
        if (hut == null)
        {
            return EBuildRefusal.NoFreeWorker;
        }
        hut.BuildingId = building.FacilityId;
        hut.ShowWorker();
        CountWorker();
        SprotoType.UpgradeBuilding.request request = new SprotoType.UpgradeBuilding.request();
        request.bid = building.FacilityId;
        request.worker_bid = hut.FacilityId;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_TOWN_UPGRADE);
        return EBuildRefusal.None;
    }

    /// <summary>
    /// The server's answer to an upgrade: the building upgrades until the end time, or, refused,
    /// its hut is free again.
    /// </summary>
    public void OnUpgradeStarted(int facilityId, bool started, int endTime)
    {
        Building building = GetFacilityByID(facilityId) as Building;
        if (building == null)
        {
            return;
        }
        if (started)
        {
            building.StartUpgrade(endTime);
        }
        else
        {
            FreeWorker(facilityId);
            CountWorker();
        }
        CountProductHour();
    }

    /// <summary>
    /// Everything after a finished upgrade: the hut is free, and workers, caps, production and
    /// population are counted again.
    /// </summary>
    public void OnUpgradeFinished(Building building)
    {
        WorkerHut hut = GetWorkerHut(GetWorkerIdFromFacilityId(building.FacilityId));
        FreeWorker(building.FacilityId);
        if (hut != null)
        {
            hut.ShowWorker();
        }
        CountWorker();
        CountGoldAndMeatMax();
        CountGoldAndMeatStock();
        CountProductHour();
        CountMonsterPopula();
    }

    /// <summary>
    /// Collects the output a mine holds into the stores; what the stores cannot take stays in the
    /// mine. Returns the amount collected.
    /// </summary>
    public int CollectMine(Mine mine)
    {
        int product = mine.GetProduct();
        if (product <= 0)
        {
            return 0;
        }
        ECurrencyType currency = mine.FacilityTemplate.ProductCurrencyType;
        int left = currency == ECurrencyType.Gold ? CollectGold(product) : CollectMeat(product);
        int collected = Mathf.Max(0, product - left);
        mine.TakeProduct(collected);
        if (collected > 0)
        {
            GameApp.TaskSystem.AddPoint(ETaskType.CollectResource, (int)currency, collected);
            SprotoType.MultiCollect.request request = new SprotoType.MultiCollect.request();
            SprotoType.town.CollectUnit unit = new SprotoType.town.CollectUnit();
            unit.bid = mine.FacilityId;
            unit.amount = collected;
            request.units = new List<SprotoType.town.CollectUnit> { unit };
            request.checksum = GenResourceCheckSum();
            GameApp.SendToServer(request, (int)EServerMsgId.LC_TOWN_COLLECT);
        }
        return collected;
    }

    /// <summary>
    /// The mines of the town.
    /// </summary>
    public List<Mine> Mines
    {
        get { return GetAll<Mine>(); }
    }

    /// <summary>
    /// The magic bean plant of the town, if its layout holds one.
    /// </summary>
    public MagicBeanBuilding MagicBeanBuilding
    {
        get { return mMagicBeanBuilding; }
    }
}
