using System.Collections.Generic;

/// <summary>
/// A magic bean hunt: its id, when it ends (game-clock seconds) and the rewards it brings.
/// </summary>
public class MagicBeanTask
{
    public int taskID;

    public int endTime;

    public List<MagicBeanGiftReward> listReward = new List<MagicBeanGiftReward>();

    public MagicBeanTask(int id, int end)
    {
        taskID = id;
        endTime = end;
    }

    public bool IsDone
    {
        get { return GameApp.GameSystemTime >= endTime; }
    }

    /// <summary>
    /// The reward at index as an NpcReward of items.
    /// </summary>
    public NpcReward ConvertToNpcReward(int index)
    {
        List<SprotoType.common.GiftReward> gifts = new List<SprotoType.common.GiftReward>();
        if (index >= 0 && index < listReward.Count)
        {
            SprotoType.common.GiftReward gift = new SprotoType.common.GiftReward();
            gift.type = listReward[index].mItemId;
            gift.amount = listReward[index].mCount;
            gifts.Add(gift);
        }
        return new NpcReward(gifts, true);
    }

    /// <summary>
    /// Every reward together.
    /// </summary>
    public NpcReward ConvertToNpcReward()
    {
        NpcReward reward = new NpcReward();
        for (int i = 0; i < listReward.Count; i++)
        {
            reward.AddReward(ConvertToNpcReward(i));
        }
        return reward;
    }
}
