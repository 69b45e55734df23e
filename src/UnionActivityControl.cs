using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild battle map and the player's view of the battle: its state, the selected town, the
/// player's rank and rewards. Instance is the one object GuildSystem.UnionActivityControl returns.
/// </summary>
public class UnionActivityControl
{
    static UnionActivityControl msInstance;

    public static UnionActivityControl Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new UnionActivityControl();
            }
            return msInstance;
        }
    }

    /// <summary>
    /// The loaded battle map, or null until LoadGuildMap.
    /// </summary>
    public GameObject Map;

    public int BattleId;

    /// <summary>
    /// True until the player has entered the battle map once; the help window opens then.
    /// </summary>
    public bool IsFirstIn = true;

    /// <summary>
    /// The 1-based process id of the town being attacked: (row * 10 + column) + 1.
    /// </summary>
    public int CurrentSelectProcessId;

    public EDomainBattleState CurrentActivityBattleStatus = EDomainBattleState.None;

    public int PlayerRankNum;

    public List<LordWarReward> PlayerRewardList = new List<LordWarReward>();

    /// <summary>
    /// The main menu's "battle going on" button, shown while the battle is fought.
    /// </summary>
    public GameObject UIActivityBattleIn;
    public GameObject NearUi;
    public GameObject FarUi;
    public Transform Uiparent;

    public void LoadGuildMap()
    {
        if (Map != null)
        {
            return;
        }
        Object prefab = Resources.Load("Map/GuildBattleMap");
        GameObject map = prefab as GameObject;
        if (map != null)
        {
            Map = (GameObject)Object.Instantiate(map);
        }
        else
        {
            Map = new GameObject("GuildBattleMap");
        }
        Map.name = "GuildBattleMap";
        Map.SetActive(false);
    }

    public void ShowUnionActivityMap()
    {
        if (Map == null)
        {
            LoadGuildMap();
        }
        Map.SetActive(true);
    }

    public void HideUnionActivityMap()
    {
        if (Map != null)
        {
            Map.SetActive(false);
        }
    }

    /// <summary>
    /// Applies a new battle state; the main menu's battle button shows only while fighting.
    /// </summary>
    public void SetBattleStatus(EDomainBattleState state)
    {
        CurrentActivityBattleStatus = state;
        if (UIActivityBattleIn != null)
        {
            UIActivityBattleIn.SetActive(state == EDomainBattleState.Combating);
        }
    }
}
