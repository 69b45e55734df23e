using UnityEngine;

/// <summary>
/// The dungeon map ("PveLevel" in the scene, seen through its own camera): shown over the town
/// or hidden, and with its level taps (ray hits) on or off. GuildSystem.PveLevelManager returns
/// Instances.
/// </summary>
public class PveLevelManager : MonoBehaviour
{
    public const string RootName = "PveLevel";
    public const string MapPath = "PveLevel/PveLevelInfo";

    private static PveLevelManager msInstances;

    // The camera that looks at the map.
    public Camera mCamera;
    // The loaded map, or null before LoadPvelevelMap.
    public GameObject Map;

    private bool mIsRayHit = true;
    private bool mIsShow = false;

    /// <summary>
    /// The one manager: the component on the scene's "PveLevel" object, added (with its camera)
    /// the first time it is asked for.
    /// </summary>
    public static PveLevelManager Instances
    {
        get
        {
            if (msInstances == null)
            {
                GameObject root = GameObject.Find(RootName);
                if (root == null)
                {
                    root = new GameObject(RootName);
                }
                msInstances = root.GetComponent<PveLevelManager>();
                if (msInstances == null)
                {
                    msInstances = root.AddComponent<PveLevelManager>();
                }
            }
            return msInstances;
        }
    }

    public bool IsRayHit
    {
        get { return mIsRayHit; }
    }

    public bool IsShow
    {
        get { return mIsShow; }
    }

    void Awake()
    {
        msInstances = this;
        if (mCamera == null)
        {
            mCamera = GetComponentInChildren<Camera>(true);
        }
        if (mCamera == null)
        {
            GameObject cameraObject = new GameObject("Camera");
            cameraObject.transform.SetParent(transform);
            mCamera = cameraObject.AddComponent<Camera>();
        }
        if (Map == null)
        {
            Transform map = transform.Find("PveLevelInfo");
            if (map != null)
            {
                Map = map.gameObject;
            }
        }
    }

    void OnDestroy()
    {
        if (msInstances == this)
        {
            msInstances = null;
        }
    }

    /// <summary>
    /// Loads the map under this object, hidden until ShowPveLevel.
    /// </summary>
    public void LoadPvelevelMap()
    {
        if (Map != null)
        {
            return;
        }
        Map = GameApp.InstantiatePrefab(MapPath);
        Map.name = "PveLevelInfo";
        Map.transform.SetParent(transform);
        Map.SetActive(mIsShow);
    }

    public void ShowPveLevel()
    {
        mIsShow = true;
        if (Map != null)
        {
            Map.SetActive(true);
        }
        if (mCamera != null)
        {
            mCamera.enabled = true;
        }
    }

    public void HidePveLevel()
    {
        mIsShow = false;
        if (Map != null)
        {
            Map.SetActive(false);
        }
        if (mCamera != null)
        {
            mCamera.enabled = false;
        }
    }

    /// <summary>
    /// Lets taps on the map reach its levels again.
    /// </summary>
    public void StartRayHit()
    {
        mIsRayHit = true;
    }

    /// <summary>
    /// Stops taps on the map, e.g. while the guide runs.
    /// </summary>
    public void CloseRayHit()
    {
        mIsRayHit = false;
    }

    void Update()
    {
        // A released tap on the shown map is sent as OnClick to the level it hits.
        if (!mIsRayHit || !mIsShow || mCamera == null || !Input.GetMouseButtonUp(0))
        {
            return;
        }
        RaycastHit hit;
        Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 2000f, 1 << LayerMask.NameToLayer("PVE")) && hit.collider != null)
        {
            hit.collider.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
