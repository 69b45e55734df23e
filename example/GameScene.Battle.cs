using UnityEngine;

/// <summary>
/// The battle panel's parts: the home button, the defender's name, time and destruction, the
/// icon and magic tables the guide finds by path, and the icons they are filled with; the results'
/// texts and buttons.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutBattle(GameObject panelRoot)
    {
        GameObject panel = panelRoot.transform.Find("Combat").gameObject;
        CombatController combat = panel.GetComponent<CombatController>();
        combat.ButtonGoHome = Child(Child(panel, "TopRight"), "ButtonGoHome").AddComponent<UIButton>();
        GameObject table = Child(Child(Child(panel, "TopLeft"), "Level"), "Table");
        Child(table, "FlagIcon").AddComponent<UISprite>();
        GameObject info = Child(table, "PlayerInfo");
        Child(info, "GuildName").AddComponent<UILabel>();
        combat.LabelEnemyName = Child(info, "Name").AddComponent<UILabel>();
        GameObject top = Child(panel, "Top");
        combat.LabelTime = Child(top, "Time").AddComponent<UILabel>();
        combat.LabelPercent = Child(top, "Percent").AddComponent<UILabel>();
        GameObject bottomRight = Child(panel, "BottomRight");
        combat.SoldierTable = Child(Child(bottomRight, "Soldier"), "01Table").AddComponent<UITable>();
        Child(bottomRight, "ButtoCombatPlus").AddComponent<UIButton>();
        combat.MagicTable = Child(Child(Child(panel, "BottomLeft"), "Magic"), "01Table").AddComponent<UITable>();

        GameObject prefabs = Child(panel, "Prefabs");
        prefabs.SetActive(false);
        combat.ButtonIcon = CombatIcon(prefabs, "ButtonIcon");
        combat.ButtonHeroIcon = CombatIcon(prefabs, "ButtonHeroIcon");
        GameObject skill = Child(combat.ButtonHeroIcon, "SkillProgressBar");
        skill.AddComponent<UISlider>();
        skill.AddComponent<BoxCollider>();
        combat.MagicIcon = CombatIcon(prefabs, "MagicIcon");
        // The results' texts and buttons; the guide locks and points at the home button.
        CombatEndController end = panelRoot.transform.Find("CombatEnd").GetComponent<CombatEndController>();
        end.TextGet = Child(end.gameObject, "TextGet").AddComponent<UILabel>();
        end.TextTroops = Child(end.gameObject, "TextTroops").AddComponent<UILabel>();
        end.TextMyhero = Child(end.gameObject, "TextMyhero").AddComponent<UILabel>();
        GameObject botton = Child(end.gameObject, "Botton");
        end.ButtonGoHome = Child(botton, "ButtonGoHome").AddComponent<UIButton>();
        end.ButtonGoHome.gameObject.AddComponent<BoxCollider>();
        end.ButtonReplay = Child(botton, "ButtonReplay").AddComponent<UIButton>();
        end.ButtonReplay.gameObject.AddComponent<BoxCollider>();
        end.ButtonShare = Child(botton, "ButtonShare").AddComponent<UIButton>();
        end.ButtonShare.gameObject.AddComponent<BoxCollider>();
        // The scene's figure that the guide's first battle brings forward once the hero is sent.
        Child(App, "Monster_844");
    }

    // An army icon: a button with its face and the count left.
    private static GameObject CombatIcon(GameObject parent, string name)
    {
        GameObject icon = Child(parent, name);
        icon.AddComponent<BoxCollider>();
        icon.AddComponent<UIButton>();
        Child(icon, "Icon").AddComponent<UISprite>();
        Child(icon, "Value").AddComponent<UILabel>();
        return icon;
    }
}
