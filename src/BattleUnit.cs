using UnityEngine;

/// <summary>
/// A unit on the battle field: a monster, a building or a magic. It knows its kind, side, instance
/// id (the id a recording addresses it by), its grid cell and the points effects attach to.
/// </summary>
public class BattleUnit : MonoBehaviour
{
    public BattleUnitType Type = BattleUnitType.None;
    public BattleUnitSide Side = BattleUnitSide.None;
    public int InstanceId;
    /// <summary>Row and column of the room the unit stands in.</summary>
    public int PosR
    {
        get { return Mathf.FloorToInt(transform.position.y / GridManager.Height); }
    }

    public int PosC
    {
        get { return Mathf.FloorToInt(transform.position.x / GridManager.Width); }
    }
    /// <summary>The facility a building unit belongs to; null for monsters.</summary>
    public Facility HostFacility;

    public GameObject AttackPoint;
    public GameObject HeadPoint;

    AttackTarget mHostAttackTarget;

    static System.Collections.Generic.List<BattleUnit> msInstances = new System.Collections.Generic.List<BattleUnit>();

    /// <summary>Every battle unit that exists, buildings and monsters alike.</summary>
    public static System.Collections.Generic.List<BattleUnit> Instances
    {
        get
        {
            msInstances.RemoveAll(u => u == null);
            return msInstances;
        }
    }

    public AttackTarget HostAttackTarget
    {
        get
        {
            if (mHostAttackTarget == null)
            {
                mHostAttackTarget = GetComponent<AttackTarget>();
            }
            return mHostAttackTarget;
        }
        set { mHostAttackTarget = value; }
    }

    /// <summary>
    /// Makes a facility's object a building unit of the defending side with the health of its
    /// data; a battle numbers its buildings (BattleSystem.NumberBuildings).
    /// </summary>
    public static BattleUnit AttachToFacility(Facility facility, GameObject go)
    {
        BattleUnit unit = go.GetComponent<BattleUnit>();
        if (unit == null)
        {
            unit = go.AddComponent<BattleUnit>();
        }
        unit.Type = BattleUnitType.Building;
        unit.Side = BattleUnitSide.SideA;
        unit.HostFacility = facility;
        AttackTarget target = go.GetComponent<AttackTarget>();
        if (target == null)
        {
            target = go.AddComponent<AttackTarget>();
        }
        target.HealthMax = facility.FacilityTemplate.Health;
        target.Health = target.HealthMax;
        // Defences get the AI of their kind, attacking with their template's attack.
        if (facility.FacilityTemplate.AttackID != 0 && go.GetComponent<AIAgent>() == null)
        {
            AIAgent ai;
            if (facility.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
            {
                ai = go.AddComponent<RayContiniousAttakAI>();
            }
            else if (facility.FacilityTemplate.BuildType == EBuildingType.TarTrap)
            {
                ai = go.AddComponent<RoomContiniousAttackAI>();
            }
            else
            {
                ai = go.AddComponent<AIAgent>();
            }
            ai.AttackTemplateId = facility.FacilityTemplate.AttackID;
            ai.AttackRange = facility.FacilityTemplate.Range > 0f ? facility.FacilityTemplate.Range : ai.AttackRange;
            go.AddComponent<AttackCaster>().PhysicalDamage = facility.FacilityTemplate.Damage;
        }
        return unit;
    }

    void OnDestroy()
    {
        msInstances.Remove(this);
    }

    void Awake()
    {
        msInstances.Add(this);
        if (AttackPoint == null)
        {
            AttackPoint = new GameObject("AttackPoint");
            AttackPoint.transform.parent = transform;
            AttackPoint.transform.localPosition = Vector3.zero;
        }
        if (HeadPoint == null)
        {
            HeadPoint = new GameObject("HeadPoint");
            HeadPoint.transform.parent = transform;
            HeadPoint.transform.localPosition = Vector3.zero;
        }
    }
}
