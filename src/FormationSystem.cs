/*
 * Keeps three building layouts for the player's town, each mapping a building id to its row,
 * column and level, plus groups of the current buildings by type and level sorted for display.
 * Init loads saved layouts from the town message, fills missing slots 0 to 2 with empty layouts,
 * then replaces the current slot with the town's real placement. Save checks a layout against the
 * town grid and facilities before sending it, and Use and CopyFormation switch or duplicate
 * layouts. A plain Friend data class follows.
 */
using System;
using System.Collections.Generic;
using SprotoType;
using Sproto;
using UnityEngine;

public class BuildingProfile
{
    public int x;
    public int y;
    public int bid;
    public int level;
}

public class BuildingClass
{
    public List<int> bids;
    public EBuildingType type;
    public int level;
}

public class FormationSystem : KernelSystem
{
    /// <summary>
    /// The outer key is the slot and the inner key is the building id.
    /// </summary>
    Dictionary<int, Dictionary<int, BuildingProfile>> mFormations = new Dictionary<int, Dictionary<int, BuildingProfile>>();    //存储阵型

    private Dictionary<int, Facility> mAllFacilitys;
    List<BuildingClass> mBuildingClassList = new List<BuildingClass>();         //阵型中将同种类型的建筑分组

    private int mCurrentUseID;      //当前使用的阵型
    
    private Town mTown;
    private const int mFormationCount = 3;

    public List<BuildingClass> BuildingClassList
    {
        get{ return mBuildingClassList; }
    }

    public int CurrentUseID
    {
        get{ return mCurrentUseID; }
    }

    //初始化
    public bool Init()
    {
        return true;
    }

    //更新
    public void Update(float dt)
    {

    }
    //退出
    public void Quit()
    {

    }

    //设置初始阵型
    public void Init(Town playerTown, SprotoType.town.Town townInfo)   
    {
        mTown = playerTown;
        mAllFacilitys = mTown.Facilities;
        mFormations.Clear();
        var ext = townInfo.layout_ext;
        if (ext != null)
        {
            //根据协议设置当前使用的阵型
            mCurrentUseID = (int)ext.current;         
            // Slot ids from the message outside 0 to 2 are kept as well.
            if (ext.HasProfiles)
            {
                foreach (var kv in ext.profiles)
                {
                    int id = (int)kv.Key;
                    var profile = kv.Value;
                    InitFormation(id, profile.layout);      //设置各个阵型内容
                }
            }
        }
        //初始化阵型为空
        for(int i = 0; i < mFormationCount;i++)
        {
            if (!mFormations.ContainsKey(i))
            {
                Dictionary<int, BuildingProfile> newFormation = new Dictionary<int, BuildingProfile>();
                mFormations.Add(i, newFormation);
            }
        }


        // Without saved profiles the current slot falls back to 0, even if the message named
        // another one.
        if(ext == null || !ext.HasProfiles)
        {
            mCurrentUseID = 0;          //默认使用阵型1
        }

        // Runs last so the current slot always reflects the live town, overriding any saved layout
        // for that slot.
        InitUsingFormation(playerTown);

    }

    public void InitUsingFormation(Town playerTown)
    {
        mBuildingClassList.Clear();
        Dictionary<int, BuildingProfile> newFormation = new Dictionary<int, BuildingProfile>();
        foreach(var facKV in playerTown.Facilities)
        {
            int bid = facKV.Value.FacilityId;
            int level = facKV.Value.FacilityTemplate.Level;
            int x = facKV.Value.LocationRows;
            int y = facKV.Value.LocationColumns;
            // The building type is the id modulo 256, for example id 513 = 2 × 256 + 1 gives type
            // value 1.
            EBuildingType type = (EBuildingType)(bid % 256);
            BuildingProfile buildingProfile = new BuildingProfile();
            buildingProfile.bid = bid;
            buildingProfile.x = x;
            buildingProfile.y = y;
            buildingProfile.level = level;
            newFormation.Add(buildingProfile.bid, buildingProfile);
            AddBuildingClass(level, type, bid);
            
        }
        mFormations[CurrentUseID] = newFormation;
        // Groups are ordered by type ascending and, within a type, by level from highest to
        // lowest.
        mBuildingClassList.Sort((a, b)=>{
            if (a.type != b.type)
            {
                return a.type.CompareTo(b.type);
            }
            return b.level.CompareTo(a.level);
        });
    }
    
