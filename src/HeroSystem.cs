using UnityEngine;

/// <summary>
/// Hero summoning: opens the summon panel for the player's summon keys.
/// </summary>
public class HeroSystem : KernelSystem
{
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
    /// Shows the summon panel with the keys the player holds.
    /// </summary>
    public void QuerySummonAnimationInfo()
    {
        XTable table = new XTable();
        table["SummonKey_1"] = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_1);
        table["SummonKey_2"] = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_2);
        table["SummonKey_3"] = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_3);
        GameApp.GameGui.OpenUI(EUiPanel.HeroSummon, table);
    }
}
