using UnityEngine;

/// <summary>
/// Moves a monster across the town's grid. A move goes toward a room (row, column) or toward a
/// recorded target unit; it stops when the unit arrives, when StopMove is called, or after the
/// given number of steps.
/// </summary>
public class MovementAgent : MonoBehaviour
{
    public float Speed = 10f;
    /// <summary>Width and height of one room on the battle field.</summary>
    public static float RoomWidth = GridManager.Width;
    public static float RoomHeight = GridManager.Height;

    bool mIsMoving = false;
    Vector3 mDestination;
    Transform mTargetTransform;
    int mStepsLeft;
    int mAttackTemplateId;

    public bool IsMoving
    {
        get { return mIsMoving; }
    }

    public int AttackTemplateId
    {
        get { return mAttackTemplateId; }
    }

    /// <summary>Moves toward the room at row r, column c.</summary>
    public void StartMove(int r, int c, int maxSteps)
    {
        mTargetTransform = null;
        mDestination = new Vector3(c * RoomWidth, r * RoomHeight, transform.position.z);
        mStepsLeft = maxSteps;
        mIsMoving = true;
        PlayMoveAnimation();
    }

    /// <summary>
    /// Moves toward the unit with the given instance id (a replay's recorded target), to attack it
    /// with the given attack template once there.
    /// </summary>
    public void StartMove(int targetInstanceId, int attackTemplateId, int maxSteps, int flag)
    {
        mAttackTemplateId = attackTemplateId;
        AttackTarget target = GameApp.BattleSystem.Player.SelectActor<AttackTarget>(targetInstanceId);
        if (target == null)
        {
            return;
        }
        mTargetTransform = target.transform;
        mDestination = target.transform.position;
        mStepsLeft = maxSteps;
        mIsMoving = true;
        PlayMoveAnimation();
    }

    public void StopMove()
    {
        mIsMoving = false;
        mTargetTransform = null;
    }

    void PlayMoveAnimation()
    {
        Animation animation = GetComponent<Animation>();
        if (animation != null)
        {
            animation.Play("Move");
            animation.wrapMode = WrapMode.Loop;
        }
    }

    void Update()
    {
        if (!mIsMoving || GameApp.BattleSystem.Paused)
        {
            return;
        }
        if (mTargetTransform != null)
        {
            mDestination = mTargetTransform.position;
        }
        Vector3 position = transform.position;
        Vector3 goal = new Vector3(mDestination.x, mDestination.y, position.z);
        float step = Speed * Time.deltaTime;
        float distance = Vector3.Distance(position, goal);
        if (distance <= step)
        {
            transform.position = goal;
            StopMove();
            return;
        }
        transform.position = position + (goal - position) / distance * step;
        if (mStepsLeft != int.MaxValue && --mStepsLeft <= 0)
        {
            StopMove();
        }
    }
}
