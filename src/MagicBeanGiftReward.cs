/// <summary>
/// One reward of a magic bean harvest: an item id (ClientItemTemplate) and how many.
/// </summary>
public class MagicBeanGiftReward
{
    public int mItemId;

    public int mCount;

    public MagicBeanGiftReward(int itemId, int count)
    {
        mItemId = itemId;
        mCount = count;
    }
}
