using System.Collections.Generic;

/// <summary>
/// The black market: the goods on sale today, as sent by the server on the daily reset.
/// </summary>
public class BlackMarketSystem : KernelSystem
{
    public List<int> GoodsList = new List<int>();

    public bool Init()
    {
        GoodsList.Clear();
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    /// <summary>
    /// Replaces today's goods; null leaves the market empty.
    /// </summary>
    public void InitGoodsInfo(List<long> goods)
    {
        GoodsList.Clear();
        if (goods == null)
        {
            return;
        }
        foreach (long id in goods)
        {
            GoodsList.Add((int)id);
        }
    }
}
