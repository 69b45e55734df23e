using System.Collections.Generic;

/// <summary>
/// Medal ranks ("dan"): the rank a medal count reaches, shown as the sprite "medal" + rank, and the
/// loot bonus the player's rank adds to a won battle.
/// </summary>
public class MedalDanSystem : KernelSystem
{
    /// <summary>
    /// The medals each rank starts at; rank 1 starts at 0.
    /// </summary>
    private static readonly int[] msDanMedals = { 0, 400, 800, 1200, 1600, 2000, 2500, 3000, 3500, 4000 };

    /// <summary>
    /// The full loot bonus of each rank for Gold, Meat and Blood1, paid in proportion to the
    /// battle's completeness.
    /// </summary>
    private static readonly int[] msGoldAdd = { 0, 2000, 5000, 10000, 20000, 35000, 50000, 70000, 90000, 120000 };
    private static readonly int[] msMeatAdd = { 0, 2000, 5000, 10000, 20000, 35000, 50000, 70000, 90000, 120000 };
    private static readonly int[] msBloodAdd = { 0, 0, 5, 10, 20, 35, 50, 70, 90, 120 };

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
    /// The rank, from 1, that this many medals reach.
    /// </summary>
    public int GetMedalDanInfo(int medal)
    {
        int dan = 1;
        for (int i = 1; i < msDanMedals.Length; ++i)
        {
            if (medal >= msDanMedals[i])
            {
                dan = i + 1;
            }
        }
        return dan;
    }

    /// <summary>
    /// The bonus of this currency that the player's medal rank adds to a battle completed to this
    /// fraction (0 to 1); 0 for a currency without a bonus.
    /// </summary>
    public int GetResourceAdd(ECurrencyType type, float completeness)
    {
        if (GameApp.GameWorld.PlayerTown == null)
        {
            return 0;
        }
        int index = GetMedalDanInfo(GameApp.GameWorld.PlayerTown.Medal) - 1;
        int full;
        switch (type)
        {
            case ECurrencyType.Gold:
                full = msGoldAdd[index];
                break;
            case ECurrencyType.Meat:
                full = msMeatAdd[index];
                break;
            case ECurrencyType.Blood1:
                full = msBloodAdd[index];
                break;
            default:
                full = 0;
                break;
        }
        if (completeness < 0f)
        {
            completeness = 0f;
        }
        else if (completeness > 1f)
        {
            completeness = 1f;
        }
        return (int)(full * completeness);
    }
}
