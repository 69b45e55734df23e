using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The laboratory's research panel: its first window lists the troop kinds that have techs, a tap
/// on one shows that troop's techs in the second window; its back button returns to the list.
/// </summary>
public class ResearchController : GuiController
{
    public GameObject Window1;
    public UITable TableMonster;
    public UIButton MonsterIconModel;
    public WeaponController Window2;
    public UIButton ButtonBack;

    List<UIButton> mMonsterIcons = new List<UIButton>();

    public List<UIButton> MonsterIcons
    {
        get { return mMonsterIcons; }
    }

    void Start()
    {
        ButtonBack.onClick.Add(new EventDelegate(ShowMonsters));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ShowMonsters();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Research);
        return true;
    }

    // One icon for each troop kind a tech targets, named after the kind.
    void ShowMonsters()
    {
        Window1.SetActive(true);
        Window2.gameObject.SetActive(false);
        GameGui.ClearChildren(mMonsterIcons);
        MonsterIconModel.gameObject.SetActive(false);
        List<int> kinds = new List<int>();
        foreach (Dictionary<int, TechTemplate> levels in TechTemplate.MonsterTechDic.Values)
        {
            foreach (TechTemplate template in levels.Values)
            {
                if (!kinds.Contains(template.Target) && System.Enum.IsDefined(typeof(EMonsterType), template.Target))
                {
                    kinds.Add(template.Target);
                }
            }
        }
        kinds.Sort();
        foreach (int kind in kinds)
        {
            EMonsterType monsterType = (EMonsterType)kind;
            UIButton icon = GameGui.CloneChildren(MonsterIconModel);
            icon.name = MonsterIconModel.name + "(Clone)" + monsterType;
            UIEventListener.Get(icon.gameObject).onClick = delegate
            {
                Window1.SetActive(false);
                Window2.Open(monsterType);
            };
            mMonsterIcons.Add(icon);
        }
        TableMonster.Reposition();
    }
}
