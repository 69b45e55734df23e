using UnityEngine;

/// <summary>
/// The window of a dungeon level tapped on the map (TemplateId): the level's name and the hearts
/// left. The town of an attack level is asked of the server (served under the level's id) as the
/// window opens, so the battle is fought on it. Get starts the level through the curtain, at a
/// heart's cost; with no heart left it is refused and the hearts shop opens. While the guide runs,
/// Get leaves an attack level to the guide's own battle. Close and the black veil close the window.
/// </summary>
public class PveBattleController : GuiController
{
    public UIButton ButtonGet;
    public UIButton ButtonClose;
    public UIButton Black;
    public GameObject Friends;
    public UILabel LabelLevel;
    public UILabel LabelHeart;

    LevelTemplate mTemplate;

    void Awake()
    {
        ButtonGet.onClick.Add(new EventDelegate(OnClickGet));
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
        Black.onClick.Add(new EventDelegate(OnClickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        mTemplate = LevelTemplate.GetTemplate(Attribute.Int("TemplateId"));
        LabelLevel.text = string.Format(Localization.Get(LevelTemplate.LevelNameKey(mTemplate.Levels[0])), mTemplate.Levels[1]);
        LabelHeart.text = GameApp.GameWorld.PlayerTown.HeartNumber.ToString();
        if (mTemplate.LevelType == LevelType.PlayerAttack)
        {
            GameApp.GameWorld.RequestVisit(mTemplate.TemplateID, null);
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    void OnClickGet()
    {
        // While the guide runs, an attack level's battle is the guide's own, which it starts.
        if (NGController.mIsNGing && mTemplate.LevelType == LevelType.PlayerAttack)
        {
            GameApp.GameGui.CloseUI(EUiPanel.PveBattle);
            return;
        }
        if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Heart, 1))
        {
            XTable shop = new XTable();
            shop["ShopType"] = (int)EShopType.Heart;
            GameApp.GameGui.OpenUI(EUiPanel.Shop, shop);
            return;
        }
        // An attack level waits for its town.
        if (mTemplate.LevelType == LevelType.PlayerAttack && GameApp.GameWorld.mEnemyTown == null)
        {
            return;
        }
        GameApp.GameGui.CloseUI(EUiPanel.PveBattle);
        XTable table = new XTable();
        table["BattleType"] = (int)ECurtainType.BattleNpc;
        table["TemplateId"] = mTemplate.TemplateID;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
    }

    void OnClickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.PveBattle);
    }
}
