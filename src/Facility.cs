using UnityEngine;

/// <summary>
/// Anything placed in the town grid: a building or a stair. It spans FacilityTemplate.Tile
/// columns to the right of its location, in the room slots its template uses.
/// </summary>
public class Facility
{
    protected int mFacilityId;
    protected FacilityTemplate mFacilityTemplate;
    protected GameObject mGameObject;
    protected int mLocationRows;
    protected int mLocationColumns;
    // The last location saved, where ReduceLocation puts the facility back.
    private int mSavedRows;
    private int mSavedColumns;
    private bool mIsCanMoveShow = true;

    public Town mTown;

    public Facility(Town town, int facilityId, FacilityTemplate facilityTemplate, int rows, int columns)
    {
        mTown = town;
        mFacilityId = facilityId;
        mFacilityTemplate = facilityTemplate;
        mLocationRows = rows;
        mLocationColumns = columns;
        mSavedRows = rows;
        mSavedColumns = columns;
    }

    /// <summary>
    /// The building id (bid); its low byte is the building type.
    /// </summary>
    public int FacilityId
    {
        get { return mFacilityId; }
    }

    public FacilityTemplate FacilityTemplate
    {
        get { return mFacilityTemplate; }
        set { mFacilityTemplate = value; }
    }

    public GameObject GameObject
    {
        get { return mGameObject; }
    }

    /// <summary>
    /// The transform that places the facility in the world.
    /// </summary>
    public Transform Position
    {
        get { return mGameObject != null ? mGameObject.transform : null; }
    }

    public int LocationRows
    {
        get { return mLocationRows; }
    }

    public int LocationColumns
    {
        get { return mLocationColumns; }
    }

    public FacilityLocation Location
    {
        get { return new FacilityLocation(mLocationRows, mLocationColumns); }
    }

    public bool IsCanMoveShow
    {
        get { return mIsCanMoveShow; }
    }

    /// <summary>
    /// Makes the facility's object, named after its template and id, at its grid location.
    /// </summary>
    public virtual GameObject CreateGameObject(Transform parent)
    {
        mGameObject = new GameObject(mFacilityTemplate.Model + "(Clone)");
        if (parent != null)
        {
            mGameObject.transform.parent = parent;
        }
        SetPosition(GridManager.RoomPosition(mLocationRows, mLocationColumns));
        // The building answers taps over the rooms it covers, on the facility layer.
        BoxCollider box = mGameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(GridManager.Width * mFacilityTemplate.Tile, GridManager.Height, 1f);
        box.center = box.size * 0.5f;
        mGameObject.layer = LayerMask.NameToLayer("Facility");
        BattleUnit.AttachToFacility(this, mGameObject);
        return mGameObject;
    }

    public void SetPosition(Vector3 position)
    {
        if (mGameObject != null)
        {
            mGameObject.transform.position = position;
        }
    }

    /// <summary>
    /// Puts the facility's id into the rooms it covers.
    /// </summary>
    public void FillRoomId()
    {
        if (mTown == null || IsInClearedLocation())
        {
            return;
        }
        for (int i = 0; i < mFacilityTemplate.Tile; i++)
        {
            Room room = mTown.GetRoomByLocation(mLocationRows, mLocationColumns + i);
            if (room != null)
            {
                room.Place(this);
            }
        }
    }

    /// <summary>
    /// Takes the facility's id out of every room of the town.
    /// </summary>
    public void ClearRoomId()
    {
        if (mTown == null || mTown.mRooms == null)
        {
            return;
        }
        foreach (Room room in mTown.mRooms)
        {
            if (room != null)
            {
                room.Remove(mFacilityId);
            }
        }
    }

    /// <summary>
    /// Moves the facility to the location and records it as saved; in the player's own town the
    /// move is sent to the server. With no location chosen (the magic bean, chosen by its own tap
    /// and never dragged) it stays where it is.
    /// </summary>
    public void SaveLocation(FacilityLocation location)
    {
        if (location == null)
        {
            return;
        }
        bool moved = location.Rows != mSavedRows || location.Columns != mSavedColumns;
        MoveTo(location);
        if (moved && mTown != null && GameApp.GameWorld != null && mTown == GameApp.GameWorld.PlayerTown && GameApp.Client != null)
        {
            SprotoType.Move.request request = new SprotoType.Move.request();
            request.ubid = mFacilityId;
            request.x = mLocationRows;
            request.y = mLocationColumns;
            GameApp.SendToServer(request, (int)EServerMsgId.LC_TOWN_MOVE);
        }
    }

    /// <summary>
    /// Moves the facility while a formation is being edited; the formation is saved as a whole,
    /// so nothing is sent.
    /// </summary>
    public void SaveLocationInEdit(FacilityLocation location)
    {
        MoveTo(location);
    }

    private void MoveTo(FacilityLocation location)
    {
        ClearRoomId();
        mLocationRows = location.Rows;
        mLocationColumns = location.Columns;
        mSavedRows = location.Rows;
        mSavedColumns = location.Columns;
        FillRoomId();
        SetPosition(GridManager.RoomPosition(mLocationRows, mLocationColumns));
    }

    /// <summary>
    /// Takes the facility off the grid (a formation being edited puts it back later).
    /// </summary>
    public void ClearLocation()
    {
        mLocationRows = -1;
        mLocationColumns = -1;
        mSavedRows = -1;
        mSavedColumns = -1;
    }

    public bool IsInClearedLocation()
    {
        return mLocationRows < 0 || mLocationColumns < 0;
    }

    /// <summary>
    /// Puts the facility back where it was last saved.
    /// </summary>
    public void ReduceLocation()
    {
        ClearRoomId();
        mLocationRows = mSavedRows;
        mLocationColumns = mSavedColumns;
        FillRoomId();
        if (!IsInClearedLocation())
        {
            SetPosition(GridManager.RoomPosition(mLocationRows, mLocationColumns));
        }
    }

    /// <summary>
    /// Shows whether the facility can be dropped where it is being dragged.
    /// </summary>
    public void ChoiseFacilityIsCanMoveShow(bool isCanMove)
    {
        mIsCanMoveShow = isCanMove;
    }

    // The building tech buff shown on the facility in a replay, and its level.
    public BuildingSkillBuff mTechBuff;
    public int mTechLevel;

    public void InitTechLevelModel(BuildingSkillBuff buff, int level)
    {
        mTechBuff = buff;
        mTechLevel = level;
    }

    public void PlayClickAnimation()
    {
        if (mGameObject == null)
        {
            return;
        }
        Animation animation = mGameObject.GetComponent<Animation>();
        if (animation != null)
        {
            animation.Play("Click");
        }
    }

    public void PlayClickSound()
    {
        if (mGameObject == null)
        {
            return;
        }
        AudioSource audio = mGameObject.GetComponent<AudioSource>();
        if (audio != null)
        {
            audio.Play();
        }
    }
}
