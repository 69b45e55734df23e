/*
 * Keeps the town's resource bookkeeping: grave stones counted per grid cell, checks for moving a
 * facility onto room tiles, binding worker huts to buildings, and spending and granting every
 * currency. Gold and meat are held as the totals mGoldStockTotal and mMeatStockTotal, and
 * AllotGold and AllotMeat spread those totals over the built storage buildings after each change,
 * so every path that changes a total must re-allot. Spending goes through ReductResources, which
 * sends each currency to a Reduct method that refuses negative amounts or amounts above the
 * balance. Grants go through AddResources, which clamps gold and meat to their maximums, reports
 * analytics and shows a reward tip. InitWorker binds free huts to upgrading buildings before
 * calling CountWorker, so the free-worker count matches the new bindings.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using SprotoType;

public partial class Town {
    /// <summary>
    /// Spawns one of the prefabs Tombstone1 to Tombstone6 at the given position and tracks it in
    /// mStones, then counts the stone against the "row,columns" key. Returns true for the first
    /// three stones on a cell and false after that. The stone is spawned and tracked even when
    /// false is returned, so the fourth call for "2,5" still puts a stone in the scene.
    /// </summary>
    public bool AddGraveStone(int row, int columns, Vector3 position) {
        System.Random ran = new System.Random();
        // Next's upper bound is exclusive, so randKey falls in 1 to 6.
        int randKey = ran.Next(1, 7);
        GameObject stone = GameApp.InstantiatePrefab("Effect/Prefabs/Tombstone" + randKey);
        stone.transform.position = position;
        mStones.Add(stone);
        // The key joins row and column with a comma, which StonesToString writes back out
        // unchanged.
        string key = row + "," + columns;
        if (!mGraveStone.ContainsKey(key)) {
            mGraveStone.Add(key, 0);
        }
        // The count is capped at 3; a cell already at 3 keeps 3.
        if (mGraveStone[key] < 3) {
            mGraveStone[key] += 1;
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// Destroys every tracked stone object and empties the list, but leaves the per-cell counts in
    /// mGraveStone untouched.
    /// </summary>
    private void DestroyStones() {
        foreach (GameObject stone in mStones) {
            UnityEngine.Object.Destroy(stone);
        }
        mStones.Clear();
    }
    /// <summary>
    /// Writes each cell as "row,col,count" and joins the cells with ";". For example, {"1,2":3,
    /// "0,4":1} becomes "1,2,3;0,4,1". Cells appear in dictionary enumeration order, and no stones
    /// gives an empty string.
    /// </summary>
    private string StonesToString() {
        string value = string.Empty;
        foreach (string key in mGraveStone.Keys) {
            value += key + "," + mGraveStone[key] + ";";
        }
        // Drops the trailing ";" added by the last entry.
        if (value.Length > 0) {
            value = value.Substring(0, value.Length - 1);
        }
        return value;
    }
    /// <summary>
    /// A room whose ceiling, wall and floor all hold moveId counts as free, so a facility can be
    /// placed over cells it already fills. Any other room falls through to the plain layer check.
    /// </summary>
    private bool IsCanMoveWithOneRoom(Room room, FacilityTemplate facilityTemplate, int moveId) {
        if (room == null) {
            return false;
        }
        if (room.Ceiling == moveId && room.Wall == moveId && room.Floor == moveId) {
            return true;
        }
        return IsCanMoveWithOneRoom(room, facilityTemplate);
    }
    /// <summary>
    /// Refuses a room when any layer the template places on is already taken (non-zero). A
    /// wall-placed template on a room with Wall = 7 fails. Each flag is tested in turn, because a
    /// false condition moves on to the next else-if. A null room is never placeable.
    /// </summary>
    private bool IsCanMoveWithOneRoom(Room room, FacilityTemplate facilityTemplate) {
        if (room == null) {
            return false;
        }
        if (facilityTemplate.PlacementCeiling && room.Ceiling != 0) {
            return false;
        } else if (facilityTemplate.PlacementWall && room.Wall != 0) {
            return false;
        } else if (facilityTemplate.PlacementFloor && room.Floor != 0) {
            return false;
        } 
        return true;
    }
    /// <summary>
    /// Outside edit mode, dropping a facility back on its own cell always succeeds. Stairs get
    /// extra row rules, and then every tile the template spans must be free.
    /// </summary>
    public bool IsCanMoveToNewLocation(Facility facility, FacilityLocation newLocation) {
        Room room = GetRoomByLocation(newLocation.Rows, newLocation.Columns);
        if (room == null) {
            return false;
        }
        // This shortcut applies only outside edit mode; in edit mode the same cell still goes
        // through the full checks.
        if (!GameApp.GameGui.IsEdit) {
            if (facility.LocationRows == newLocation.Rows && facility.LocationColumns == newLocation.Columns) {
                return true;
            }
        }
        if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Stair) {
            if (GameApp.GameGui.IsEdit) {
                // In edit mode a stair may only go into a row where every column has a room and no
                // room holds another stair.
                for (int i = 0; i < ColumnsNumber; i++) {
                    Room testRoom = GetRoomByLocation(newLocation.Rows, i);
                    if (testRoom == null || testRoom.IsOtherStair(facility)) {
                        return false;
                    }
                }
            } else {
                // Outside edit mode a stair cannot change rows.
                if (facility.LocationRows != room.Rows) {
                    return false;
                }
            }
        }
        if(IsCanMoveToNewLocation(room, facility.FacilityTemplate, facility.FacilityId)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Checks Tile consecutive rooms to the right of startRoom in the same row. With Tile = 3 at
    /// column 4, it checks columns 4, 5 and 6. A column off the grid gives a null room, which
    /// fails.
    /// </summary>
    private bool IsCanMoveToNewLocation(Room startRoom, FacilityTemplate facilityTemplate, int facilityId) {
        if(startRoom == null) {
            return false;
        }
        for(int i = 0; i < facilityTemplate.Tile; i++) {
            if(!IsCanMoveWithOneRoom(GetRoomByLocation(startRoom.Rows, startRoom.Columns + i), facilityTemplate, facilityId)) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Copies the raw backing fields, not the properties, into a checksum object so one snapshot of
    /// all tracked currencies can be compared elsewhere.
    /// </summary>
    public common.Checksum GenResourceCheckSum() {
        common.Checksum checksum = new common.Checksum();
        checksum.crystal = mCrystalNumber;
        checksum.gold = mGoldStockTotal;
        checksum.meat = mMeatStockTotal;
        checksum.blood1 = mBlood1;
        checksum.blood2 = mBlood2;
        checksum.blood3 = mBlood3;
        checksum.blood4 = mBlood4;
        checksum.spirit = mSpirit;
        checksum.hero_piece = mHeroPiece;
        checksum.heart = mHeartNumber;
        checksum.activity_point = mActivity_Point;
        return checksum;
    }

    /// <summary>
    /// Maps a building id to the FacilityId of the worker hut bound to it. Returns 0 when no hut is
    /// bound or the hut list is null.
    /// </summary>
    public int GetWorkerIdFromFacilityId(int id) {
        int workerId = 0;
        List<WorkerHut> workerHuts = this.WorkerHuts;
        if (workerHuts != null) {
            foreach (WorkerHut workeHut in workerHuts) {
                if (id == workeHut.BuildingId) {
                    workerId = workeHut.FacilityId;
                    break;
                }
            }
        }
        return workerId;
    }
    /// <summary>
    /// Finds the hut by its own FacilityId. Unlike the lookup above, it does not guard against a
    /// null WorkerHuts.
    /// </summary>
    public WorkerHut GetWorkerHut(int facilityID) {
        foreach (WorkerHut workerHut in this.WorkerHuts) {
            if (workerHut.FacilityId == facilityID) {
                return workerHut;
            }
        }
        return null;
    }
    /// <summary>
    /// Does nothing while a battle player is running. Otherwise it gives each upgrading building a
    /// free hut if it has none, recounts workers, and then shows every worker building.
    /// </summary>
    private void InitWorker() {
        if (GameApp.BattleSystem.Player != null && GameApp.BattleSystem.Player.IsRunning) {
            return;
        }
        foreach (Facility facility in Facilities.Values) {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
                Building building = facility as Building;
                if (building.BuildingState == EBuildingState.Upgrade) {
                    bool isMyWorker = false;
                    List<WorkerHut> workerHuts = this.WorkerHuts;
                    // A building that already has a hut is skipped, so running this again never
                    // binds a second hut to it.
                    foreach (WorkerHut workerHut in workerHuts) {
                        if (workerHut.BuildingId == building.FacilityId) {
                            isMyWorker = true;
                            break;
                        }
                    }
                    if (!isMyWorker) {
                        WorkerHut workerHut = GetFreeWorkerHut();
                        // When no hut is free, the building stays unbound and nothing else is
                        // done.
                        if (workerHut != null) {
                            workerHut.BuildingId = building.FacilityId;
                        }
                    }
                }
            }
        }
        // Must run after the binding pass so that mWorkerNumber counts the huts just taken.
        CountWorker();
        foreach (Facility facility in Facilities.Values) {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
                if (facility.FacilityTemplate.BuildType == EBuildingType.Worker) {
                    WorkerHut worker = facility as WorkerHut;
                    worker.ShowWorker();
                }
            }
        }
    }
    /// <summary>
    /// Walks the type-6 buildings, cast as WorkerHut, and counts those with BuildingId 0 as free.
    /// For example, 3 huts with one bound gives mWorkerNumber = 2 and mWorkerMaxNumber = 3.
    /// </summary>
    public void CountWorker() {
        // Count all
        int freeWorker = 0;
        int totalWorker = 0;
        foreach (Facility facility in Facilities.Values) {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
                if (facility.FacilityTemplate.Type == 6) {
                    WorkerHut worker = facility as WorkerHut;
                    if (worker.BuildingId == 0) {
                        freeWorker++;
                    }
                    totalWorker++;
                }
            }
        }
        mWorkerNumber = freeWorker;
        mWorkerMaxNumber = totalWorker;
    }
    /// <summary>
    /// Unbinds every type-6 hut that points at FacilityId. It does not recount, so CountWorker must
    /// follow for mWorkerNumber to reflect the freed hut.
    /// </summary>
    public void FreeWorker(int FacilityId) {
        foreach (Facility facility in Facilities.Values) {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
                if (facility.FacilityTemplate.Type == 6) {
                    WorkerHut worker = facility as WorkerHut;
                    if (worker.BuildingId == FacilityId) {
                        worker.BuildingId = 0;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Re-spreads the current gold and meat totals over the storage buildings without changing the
    /// totals.
    /// </summary>
    private void CountGoldAndMeatStock() {
        AllotGold(GoldStockTotal);
        AllotMeat(MeatStockTotal);
    }
    /// <summary>
    /// Only built buildings (Level &gt; 0) add capacity. Type 1 adds both gold and meat, type 5
    /// adds gold only, and type 4 adds meat only. One type 1 with 1000/1000 plus one type 5 with
    /// 5000 gold gives goldMax 6000 and meatMax 1000.
    /// </summary>
    public void CountGoldAndMeatMax() {
        int goldMax = 0;
        int meatMax = 0;
        foreach (Facility facility in Facilities.Values) {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
                if (facility.FacilityTemplate.Level > 0) {
                    switch (facility.FacilityTemplate.Type) {
                        case 1:
                            goldMax += facility.FacilityTemplate.CapacityGold;
                            meatMax += facility.FacilityTemplate.CapacityMeat;
                            break;
                        case 5:
                            goldMax += facility.FacilityTemplate.CapacityGold;
                            break;
                        case 4:
                            meatMax += facility.FacilityTemplate.CapacityMeat;
                            break;
                    }
                }
            }
        }
        mGoldMax = goldMax;
        mMeatMax = meatMax;
    }
    /// <summary>
    /// Spends number of one currency and returns whether the matching Reduct call succeeded. An
    /// amount of 0 succeeds with no change and no analytics. Currencies not listed in the switch
    /// return false.
    /// </summary>
    public bool ReductResources(ECurrencyType currencyType, int number, string reason="unknow", int reason_number=1) {
        if (number == 0) {
            return true;
        }        

        bool flag = false;
        switch (currencyType) {
            case ECurrencyType.Crystal:
				// Crystal also records a purchase event and an analytics sink. Both are sent even
				// when ReductCrystal refused the spend.
				flag = ReductCrystal(number, reason, reason_number);
                TDGAItem.OnPurchase(reason, reason_number, number);
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Sink,
                string.Format("{0}Crystal", LocalSaved.Instance.ServerIdString),
                number,
                "unknown",
                reason);
                break;
            case ECurrencyType.Gold:
                flag = ReductGold(number);
                break;
            case ECurrencyType.Meat:
                flag = ReductMeat(number);
                break;
            case ECurrencyType.Point:
                flag = ReductPoint(number);
                break;
            // Blood1 and HeroPiece report an analytics sink whatever the result of the deduction.
            case ECurrencyType.Blood1:
                flag = ReductBlood1(number);
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                    GameAnalyticsSDK.GAResourceFlowType.Sink,
                    string.Format("{0}Blood", LocalSaved.Instance.ServerIdString),
                    number,
                    "unknown",
                    reason);
                break;
            case ECurrencyType.Blood2:
                flag = ReductBlood2(number);
                break;
            case ECurrencyType.Blood3:
                flag = ReductBlood3(number);
                break;
            case ECurrencyType.Blood4:
                flag = ReductBlood4(number);
                break;
            case ECurrencyType.Spirit:
                flag = ReductSpirit(number);
                break;
            case ECurrencyType.Heart:
                flag = ReductHeart(number);
                break;
            case ECurrencyType.HeroPiece:
                flag = ReductHeroPiece(number);
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                    GameAnalyticsSDK.GAResourceFlowType.Sink,
                    string.Format("{0}HeroPiece", LocalSaved.Instance.ServerIdString),
                    number,
                    "unknown",
                    reason);
                break;
            case ECurrencyType.SpeederBuilding1:
                flag = this.ReductSpeederBuilding1(number);
                break;
            case ECurrencyType.SpeederBuilding2:
                flag = this.ReductSpeederBuilding2(number);
                break;
            case ECurrencyType.SpeederBuilding3:
                flag = this.ReductSpeederBuilding3(number);
                break;
            case ECurrencyType.Activity_Point:
                flag = this.ReductActivity_Point(number);
                break;
            // WhiteIronIngot only reports an analytics sink, and flag stays false, so the caller
            // receives false.
            case ECurrencyType.WhiteIronIngot:
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                    GameAnalyticsSDK.GAResourceFlowType.Sink,
                    string.Format("{0}WhiteIronIngot", LocalSaved.Instance.ServerIdString),
                    number,
                    "unknown",
                    reason);
                break;
                
        }
        return flag;
    }
    /// <summary>
    /// Checks every cost in the reward before spending any, so the balances are never left
    /// part-spent. The per-currency results are not checked after that, and the default reason is
    /// used.
    /// </summary>
    public bool ReductResources(NpcReward resouces) {
        bool flag = false;
        Dictionary<ECurrencyType, int> rewardValue = resouces.Values();
        if (IsEnoughCurrency(resouces)) {
            foreach (ECurrencyType key in rewardValue.Keys) {
                ReductResources(key, rewardValue[key]);
            }
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Each Reduct method below follows the same rule: a negative amount or one above the balance
    /// returns false with no change, and an exact balance is allowed. With Blood1 = 10, spending 10
    /// leaves 0 and returns true, while spending 11 returns false and leaves 10.
    /// </summary>
    private bool ReductBlood1(int reductBlood1Number) {
        if (Blood1 < reductBlood1Number || reductBlood1Number < 0) {
            return false;
        }
        Blood1 -= reductBlood1Number;
        return true;
    }
    private bool ReductBlood2(int reductBlood2Number) {
        if (Blood2 < reductBlood2Number || reductBlood2Number < 0) {
            return false;
        }
        Blood2 -= reductBlood2Number;
        return true;
    }
    private bool ReductBlood3(int reductBlood3Number) {
        if (Blood3 < reductBlood3Number || reductBlood3Number < 0) {
            return false;
        }
        Blood3 -= reductBlood3Number;
        return true;
    }
    private bool ReductBlood4(int reductBlood4Number) {
        if (Blood4 < reductBlood4Number || reductBlood4Number < 0) {
            return false;
        }
        Blood4 -= reductBlood4Number;
        return true;
    }
    private bool ReductSpirit(int reductSpiritNumber) {
        if (Spirit < reductSpiritNumber || reductSpiritNumber < 0) {
            return false;
        }
        Spirit -= reductSpiritNumber;
        return true;
    }
    private bool ReductHeroPiece(int reductHeroPieceNumber) {
        if (HeroPiece < reductHeroPieceNumber || reductHeroPieceNumber < 0) {
            return false;
        }
        HeroPiece -= reductHeroPieceNumber;
        return true;
    }
    private bool ReductSpeederBuilding1(int number) {
        if (SpeederBuilding1 < number || number < 0) {
            return false;
        }
        SpeederBuilding1 -= number;
        return true;
    }
    private bool ReductSpeederBuilding2(int number) {
        if (SpeederBuilding2 < number || number < 0) {
            return false;
        }
        SpeederBuilding2 -= number;
        return true;
    }
    private bool ReductSpeederBuilding3(int number) {
        if (SpeederBuilding3 < number || number < 0) {
            return false;
        }
        SpeederBuilding3 -= number;
        return true;
    }
    private bool ReductActivity_Point(int number) {
        if (Activity_Point < number || number < 0) {
            return false;
        }
        Activity_Point -= number;
        return true;
    }

    /// <summary>
    /// Points are stored on MagicRoom, so a town without one cannot spend points. The balance check
    /// reads this.PointNumber, and the subtraction is applied to MagicRoom.PointNumber.
    /// </summary>
    private bool ReductPoint(int reductPointNumber) {
        if (this.MagicRoom == null) {
            return false;
        }
        if (this.PointNumber < reductPointNumber || reductPointNumber < 0) {
            return false;
        }
        this.MagicRoom.PointNumber -= reductPointNumber;
        return true;
    }
    private bool ReductCrystal(int reductCrystalNumber, string reason="unknow", int reason_number = 1) {
        if (CrystalNumber < reductCrystalNumber || reductCrystalNumber < 0) {
            return false;
        }
        CrystalNumber -= reductCrystalNumber;
        return true;
    }
    /// <summary>
    /// Subtracts from the total and then re-allots, so the per-building gold stocks shrink to
    /// match.
    /// </summary>
    private bool ReductGold(int reductGoldNumber) {
        if (mGoldStockTotal < reductGoldNumber || reductGoldNumber < 0) {
            return false;
        }
        mGoldStockTotal -= reductGoldNumber;
        AllotGold(mGoldStockTotal);
        return true;
    }
    /// <summary>
    /// Same as ReductGold, for meat and the meat storage buildings.
    /// </summary>
    private bool ReductMeat(int reductMeatNumber) {
        if (mMeatStockTotal < reductMeatNumber || reductMeatNumber < 0) {
            return false;
        }
        mMeatStockTotal -= reductMeatNumber;
        AllotMeat(mMeatStockTotal);
        return true;
    }

    /// <summary>
    /// Returns how much is missing. Needing 500 with 300 held gives 200, and a negative result
    /// means a surplus. Only crystal, gold, meat and Blood1 are covered; every other currency
    /// returns 0.
    /// </summary>
    public int ResourcesDvalue(ECurrencyType currencyType, int number) {
        switch (currencyType) {
            case ECurrencyType.Crystal:
                return number - CrystalNumber;
            case ECurrencyType.Gold:
                return number - mGoldStockTotal;
            case ECurrencyType.Meat:
                return number - mMeatStockTotal;
            case ECurrencyType.Blood1:
                return number - mBlood1;
        }
        return 0;
    }
    /// <summary>
    /// Compares the fill ratio with precent given as a fraction. 750 of 1000 gold is 0.75, which
    /// passes a check at 0.5. Only gold and meat are handled; other currencies return false.
    /// </summary>
    public bool IsEnoughCurrencyPrecent(ECurrencyType currencyType, float precent) {
        switch (currencyType) {
            case ECurrencyType.Gold:
                return ((float)mGoldStockTotal / (float)mGoldMax) >= precent;
            case ECurrencyType.Meat:
                return ((float)mMeatStockTotal / (float)mMeatMax) >= precent;
        }
        return false;
    }
    /// <summary>
    ///  在资源来源处统计数据
    ///  未经资源扣除操作的，资源获取都需要在这里诚信记录统计。
    ///  如果资源扣除有通过不同地方发布，则该地方也需要在不同地方统计记录。
    /// </summary>
    public void AddResources(ECurrencyType currencyType, int number, bool isTips = true, string reason="unknow") {
        // Zero is ignored silently. A negative amount is logged as an error and also ignored, so
        // this method never removes resources.
        if (number <= 0) {
            if (number < 0) {
                Debug.LogError("AddResources " + currencyType + ":" + number);
            }
            return;
        }
		switch (currencyType) {
			case ECurrencyType.Crystal:
				CrystalNumber += number;
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Source,
                string.Format("{0}Crystal", LocalSaved.Instance.ServerIdString),
                number, 
                "unknown",
                reason);
				break;
			case ECurrencyType.Gold:
				// Gold is clamped to GoldMax before the task progress update and the re-allot.
				// With GoldMax 1000 and a stock of 900, adding 300 leaves 1000 and the extra 200
				// is dropped.
				mGoldStockTotal += number;
				if (mGoldStockTotal > GoldMax) {
					mGoldStockTotal = GoldMax;
				}
                // Task progress receives the new total stock, not the amount added.
                GameApp.TaskSystem.AddPoint(ETaskType.StorageResources, 3, mGoldStockTotal);
				AllotGold(mGoldStockTotal);
				break;
			case ECurrencyType.Meat:
				mMeatStockTotal += number;
				if (mMeatStockTotal > MeatMax) {
					mMeatStockTotal = MeatMax;
				}
                GameApp.TaskSystem.AddPoint(ETaskType.StorageResources, 4, mMeatStockTotal);
				AllotMeat(mMeatStockTotal);
				break;
            case ECurrencyType.Blood1:
                Blood1 += number;
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Source,
                    string.Format("{0}Blood", LocalSaved.Instance.ServerIdString),
                    number,
                    "unknown",
                    reason);
                break;
            case ECurrencyType.Blood2:
                Blood2 += number;
                break;
            case ECurrencyType.Blood3:
                Blood3 += number;
                break;
            case ECurrencyType.Blood4:
                Blood4 += number;
                break;
            case ECurrencyType.Spirit:
                Spirit += number;
                break;
            case ECurrencyType.HeroPiece:
                HeroPiece += number;
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                    GameAnalyticsSDK.GAResourceFlowType.Source,
                    string.Format("{0}HeroPiece", LocalSaved.Instance.ServerIdString),
                    number,
                    "unknown",
                    reason);
                break;
            case ECurrencyType.SpeederBuilding1:
                SpeederBuilding1 += number;
                break;
            case ECurrencyType.SpeederBuilding2:
                SpeederBuilding2 += number;
                break;
            case ECurrencyType.SpeederBuilding3:
                SpeederBuilding3 += number;
                break;
            case ECurrencyType.VIP_Point:
                VipPointShow += number;
                break;
            case ECurrencyType.VIP_Times:
                // VIP time is applied through the world's PlayerTown rather than through this
                // instance.
                GameApp.GameWorld.PlayerTown.VIPActive(number);                
                break;
            case ECurrencyType.Activity_Point:
                Activity_Point += number;
                break;
            case ECurrencyType.Point:
                if (this.MagicRoom != null) {
                    this.MagicRoom.AddPointNumber(number);
                }
                break;
            case ECurrencyType.Heart:
                HeartNumber += number;
                break;
            // Keys and potions are handed to the item system, and isTips is forced off so no tip
            // is shown from here for them.
            case ECurrencyType.SummonKey_1:
            case ECurrencyType.SummonKey_2:
            case ECurrencyType.SummonKey_3:
            case ECurrencyType.HeroExpPotion_1:
            case ECurrencyType.HeroExpPotion_2:
            case ECurrencyType.HeroExpPotion_3:
                GameApp.ItemSystem.AddResource(currencyType, number);
                isTips = false;
                break;
            case ECurrencyType.WhiteIronIngot:
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                    GameAnalyticsSDK.GAResourceFlowType.Source,
                    string.Format("{0}WhiteIronIngot", LocalSaved.Instance.ServerIdString),
                    number,
                    "unknown",
                    reason);
                break;

        }
        if (isTips) {
			// The tip icon defaults to the enum name. Activity points use their template's small
			// icon, and both item types use a fixed icon name.
			string icon = currencyType.ToString();
            if (currencyType == ECurrencyType.Activity_Point) {
                ClientItemTemplate resourceTemplate = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Activity_Point);
                icon = resourceTemplate.SmallIcon;
            }
            if (currencyType == ECurrencyType.Item) {
                icon = "MercenaryIcon_1";
            }
            if (currencyType == ECurrencyType.ItemNew) {
                icon = "MercenaryIcon_1";
            }
            if (currencyType == ECurrencyType.SummonKey_1 ||
                currencyType == ECurrencyType.SummonKey_2 ||
                currencyType == ECurrencyType.SummonKey_3 ||
                currencyType == ECurrencyType.HeroExpPotion_1 ||
                currencyType == ECurrencyType.HeroExpPotion_2 ||
                currencyType == ECurrencyType.HeroExpPotion_3) {
                ClientItemTemplate isIcon = GameApp.ItemSystem.GetResourceTemplate(currencyType);
                GameApp.GameGui.AddTips(GuiSystem.ETipsType.GetRewards, isIcon.SmallIcon, number.ToString(), isIcon.AtlasName);
            } else if (currencyType == ECurrencyType.VIP_Times) {
                // The amount is read as seconds and cut down to whole days. 172800 gives 2, and
                // 86399 gives 0.
                int day = number / 60 / 60 / 24;
                string unit = day.ToString();
                try {
                    StringBuilder sb = new StringBuilder();
                    // If the localized format fails, the error is logged, and the finally block
                    // still shows the tip using the bare day count.
                    unit = sb.AppendFormat(Localization.Get("VIP_TimeUnit"), day.ToString()).ToString();
                } catch (Exception e) {
                    Debug.LogError(e.StackTrace);
                } finally {                    
                    GameApp.GameGui.AddTips(GuiSystem.ETipsType.GetRewards, icon, unit);
                }
            } else {
                GameApp.GameGui.AddTips(GuiSystem.ETipsType.GetRewards, icon, number.ToString());
            }
        }
    }
    /// <summary>
    /// Collects the built type-1 and type-5 buildings that hold gold and spreads the total over
    /// them. The return value is the gold that did not fit, or the whole total when no such
    /// building exists.
    /// </summary>
    private int AllotGold(int totalGoldNumber) {
        List<Facility> goldStocks = new List<Facility>();
        foreach (Facility facility in Facilities.Values) {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
                if (facility.FacilityTemplate.Level > 0) {
                    switch (facility.FacilityTemplate.Type) {
                        case 1:
                        case 5:
                            goldStocks.Add(facility);
                            break;
                    }
                }
            }
        }
        return AllotGold(totalGoldNumber, goldStocks);
    }
    /// <summary>
    /// Splits the total evenly. Any building whose capacity is below the even share is filled to
    /// capacity and removed, and its share comes off the total. The rest is then split again by
    /// recursion until no building overflows. The return value is the leftover once every building
    /// is full, or 0 otherwise.
    /// </summary>
    private int AllotGold(int totalGoldNumber, List<Facility> goldStocks) {
        if (goldStocks.Count <= 0) {
            return totalGoldNumber;
        }
        // Integer division. For example, 1001 over 2 buildings gives 500 each, and the remaining 1
        // stays in the total without being assigned to either building.
        int perGoldNumber = totalGoldNumber / goldStocks.Count;
        bool flag = false;
        List<Facility> removeList = new List<Facility>();
        foreach (Facility facility in goldStocks) {
            switch (facility.FacilityTemplate.Type) {
                case 1:
                    if (perGoldNumber > facility.FacilityTemplate.CapacityGold) {
                        Palace palace = facility as Palace;
                        palace.GoldStock = facility.FacilityTemplate.CapacityGold;
                        totalGoldNumber -= palace.GoldStock;
                        removeList.Add(facility);
                        flag = true;
                    }
                    break;
                case 5:
                    if (perGoldNumber > facility.FacilityTemplate.CapacityGold) {
                        Storage storage = facility as Storage;
                        storage.GoldStock = facility.FacilityTemplate.CapacityGold;
                        totalGoldNumber -= storage.GoldStock;
                        removeList.Add(facility);
                        flag = true;
                    }
                    break;
            }
        }
        foreach (Facility facility in removeList) {
            goldStocks.Remove(facility);
        }
        // Worked case: total 1000, capacities 200, 1000 and 1000. The share is 333, so the first
        // building is filled with 200 and the total drops to 800. The recursion then gives the
        // other two 400 each and returns 0. With total 3000 and capacities 1000 and 500, both are
        // filled and the list becomes empty, so the next call returns 1500.
        if (flag) {
            return AllotGold(totalGoldNumber, goldStocks);
        } else if (goldStocks.Count > 0) {
            perGoldNumber = totalGoldNumber / goldStocks.Count;
            foreach (Facility facility in goldStocks) {
                switch (facility.FacilityTemplate.Type) {
                    case 1:
                        Palace palace = facility as Palace;
                        palace.GoldStock = perGoldNumber;
                        break;
                    case 5:
                        Storage storage = facility as Storage;
                        storage.GoldStock = perGoldNumber;
                        break;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Same as AllotGold, for meat, using the type-1 and type-4 buildings.
    /// </summary>
    private int AllotMeat(int totalMeatNumber) {
        List<Facility> meatStocks = new List<Facility>();
        foreach (Facility facility in Facilities.Values) {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
                if (facility.FacilityTemplate.Level > 0) {
                    switch (facility.FacilityTemplate.Type) {
                        case 1:
                        case 4:
                            meatStocks.Add(facility);
                            break;
                    }
                }
            }
        }
        return AllotMeat(totalMeatNumber, meatStocks);
    }
    /// <summary>
    /// Same water-filling split as the gold version, with CapacityMeat as the limit. The return
    /// value is the meat left over after every building is full, or 0.
    /// </summary>
    private int AllotMeat(int totalMeatNumber, List<Facility> meatStocks) {
        if (meatStocks.Count <= 0) {
            return totalMeatNumber;
        }
        int perMeatNumber = totalMeatNumber / meatStocks.Count;
        bool flag = false;
        List<Facility> removeList = new List<Facility>();
        foreach (Facility facility in meatStocks) {
            switch (facility.FacilityTemplate.Type) {
                case 1:
                    if (perMeatNumber > facility.FacilityTemplate.CapacityMeat) {
                        Palace palace = facility as Palace;
                        palace.MeatStock = facility.FacilityTemplate.CapacityMeat;
                        totalMeatNumber -= palace.MeatStock;
                        removeList.Add(facility);
                        flag = true;
                    }
                    break;
                case 4:
                    if (perMeatNumber > facility.FacilityTemplate.CapacityMeat) {
                        Storage storage = facility as Storage;
                        storage.MeatStock = facility.FacilityTemplate.CapacityMeat;
                        totalMeatNumber -= storage.MeatStock;
                        removeList.Add(facility);
                        flag = true;
                    }
                    break;
            }
        }
        foreach (Facility facility in removeList) {
            meatStocks.Remove(facility);
        }
        if (flag) {
            return AllotMeat(totalMeatNumber, meatStocks);
        } else if (meatStocks.Count > 0) {
            perMeatNumber = totalMeatNumber / meatStocks.Count;
            foreach (Facility facility in meatStocks) {
                switch (facility.FacilityTemplate.Type) {
                    case 1:
                        Palace palace = facility as Palace;
                        palace.MeatStock = perMeatNumber;
                        break;
                    case 4:
                        Storage storage = facility as Storage;
                        storage.MeatStock = perMeatNumber;
                        break;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Adds collected gold and re-allots. Any leftover means the buildings are full, so the total
    /// is reset to GoldMax. If the gold buildings' capacities sum to 1500, a stock of 1200 plus a
    /// collection of 500 leaves 200 over: the total becomes 1500, the tip shows 300, and 200 is
    /// returned as the amount not taken.
    /// </summary>
    public int CollectGold(int collectGold) {
        if (collectGold <= 0) {
            return 0;
        }
        mGoldStockTotal += collectGold;
        int flag = AllotGold(mGoldStockTotal);
        if (flag > 0) {
            mGoldStockTotal = GoldMax;
        }
        // No tip appears when nothing was stored, such as when the buildings were already full.
        if (collectGold - flag > 0) {
            GameApp.GameGui.AddTips(GuiSystem.ETipsType.GetRewards, "Gold", (collectGold - flag) + "");
        }
        return flag;
    }
    /// <summary>
    /// Same as CollectGold, for meat, reset to MeatMax and tipped under "Meat".
    /// </summary>
    public int CollectMeat(int collectMeat) {
        if (collectMeat <= 0) {
            return 0;
        }
        mMeatStockTotal += collectMeat;
        int flag = AllotMeat(mMeatStockTotal);
        if (flag > 0) {
            mMeatStockTotal = MeatMax;
        }
        if (collectMeat - flag > 0) {
            GameApp.GameGui.AddTips(GuiSystem.ETipsType.GetRewards, "Meat", (collectMeat - flag) + "");
        }
        return flag;
    }
    /// <summary>
    /// Sums each gold mine's and meat mine's hourly output times its efficiency. Each mine's result
    /// is truncated before summing, so 100 × 1.5 adds 150 and 7 × 0.5 adds 3.
    /// </summary>
    public void CountProductHour() {
        int goldNumber = 0;
        int meatNumber = 0;
        foreach (Facility facility in Facilities.Values) {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
                if (facility.FacilityTemplate.BuildType == EBuildingType.GoldMine || facility.FacilityTemplate.BuildType == EBuildingType.MeatMine) {
                    Mine mine = facility as Mine;
                    switch (mine.FacilityTemplate.ProductCurrencyType) {
                        case ECurrencyType.Gold:
                            goldNumber += (int)(mine.CountProductHour() * mine.GetMineEfficiency(true));
                            break;
                        case ECurrencyType.Meat:
                            meatNumber += (int)(mine.CountProductHour() * mine.GetMineEfficiency(true));
                            break;
                    }
                }
            }
        }
        mProductGoldHour = goldNumber;
        mProductMeatHour = meatNumber;
    }
    /// <summary>
    /// Adds experience and raises the level once the threshold for the current level is reached.
    /// The call to itself with 0 repeats the check, so one large grant can raise several levels. At
    /// level 3 needing 100, 90 + 250 exp gives 240 at level 4; if level 4 needs 200, that leaves 40
    /// at level 5.
    /// </summary>
    public void AddExprince(int exp) {
        ExpNumber += exp;
        if (ExpNumber >= GameWorld.GetExpMaxByLevelUp(PlayerLevel)) {
            ExpNumber -= GameWorld.GetExpMaxByLevelUp(PlayerLevel);
            PlayerLevel++;
            // Sends an extra level-up report for one channel type only.
            if (CommonSettings.ServerType == EChannelType.WXHZ_Android) {
                YiJieController.levelUp(PlayerId+"", this.NickName, PlayerLevel+"", LocalSaved.Instance.ServerId+"", CommonSettings.ServerName);
            }

            // The nested call runs before the panel, save and analytics below, so they read
            // PlayerLevel after every level gained from this grant.
            AddExprince(0);
            GameApp.GameGui.OpenUI(EUiPanel.UserLevelUP);
            LocalSaved.Instance.PlayerLevel = PlayerLevel;
            LocalSaved.Instance.SavedFile();
            // GA 玩家成长统计
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(
                GameAnalyticsSDK.GAProgressionStatus.Complete, 
                string.Format("s{0:00}",LocalSaved.Instance.ServerId),
                "P_Level",
                string.Format("{0:00}", (PlayerLevel - 1))
                );
            // Progression is reported as Complete for the previous level and Start for the new
            // one, with the server id written as two digits.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(
                GameAnalyticsSDK.GAProgressionStatus.Start, 
                string.Format("s{0:00}",LocalSaved.Instance.ServerId),
                "P_Level",
                string.Format("{0:00}", PlayerLevel),
                PalaceLevel
                );
        }
    }
    /// <summary>
    /// A negative request is refused. Currencies not listed leave numberOwn at 0, so for them only
    /// a request of 0 passes.
    /// </summary>
    public bool IsEnoughCurrency(ECurrencyType currencyType, int value) {
        if (value < 0) {
            return false;
        }
        int numberOwn = 0;
        switch (currencyType) {
            case ECurrencyType.Crystal:
                numberOwn = CrystalNumber;
                break;
            case ECurrencyType.Gold:
                numberOwn = GoldStockTotal;
                break;
            case ECurrencyType.Meat:
                numberOwn = MeatStockTotal;
                break;
            case ECurrencyType.Point:
                numberOwn = PointNumber;
                break;
            case ECurrencyType.Blood1:
                numberOwn = Blood1;
                break;
            case ECurrencyType.Blood2:
                numberOwn = Blood2;
                break;
            case ECurrencyType.Blood3:
                numberOwn = Blood3;
                break;
            case ECurrencyType.Blood4:
                numberOwn = Blood4;
                break;
            case ECurrencyType.Spirit:
                numberOwn = Spirit;
                break;
            case ECurrencyType.Heart:
                numberOwn = HeartNumber;
                break;
            case ECurrencyType.HeroPiece:
                numberOwn = HeroPiece;
                break;
            case ECurrencyType.SpeederBuilding1:
                numberOwn = SpeederBuilding1;
                break;
            case ECurrencyType.SpeederBuilding2:
                numberOwn = SpeederBuilding2;
                break;
            case ECurrencyType.SpeederBuilding3:
                numberOwn = SpeederBuilding3;
                break;
            case ECurrencyType.Activity_Point:
                numberOwn = Activity_Point;
                break;
        }
        return numberOwn >= value ? true : false;
    }
    /// <summary>
    /// Only positive amounts are checked.
    /// </summary>
    public bool IsEnoughCurrency(NpcReward resouces) {
        // Each field is checked against its matching currency, and the first shortfall returns
        // false. Zero and negative fields are skipped, so a reward with no positive costs always
        // passes.
        if (resouces.mCrystal > 0 && !IsEnoughCurrency(ECurrencyType.Crystal, resouces.mCrystal)) {
            return false;
        }
        if (resouces.mGold > 0 && !IsEnoughCurrency(ECurrencyType.Gold, resouces.mGold)) {
            return false;
        }
        if (resouces.mMeat > 0 && !IsEnoughCurrency(ECurrencyType.Meat, resouces.mMeat)) {
            return false;
        }
        if (resouces.mBoold_1 > 0 && !IsEnoughCurrency(ECurrencyType.Blood1, resouces.mBoold_1)) {
            return false;
        }
        if (resouces.mBoold_2 > 0 && !IsEnoughCurrency(ECurrencyType.Blood2, resouces.mBoold_2)) {
            return false;
        }
        if (resouces.mBoold_3 > 0 && !IsEnoughCurrency(ECurrencyType.Blood3, resouces.mBoold_3)) {
            return false;
        }
        if (resouces.mBoold_4 > 0 && !IsEnoughCurrency(ECurrencyType.Blood4, resouces.mBoold_4)) {
            return false;
        }
        if (resouces.mHeart > 0 && !IsEnoughCurrency(ECurrencyType.Heart, resouces.mHeart)) {
            return false;
        }
        if (resouces.mHeroPiece > 0 && !IsEnoughCurrency(ECurrencyType.HeroPiece, resouces.mHeroPiece)) {
            return false;
        }
        if (resouces.mSpirit > 0 && !IsEnoughCurrency(ECurrencyType.Spirit, resouces.mSpirit)) {
            return false;
        }
        if (resouces.mSpeederBuilding_1 > 0 && !IsEnoughCurrency(ECurrencyType.SpeederBuilding1, resouces.mSpeederBuilding_1)) {
            return false;
        }
        if (resouces.mSpeederBuilding_2 > 0 && !IsEnoughCurrency(ECurrencyType.SpeederBuilding2, resouces.mSpeederBuilding_2)) {
            return false;
        }
        if (resouces.mSpeederBuilding_3 > 0 && !IsEnoughCurrency(ECurrencyType.SpeederBuilding3, resouces.mSpeederBuilding_3)) {
            return false;
        }
        if (resouces.mActivity_Point > 0 && !IsEnoughCurrency(ECurrencyType.Activity_Point, resouces.mActivity_Point)) {
            return false;
        }
        // Points are checked through PointNumber, so a town without a MagicRoom passes only when
        // the point balance read there covers the cost.
        if (resouces.mPoint > 0 && !IsEnoughCurrency(ECurrencyType.Point, resouces.mPoint)) {
            return false;
        }
        return true;
    }

}
