/*
 * Each opening rebuilds the icons from the player town's troop counts. Every troop kind with a
 * positive count and a non-hero template becomes a handful of its lowest level, cloned from
 * ToolIconModel, and a temporary empty icon always comes last. Taps reach OnclickIcon, which keeps
 * the chosen icon for Chosen to report.
 */
using System.Collections.Generic;

/// <summary>
/// The NPC tool panel: a handful for each kind of troop the town holds, with how many there are,
/// and an empty slot after them. A tap chooses a handful.
/// </summary>
public class NpcToolController : GuiController
{
    public UIGrid GridTools;
    public NpcToolIcon ToolIconModel;

    List<NpcToolIcon> mIcons = new List<NpcToolIcon>();
    NpcToolIcon mChosen;

    public List<NpcToolIcon> Icons
    {
        get { return mIcons; }
    }

    public NpcToolIcon Chosen
    {
        get { return mChosen; }
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        GameGui.ClearChildren(mIcons);
        // The last choice is dropped, so a pick from an earlier opening is not reported after
        // reopening.
        mChosen = null;
        ToolIconModel.gameObject.SetActive(false);
        List<HandfulMonster> handfuls = new List<HandfulMonster>();
        foreach (KeyValuePair<EMonsterType, int> troop in GameApp.GameWorld.PlayerTown.Monsters)
        {
            MonsterTemplate template = LowestTemplate(troop.Key);
            // Kinds with no matching template, or with a count of 0 or less, get no icon.
            if (template != null && troop.Value > 0)
            {
                handfuls.Add(new HandfulMonster(template, troop.Value, 0f, 0f));
            }
        }
        foreach (HandfulMonster handful in handfuls)
        {
            NpcToolIcon icon = GameGui.CloneChildren(ToolIconModel);
            icon.SetMonster(handful);
            icon.mOnlickIcon = OnclickIcon;
            mIcons.Add(icon);
        }
        NpcToolIcon empty = GameGui.CloneChildren(ToolIconModel);
        // Tapping this slot clears the choice, since OnclickIcon sets null for temporary icons.
        empty.mIsTemporary = true;
        empty.mOnlickIcon = OnclickIcon;
        mIcons.Add(empty);
        GridTools.Reposition();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.NpcTool);
        return true;
    }

    // The first level of a troop kind.
    static MonsterTemplate LowestTemplate(EMonsterType type)
    {
        MonsterTemplate lowest = null;
        foreach (MonsterTemplate template in MonsterTemplate.msTemplates.Values)
        {
            // Heroes are skipped. The strict comparison keeps the first template met among equal
            // levels: for levels 3, 1, 1, the first level 1 is kept.
            if (!template.IsItHero && template.MonsterType == type && (lowest == null || template.Level < lowest.Level))
            {
                lowest = template;
            }
        }
        return lowest;
    }

    void OnclickIcon(NpcToolIcon icon)
    {
        mChosen = icon.mIsTemporary ? null : icon;
    }
}
