/*
 * Keeps a UI element over a world-space target by projecting the target through the main camera
 * into the UI camera. It listens to the GUI's camera-move event from Awake to OnDestroy and
 * repositions there, in OnEnable and in StartFollowTarget.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

    Transform mTarget;
    public Vector3 Dist = Vector3.zero;
    public GameObject mFollow;
    public bool IgnoreMove;

    void OnEnable()
    {
        if (mTarget != null)
        {
            AdjustPos();
        }

    }

    public void StartFollowTarget(Transform target, bool ignoreMove = false)
    {
        mTarget = target;
        mFollow.SetActive(true);
        IgnoreMove = ignoreMove;
        AdjustPos();
    }

    public void EndFollowTarget()
    {
        mTarget = null;
    }

    void Awake()
    {
        GameApp.GameGui.OnMoveCamera += OnMoveCamera;
    }
    void OnDestroy()
    {
        GameApp.GameGui.OnMoveCamera -= OnMoveCamera;
    }
    void OnMoveCamera(bool isMove)
    {
        if (mTarget == null || mFollow == null)
            return;

        // Following applies only in town: nothing happens without a player town or while a battle
        // stage is active.
        if (GameApp.GameWorld.PlayerTown == null || GameApp.BattleSystem.CurrentStage!=null)
            return;


        if (IgnoreMove)
        {
            mFollow.SetActive(true);
            AdjustPos();
        }
        else
        {
            // Without IgnoreMove the element hides while the camera moves and snaps back into
            // place when it stops.
            mFollow.SetActive(!isMove);
            if (!isMove)
            {
                AdjustPos();
            }
        }
    }

    void AdjustPos()
    {
        Vector3 uiPos = UnityEngine.Camera.main.WorldToViewportPoint(mTarget.position);
        uiPos = GameGui.GameUICamera.ViewportToWorldPoint(uiPos);
        // Keeps the element's own depth so only x and y follow the target.
        uiPos.z = transform.position.z;
        transform.position = uiPos;
        // Dist is added in local space after placement, as a fixed offset from the projected
        // point.
        transform.localPosition = transform.localPosition + Dist;
    }
}
