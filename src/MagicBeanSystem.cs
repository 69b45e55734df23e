using System.Collections.Generic;

/// <summary>
/// The magic bean: a plant in the player's town that hunts for rewards. It is Idle with no hunt,
/// Hunting while a hunt runs and Hunted once the hunt's time is up, until it is collected. While
/// the town has a bean, an idle bean starts the hunt that its config function (GetMagicBeanTask:
/// Time in seconds, Rewards as "item,count;item,count") names for its level; a finished hunt not
/// yet collected counts among the player's finished tasks.
/// </summary>
public class MagicBeanSystem : KernelSystem
{
    public enum BeanState
    {
        Idle,
        Hunting,
        Hunted,
    }

    private MagicBeanBuilding mMagicBeanBuilding;
    private FacilityTemplate mTemplate;
    private MagicBeanTask mDoingTask;
    // Whether the finished hunt is counted in TaskSystem.mFinishPoint.
    private bool mIsFinishCounted;

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        if (mMagicBeanBuilding == null)
        {
            return;
        }
        if (mDoingTask == null)
        {
            StartTask(CreateTask());
        }
        else if (mDoingTask.IsDone && !mIsFinishCounted)
        {
            mIsFinishCounted = true;
            GameApp.TaskSystem.mFinishPoint++;
        }
    }

    /// <summary>
    /// A new hunt of the bean's level, from now on the game clock.
    /// </summary>
    private MagicBeanTask CreateTask()
    {
        XTable hunt = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.GetMagicBeanTask.ToString(), mTemplate.Level);
        MagicBeanTask task = new MagicBeanTask(mTemplate.TemplateID, GameApp.GameSystemTime + hunt.Int("Time"));
        foreach (string reward in hunt.String("Rewards").Split(';'))
        {
            string[] parts = reward.Split(',');
            task.listReward.Add(new MagicBeanGiftReward(int.Parse(parts[0]), int.Parse(parts[1])));
        }
        return task;
    }

    public void Quit()
    {
    }

    /// <summary>
    /// The plant's template; null while the bean system is closed.
    /// </summary>
    public FacilityTemplate Template
    {
        get { return mTemplate; }
    }

    public MagicBeanBuilding MagicBeanBuilding
    {
        get { return mMagicBeanBuilding; }
    }

    /// <summary>
    /// Opens the bean system with a plant of the template in the town.
    /// </summary>
    public void SetBuilding(MagicBeanBuilding building)
    {
        mMagicBeanBuilding = building;
        mTemplate = building != null ? building.FacilityTemplate : null;
    }

    public BeanState GetState()
    {
        if (mDoingTask == null)
        {
            return BeanState.Idle;
        }
        return mDoingTask.IsDone ? BeanState.Hunted : BeanState.Hunting;
    }

    public MagicBeanTask GetDoingTask()
    {
        return mDoingTask;
    }

    /// <summary>
    /// Starts the hunt (null leaves the bean idle); a finished hunt it replaces no longer counts.
    /// </summary>
    public void StartTask(MagicBeanTask task)
    {
        if (mIsFinishCounted)
        {
            mIsFinishCounted = false;
            GameApp.TaskSystem.mFinishPoint--;
        }
        mDoingTask = task;
    }

    /// <summary>
    /// Collects a finished hunt: its rewards go to the player, and the bean is idle again.
    /// </summary>
    public bool CollectMagicBeanTask()
    {
        if (mDoingTask == null || !mDoingTask.IsDone)
        {
            return false;
        }
        Town town = GameApp.GameWorld.PlayerTown;
        if (town != null)
        {
            town.AddNpcResource(mDoingTask.ConvertToNpcReward(), "magic_bean");
        }
        GameApp.TaskSystem.AddPoint(ETaskType.WaterMagicBean, 0, 1);
        StartTask(null);
        GameApp.GameGui.CloseUI(EUiPanel.MagicBeansHavestTips);
        return true;
    }
}