    private void InitFormation(int id, Dictionary<long, town.BuildingProfile> layout)
    {
        Dictionary<int, BuildingProfile> formation = new Dictionary<int, BuildingProfile>();
        foreach (var profile in layout)
        {
            BuildingProfile building = new BuildingProfile();
            building.bid = (int)profile.Key;
            building.x = (int)profile.Value.x;
            building.y = (int)profile.Value.y;
            building.level = (int)profile.Value.level;
            formation.Add(building.bid, building);
        }
        mFormations.Add(id, formation);
    }
    

    private void AddBuildingClass(int level, EBuildingType buildingType, int bid)
    {
        // Workers are grouped at level 1, so all workers share one group whatever their level.
        if (buildingType == EBuildingType.Worker)
        {
            level = 1;
        }
        foreach (var bClass in mBuildingClassList)
        {
            if (bClass.level == level && bClass.type == buildingType)
            {
                bClass.bids.Add(bid);
                return;
            }
        }
        //添加新的建筑分组
        BuildingClass newBClass = new BuildingClass();
        newBClass.bids = new List<int>();
        newBClass.bids.Add(bid);
        newBClass.level = level;
        newBClass.type = buildingType;
        mBuildingClassList.Add(newBClass);
    }

    //查询阵型是否需要解锁
    public int UnlockLevel(int id)
    {
        // The config function's result is unboxed as a double holding the palace level required
        // for slot id, and the cast throws if it is anything else.
        double palaceLevel = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetFormationConfig.ToString(), new object[] { id });
        return (int)palaceLevel;
    }

    public bool IsUnlocked(int id)
    {
        double palaceLevel = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetFormationConfig.ToString(), new object[] { id });
        return mTown.PalaceLevel >= (int)palaceLevel;
    }

    public int GetUnlockLevel(int id)
    {
        double palaceLevel = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetFormationConfig.ToString(),new object[] { id });
        return (int)palaceLevel;
    }

    /// <summary>
    /// True when the palace level reaches slot 0's requirement but not slot 1's.
    /// </summary>
    public bool IsUnlockedOnlyOne()
    {
        double palaceLevelZero = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetFormationConfig.ToString(), new object[] { 0 });
        double palaceLevelOne = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetFormationConfig.ToString(), new object[] { 1 });
        var lv = mTown.PalaceLevel;
        return lv >= (int)palaceLevelZero && lv < (int)palaceLevelOne;
    }

    //保存阵型
    public void Save(int id, List<BuildingProfile> buildingProfiles)
    {
        // The local copy is replaced before validation, so an invalid layout is kept on the client
        // but never sent. A repeated bid in the list makes Dictionary.Add throw.
        Dictionary<int, BuildingProfile> newFormation = new Dictionary<int, BuildingProfile>();
        foreach(var profile in buildingProfiles)
        {
            newFormation.Add(profile.bid, profile);
        }

        mFormations[id] = newFormation;

        bool validFormation = IsValidFormation(id, buildingProfiles);
        if (!validFormation)
        {
            return;
        }


        //向服务器发送保存请求
        // save layout;
        SaveLayout.request msg = new SaveLayout.request();
        msg.layout_id = id;
        msg.layout = new Dictionary<long, town.BuildingProfile>();
        foreach (var profile in buildingProfiles)
        {
            var protocalBuildingProfile = new town.BuildingProfile();
            protocalBuildingProfile.bid = profile.bid;
            protocalBuildingProfile.x = profile.x;
            protocalBuildingProfile.y = profile.y;
            protocalBuildingProfile.level = profile.level;
            msg.layout.Add(profile.bid, protocalBuildingProfile);
        }

        GameApp.SendToServer(msg, 701);
    }

    //判断是否是有效的阵型
    public bool IsValidFormation(List<BuildingProfile> buildingProfiles, bool checkComplete)
    {

        // With checkComplete, every facility must appear, judged by list size.
        if (checkComplete && buildingProfiles.Count != mAllFacilitys.Count)
        {
            return false;
        }
        // occupy stores the bid covering each cell, with 0 meaning free, and exist stores for each
        // row the bid of that row's staircase.
        int[,] occupy = new int[mTown.RowsNumber, mTown.ColumnsNumber];
        int[] exist = new int[mTown.RowsNumber];
        foreach (var profile in buildingProfiles)
        {
            if (!mAllFacilitys.ContainsKey(profile.bid))
            {
                return false;
            }
            Facility facility = mAllFacilitys[profile.bid];
            //建筑行数不正确
            if (profile.x < 0 || profile.x > mTown.RowsNumber - 1)
            {
                return false;
            }
            FacilityTemplate template = facility.FacilityTemplate;
            // A building covers Tile consecutive columns of its row starting at y. For example
            // Tile 3 at row 2, column 4 fills columns 4 to 6, and fails if the grid has fewer than
            // 7 columns or any of those cells is taken.
            for (int i = 0; i < template.Tile; i++)
            {
                //建筑列数不正确
                if (profile.y + i < 0 || profile.y + i > mTown.ColumnsNumber - 1)
                {
                    return false;
                }
                //建筑覆盖其他已经摆放的建筑重叠了
                if (occupy[profile.x, profile.y + i] != 0)
                {
                    Debug.LogError("building overlap");
                    return false;
                }

                occupy[profile.x, profile.y + i] = profile.bid;
            }
            // Staircases are limited to one per row, and when complete, every row must have one.
            if (template.Type == (int)EBuildingType.Staircase)
            {
                if (exist[profile.x] != 0)
                {
                    return false;
                }
                exist[profile.x] = profile.bid;
            }
        }

        if (checkComplete)
        {
            for (int i = 0; i < exist.Length; i++)
            {
                if (exist[i] == 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    private bool IsValidFormation(int id, List<BuildingProfile> buildingProfiles)
    {
        // Only the slot in use must be complete, so other slots may hold partial layouts.
        bool checkComplete = id == mCurrentUseID;
        return IsValidFormation(buildingProfiles, checkComplete);
    }
    //设置使用的阵型
    public void Use(int id)
    {
        // Only the slot id changes locally, and the group list and stored layouts are not rebuilt.
        mCurrentUseID = id;
        //发送使用阵型请求
        UseLayout.request msg = new UseLayout.request();
        msg.layout_id = id;
        GameApp.SendToServer(msg, 703);

    }

    //查询阵型
    public Dictionary<int, BuildingProfile> GetFormation(int id)
    {
        if (mFormations.ContainsKey(id))
        {
            return mFormations[id];
        }
        return null;
    }
    //查询阵型使用状态
    public FormationUseState UseFormationState(int id)
    {
        // The slot in use is reported as Using before its size is checked, and other slots count
        // as incomplete when they have fewer entries than facilities. An id not in mFormations
        // throws.
        if (id == mCurrentUseID)
        {
            return FormationUseState.Using;
        }
        if (mFormations[id].Count < mTown.Facilities.Count)
        {
            return FormationUseState.Uncomplete;
        }
        return FormationUseState.Complete;
    }
    //复制阵型
    public void CopyFormation(int from, int to)
    {
        // Goes through Save, so the target is checked and sent like any edit. The copy shares the
        // same BuildingProfile objects as the source, so changing one profile later changes both.
        var formation = mFormations[from];
        List<BuildingProfile> buildingProfiles = new List<BuildingProfile>(formation.Values);
        Save(to, buildingProfiles);
    }

}

/// <summary>
/// A per-friend record of public fields with no behavior of its own.
/// </summary>
public class Friend
{
    public string mFBid;

    public int mMedal;

    public FBPlayer mPlayer;

    public int mLevelTemplateId;

    public bool mIsSendHeart;

    public bool mIsReceiveHeart;

    public Action mActionReceiveHeart;

    public int mPlayerId;

    public string mPlayerName;

    public int mLevel;

    public int mLastTimeGetHeart;

    public bool attacked;
}
