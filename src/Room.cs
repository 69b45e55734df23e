using UnityEngine;

/// <summary>
/// One cell of the town grid. Its ceiling, wall and floor slots each hold the id of the facility
/// placed there, 0 when the slot is empty.
/// </summary>
public class Room
{
    private Town mTown;
    private int mRows;
    private int mColumns;

    public int Ceiling;
    public int Wall;
    public int Floor;

    public Room(Town town, int rows, int columns)
    {
        mTown = town;
        mRows = rows;
        mColumns = columns;
    }

    public int Rows
    {
        get { return mRows; }
    }

    public int Columns
    {
        get { return mColumns; }
    }

    /// <summary>
    /// The room's lower-left corner in the world.
    /// </summary>
    public Vector3 Position
    {
        get { return GridManager.RoomPosition(mRows, mColumns); }
    }

    /// <summary>
    /// The room's upper-left corner.
    /// </summary>
    public Vector3 PointLT
    {
        get { return new Vector3(mColumns * GridManager.Width, (mRows + 1) * GridManager.Height, 0f); }
    }

    /// <summary>
    /// The room's upper-right corner.
    /// </summary>
    public Vector3 PointRT
    {
        get { return new Vector3((mColumns + 1) * GridManager.Width, (mRows + 1) * GridManager.Height, 0f); }
    }

    /// <summary>
    /// True when the room holds a stair other than the given facility.
    /// </summary>
    public bool IsOtherStair(Facility facility)
    {
        return IsStairNotOf(Ceiling, facility) || IsStairNotOf(Wall, facility) || IsStairNotOf(Floor, facility);
    }

    private bool IsStairNotOf(int facilityId, Facility facility)
    {
        if (facilityId == 0 || (facility != null && facilityId == facility.FacilityId))
        {
            return false;
        }
        Facility other = mTown.GetFacilityByID(facilityId);
        return other != null && other.FacilityTemplate.FacilityCase == EFacilityCase.Stair;
    }

    /// <summary>
    /// Puts the facility's id in every slot its template uses.
    /// </summary>
    public void Place(Facility facility)
    {
        if (facility.FacilityTemplate.PlacementCeiling)
        {
            Ceiling = facility.FacilityId;
        }
        if (facility.FacilityTemplate.PlacementWall)
        {
            Wall = facility.FacilityId;
        }
        if (facility.FacilityTemplate.PlacementFloor)
        {
            Floor = facility.FacilityId;
        }
    }

    /// <summary>
    /// Empties every slot that holds the facility's id.
    /// </summary>
    public void Remove(int facilityId)
    {
        if (Ceiling == facilityId)
        {
            Ceiling = 0;
        }
        if (Wall == facilityId)
        {
            Wall = 0;
        }
        if (Floor == facilityId)
        {
            Floor = 0;
        }
    }
}
