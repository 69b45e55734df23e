/// <summary>
/// The panel of an event battle: it shows the event's level, stars, time left, cost and rewards,
/// and its start button, shown while the event is open and the level unlocked, opens the curtain
/// with the event's battle type. Short of the cost the start is refused: the window for getting
/// crystals opens for a crystal cost, a tip shows for another.
/// </summary>
public class ActivityPanelController : GuiController
{
    public UILabel LabelLevel;
    public UILabel LabelStar;
    public UILabel LabelTime;
    public UILabel LabelCost;
    public UILabel LabelReward;
    public UIButton ButtonStart;
    public UIButton ButtonClose;

    void Start()
    {
        ButtonStart.onClick.Add(new EventDelegate(OnClickStart));
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        OnClickClose();
        return true;
    }

    public override void PresentData(float elapsed)
    {
        LabelLevel.text = Level;
        LabelStar.text = Star.ToString();
        int timeLeft = TimeLeft;
        LabelTime.text = timeLeft > 0 ? GameWorld.GetTimeString(timeLeft) : string.Empty;
        NpcReward cost = GetCost();
        LabelCost.text = cost != null ? cost.ToString() : string.Empty;
        LabelReward.text = GetReward();
        ButtonStart.gameObject.SetActive(timeLeft > 0 && !IsLocked());
    }

    void OnClickStart()
    {
        if (TimeLeft <= 0 || IsLocked())
        {
            return;
        }
        if (!IsEnoughCost())
        {
            if (GetCost().mCrystal > GameApp.GameWorld.PlayerTown.CrystalNumber)
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
            else
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreGold);
            }
            return;
        }
        XTable table = new XTable();
        table["BattleType"] = (int)BattleType;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
    }

    void OnClickClose()
    {
        GameApp.GameGui.CloseUI(gameObject);
    }

    protected virtual ECurtainType BattleType
    {
        get { return ECurtainType.CastleIntrude; }
    }

    protected virtual int TimeLeft
    {
        get { return 0; }
    }

    protected virtual string Level
    {
        get { return string.Empty; }
    }

    protected virtual int Star
    {
        get { return 0; }
    }

    // The cost of a start; null for none.
    protected virtual NpcReward GetCost()
    {
        return null;
    }

    protected virtual bool IsEnoughCost()
    {
        return true;
    }

    protected virtual bool IsLocked()
    {
        return false;
    }

    protected virtual string GetReward()
    {
        return string.Empty;
    }

    // The rewards of the three stars, one line each.
    protected static string StarRewards(System.Func<int, NpcReward> reward)
    {
        return reward(1) + "\n" + reward(2) + "\n" + reward(3);
    }
}
