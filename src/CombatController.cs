using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle panel opened when a battle starts: the defender's name, the time left and the
/// destruction, one icon per troop kind of the attacker's army with how many are left to send in
/// its Value label (named "&lt;monster type&gt;ButtonIcon(Clone)"), one per hero
/// ("&lt;hero type&gt;ButtonHeroIcon(Clone)", with its skill bar), and in the magic table one per
/// magic ("&lt;template&gt;MagicIcon(Clone)") while magic points are left. A tap on an icon chooses
/// it; a tap on the field moves the birth position there and sends one of the chosen kind (or
/// casts the chosen magic) there; the first troop kind is chosen as the battle opens. A tap on a
/// sent hero's icon casts its skill. The home button leaves the battle, settling it, through the
/// curtain; the panel closes once the player is home.
/// </summary>
public class CombatController : GuiController
{
    public UIButton ButtonGoHome;
    public UILabel LabelEnemyName;
    public UILabel LabelTime;
    public UILabel LabelPercent;
    public UITable SoldierTable;
    public UITable MagicTable;
    /// <summary>The icons the tables are filled with: troops, heroes (with a SkillProgressBar) and magic.</summary>
    public GameObject ButtonIcon;
    public GameObject ButtonHeroIcon;
    public GameObject MagicIcon;

    Dictionary<GameObject, CombatUnit> mArmyIcons = new Dictionary<GameObject, CombatUnit>();
    Dictionary<GameObject, MagicTemplate> mMagicIcons = new Dictionary<GameObject, MagicTemplate>();
    GameObject mChosen;

