using System.Collections.Generic;

/// <summary>
/// The magic bean: a plant in the player's town that hunts for rewards. It is Idle with no hunt,
/// Hunting while a hunt runs and Hunted once the hunt's time is up, until it is collected.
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

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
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

    public void StartTask(MagicBeanTask task)
    {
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
        mDoingTask = null;
        GameApp.GameGui.CloseUI(EUiPanel.MagicBeansHavestTips);
        return true;
    }
}
