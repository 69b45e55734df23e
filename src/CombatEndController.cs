using System.Text;

/// <summary>
/// The results shown when a live battle has come to its end: the stars, the destruction and what
/// was won, the troops sent and lost and the heroes sent, read before the battle is settled as
/// they open. The home button goes back through the curtain where the battle came from; the
/// replay button plays the battle's recording and the share button shares it to guild chat.
/// </summary>
public class CombatEndController : GuiController
{
    public UIButton ButtonGoHome;
    public UIButton ButtonReplay;
    public UIButton ButtonShare;
    public UILabel TextGet;
    public UILabel TextTroops;
    public UILabel TextMyhero;
    bool mShared;

    void Awake()
    {
        ButtonGoHome.onClick.Add(new EventDelegate(CombatController.GoHome));
        ButtonReplay.onClick.Add(new EventDelegate(OnclickReplay));
        ButtonShare.onClick.Add(new EventDelegate(OnclickShare));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        mShared = false;
        ButtonShare.gameObject.SetActive(false);
        // The army is read before the settlement clears it, and what the battle paid is what
        // the settlement adds to the player's town.
        ShowResults();
        Town town = GameApp.BattleSystem.Context.MyTown;
        int[] before = Holds(town);
        GameApp.BattleSystem.ConfirmBattleResult();
        BattleSettlement settlement = GameApp.BattleSystem.Context.Settlement;
        int[] after = Holds(town);
        TextGet.text = settlement == null ? string.Empty : string.Format("Stars {0}/3  Destroyed {1}%\nGold +{2}  Meat +{3}  Crystal +{4}  Medals +{5}", settlement.StarGrade,
            (int)(settlement.BattleCompleteness * 100f), after[0] - before[0], after[1] - before[1], after[2] - before[2], after[3] - before[3]);
    }

    static int[] Holds(Town town)
    {
        return town == null ? new int[4] : new int[] { town.GoldStockTotal, town.MeatStockTotal, town.CrystalNumber, town.Medal };
    }

    // Share shows once the server has named the recording's id.
    void Update()
    {
        if (!mShared)
        {
            ButtonShare.gameObject.SetActive(GameApp.ReplaySystem.IsSaved(GameApp.ReplaySystem.mCurrentReplay));
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    void ShowResults()
    {
        BattleContext context = GameApp.BattleSystem.Context;
        StringBuilder troops = new StringBuilder();
        StringBuilder heroes = new StringBuilder();
        if (context.MyTown != null)
        {
            foreach (CombatUnit army in context.MyTown.ExpeditionsArmy)
            {
                int sent = army.MonsterTemplate != null ? army.Count - GameApp.BattleSystem.LeftToDeploy(army) : 0;
                if (sent <= 0)
                {
                    continue;
                }
                if (army.CombatUnitType == ECombatUnitType.Monster)
                {
                    troops.AppendLine(string.Format("{0}  sent {1}  lost {2}", army.MonsterTemplate.MonsterType, sent, army.GetRealDeathCount()));
                }
                else if (army.CombatUnitType == ECombatUnitType.Hero)
                {
                    heroes.AppendLine(string.Format("{0}  {1}", army.MonsterTemplate.HeroType,
                        army.GetRealDeathCount() > 0 ? "fallen" : (int)(army.HeroHealthPoint * 100f) + "%"));
                }
            }
        }
        TextTroops.text = troops.ToString().TrimEnd();
        TextMyhero.text = heroes.ToString().TrimEnd();
    }

    // The battle just fought plays again from its recording, and goes back where the battle came from.
    void OnclickReplay()
    {
        CombatController.Leave(ECurtainType.ReplayNow);
    }

    // Sharing goes to guild chat, so a player with no guild gets a tip instead.
    void OnclickShare()
    {
        if (GameApp.GameWorld.PlayerTown.GuildId != 0)
        {
            GameApp.ChatSystem.SendGuildChat(EMessageType.Share, string.Empty, new string[] { GameApp.ReplaySystem.mCurrentReplay.ReplayId });
            mShared = true;
            ButtonShare.gameObject.SetActive(false);
        }
        else
        {
            GameApp.GuildSystem.Tips("ShareReplayFailed");
        }
    }
}