    void Awake()
    {
        ButtonGoHome.onClick.Add(new EventDelegate(GoHome));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // The last battle's icons leave the tables at once, so their names find the new ones.
        foreach (UITable table in new UITable[] { SoldierTable, MagicTable })
        {
            for (int i = table.transform.childCount - 1; i >= 0; i--)
            {
                Transform icon = table.transform.GetChild(i);
                icon.parent = null;
                Destroy(icon.gameObject);
            }
        }
        mArmyIcons.Clear();
        mMagicIcons.Clear();
        mChosen = null;
        Town enemy = GameApp.BattleSystem.Context.EnemyTown;
        LabelEnemyName.text = enemy != null ? enemy.NickName : string.Empty;
        Town town = GameApp.BattleSystem.Context.MyTown;
        if (town != null)
        {
            foreach (CombatUnit army in town.ExpeditionsArmy)
            {
                if (army.CombatUnitType == ECombatUnitType.Monster)
                {
                    GameObject icon = AddIcon(SoldierTable, ButtonIcon, (int)army.MonsterTemplate.MonsterType, army.MonsterTemplate.ExtendTemplate);
                    mArmyIcons[icon] = army;
                    if (mChosen == null)
                    {
                        mChosen = icon;
                    }
                }
                else if (army.CombatUnitType == ECombatUnitType.Hero)
                {
                    mArmyIcons[AddIcon(SoldierTable, ButtonHeroIcon, (int)army.MonsterTemplate.HeroType, army.MonsterTemplate.ExtendTemplate)] = army;
                }
            }
        }
        BattleSettlement settlement = GameApp.BattleSystem.Context.Settlement;
        if (settlement != null && settlement.MagicPoints > 0)
        {
            foreach (MagicTemplate magic in MagicTemplate.msTemplates.Values)
            {
                if (magic.Level == 1)
                {
                    GameObject icon = AddIcon(MagicTable, MagicIcon, magic.TemplateID, null);
                    icon.transform.Find("Icon").GetComponent<UISprite>().spriteName = magic.Face;
                    mMagicIcons[icon] = magic;
                }
            }
        }
        SoldierTable.Reposition();
        MagicTable.Reposition();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    GameObject AddIcon(UITable table, GameObject prefab, int id, MonsterExtendTemplate extend)
    {
        GameObject icon = NGUITools.AddChild(table.gameObject, prefab);
        icon.name = id + prefab.name + "(Clone)";
        icon.SetActive(true);
        if (extend != null)
        {
            icon.transform.Find("Icon").GetComponent<UISprite>().spriteName = extend.Face;
        }
        icon.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => OnClickIcon(icon)));
        return icon;
    }

    public override void PresentData(float elapsed)
    {
        BattleSystem battle = GameApp.BattleSystem;
        // Back home after the battle is settled, the panel goes with it; a defence is fought on
        // the player's own town, so until then the panel and its home button stay.
        if (!battle.IsLiveBattle && !battle.Context.IsStarted && GameApp.GameWorld.IsPlayersTown)
        {
            GameApp.GameGui.CloseUI(EUiPanel.Combat);
            return;
        }
        LabelTime.text = GameWorld.GetTimeString((int)Mathf.Max(0f, BattleSystem.BattleTimeLimit - battle.BattleTime));
        LabelPercent.text = (int)battle.Context.DestoryPercent + "%";
        foreach (KeyValuePair<GameObject, CombatUnit> icon in mArmyIcons)
        {
            icon.Key.transform.Find("Value").GetComponent<UILabel>().text = battle.LeftToDeploy(icon.Value).ToString();
            Monster hero = icon.Value.CombatUnitType == ECombatUnitType.Hero ? battle.DeployedHero(icon.Value) : null;
            if (hero != null)
            {
                icon.Key.transform.Find("SkillProgressBar").GetComponent<UISlider>().value = hero.GetComponent<AttackTarget>().Energy;
            }
        }
        BattleSettlement settlement = battle.Context.Settlement;
        foreach (GameObject icon in mMagicIcons.Keys)
        {
            icon.transform.Find("Value").GetComponent<UILabel>().text = (settlement != null ? settlement.MagicPoints : 0).ToString();
        }
    }

    /// <summary>Chooses the kind to send; a sent hero's icon casts its skill instead.</summary>
    void OnClickIcon(GameObject icon)
    {
        CombatUnit army;
        if (mArmyIcons.TryGetValue(icon, out army) && army.CombatUnitType == ECombatUnitType.Hero)
        {
            Monster hero = GameApp.BattleSystem.DeployedHero(army);
            if (hero != null)
            {
                GameApp.BattleSystem.CreatHeroSkill(army.MonsterTemplate.HeroType, hero.BattleUnitComp.InstanceId);
                return;
            }
        }
        mChosen = icon;
    }

    /// <summary>A tap on the field at a world position: the birth position moves there and the chosen kind is sent.</summary>
    public void OnTapField(Vector3 position)
    {
        if (mChosen == null || !GameApp.BattleSystem.IsLiveBattle)
        {
            return;
        }
        NGController.mIsChangeBornPosition = true;
        CombatUnit army;
        MagicTemplate magic;
        if (mArmyIcons.TryGetValue(mChosen, out army))
        {
            GameApp.BattleSystem.Deploy(army, position);
        }
        else if (mMagicIcons.TryGetValue(mChosen, out magic) && GameApp.BattleSystem.Context.Settlement.MagicPoints > 0)
        {
            GameApp.BattleSystem.Context.Settlement.MagicPoints--;
            GameApp.BattleSystem.CreatMagic(position, magic, (int)BattleUnitSide.SideB, false);
        }
        PresentData(0f);
    }

    /// <summary>
    /// Leaves the battle (this panel's and the results' home button): a battle still on ends as
    /// left, and it is settled on the way home.
    /// </summary>
    public static void GoHome()
    {
        if (GameApp.BattleSystem.IsLiveBattle)
        {
            GameApp.BattleSystem.Context.VoluntarilyQuit = true;
            GameApp.BattleSystem.EndBattle();
        }
        Leave(ECurtainType.CombatEndGoHome);
    }

    // The battle panel closes under the curtain, which goes back where the battle came from: the
    // dungeon's menu, the guild war's map or the main menu.
    public static void Leave(ECurtainType curtain)
    {
        EBattleType type = GameApp.BattleSystem.Context.Settlement != null ? GameApp.BattleSystem.Context.Settlement.BattleType : EBattleType.None;
        XTable table = new XTable();
        table["BattleType"] = (int)curtain;
        table["BackType"] = type == EBattleType.NpcAttack || type == EBattleType.NpcDefense ? 2 : type == EBattleType.DomainBattle ? 3 : 1;
        GameApp.GameGui.CloseUI(EUiPanel.Combat);
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
    }
}
