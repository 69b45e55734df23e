/// <summary>
/// Offers crystals for what the player lacks ("Type" an EUseDoubleType). For gold, the window
/// names the crystals for the gold short of "Gold"; Yes takes them, adds that gold and then runs
/// the action, or, with too few crystals, opens WindowGetCrystal and runs nothing. Other kinds
/// (VIP points) are paid by their action, which Yes runs.
/// </summary>
public class WindowUseCrystalController : MessageWindowController
{
    /// <summary>Crystals for an amount of gold: one for every 100 begun, as the shop sells it.</summary>
    public static int GoldCostCrystal(int gold)
    {
        return gold > 0 ? (gold + 99) / 100 : 0;
    }

    int GoldLack()
    {
        if (Attribute == null || Attribute.Int("Type") != (int)EUseDoubleType.Gold)
        {
            return 0;
        }
        return System.Math.Max(0, GameApp.GameWorld.PlayerTown.ResourcesDvalue(ECurrencyType.Gold, Attribute.Int("Gold")));
    }

    public override void BeforeShow()
    {
        if (GoldLack() > 0)
        {
            Attribute["Crystal"] = GoldCostCrystal(GoldLack());
        }
        base.BeforeShow();
        ButtonYes.onClick.Clear();
        ButtonYes.onClick.Add(new EventDelegate(OnClickUse));
    }

    public void OnClickUse()
    {
        Town town = GameApp.GameWorld.PlayerTown;
        int lack = GoldLack();
        if (lack > 0)
        {
            if (!town.ReductResources(ECurrencyType.Crystal, GoldCostCrystal(lack), "use_crystal_gold"))
            {
                Close();
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
                return;
            }
            town.AddResources(ECurrencyType.Gold, lack, true, "use_crystal_gold");
        }
        OnClickButtonYes();
    }
}
