using System.IO;
using UnityEngine;

/// <summary>
/// The dungeon: its map prefab (PveLevel/PveLevelInfo, which PveLevelManager loads, shows and
/// hides) with one level S&lt;n&gt; per row of the campaign's data, the level window, the dungeon
/// menu's way home, and the battle's speed button.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutDungeon(GameObject panelRoot)
    {
        GameObject map = new GameObject("PveLevelInfo");
        GameObject levels = Nested(map, "PveMap/Level");
        Child(map.transform.Find("PveMap").gameObject, "Checkpointseffects");
        XSheet sheet = XSheet.ParseString(File.ReadAllText(Path.Combine(ResLoader.ResourcesFolder, "GameConfig/LevelTemplate.datasheet")));
        foreach (XSheetRow row in sheet.Rows)
        {
            GameObject level = Child(levels, "S" + row[3]);
            level.layer = LayerMask.NameToLayer("PVE");
            PveLevelItem item = level.AddComponent<PveLevelItem>();
            item.TemplateId = int.Parse(row[0]);
            level.AddComponent<BoxCollider>();
            level.AddComponent<UIButton>().onClick.Add(new EventDelegate(item.OnClickLevel));
        }
        Resources.Provide(PveLevelManager.MapPath, map);

        PveBattleController battle = Panel<PveBattleController>(panelRoot, EUiPanel.PveBattle);
        GameObject b = battle.gameObject;
        battle.Black = Button(b, "Black");
        battle.ButtonGet = Button(b, "Window/ButtonGet");
        battle.ButtonClose = Button(b, "Window/ButtonClose");
        battle.Friends = Nested(b, "Window/Friends");
        battle.LabelLevel = Nested(b, "Window/LabelLevel").AddComponent<UILabel>();
        battle.LabelHeart = Nested(b, "Window/Heart/LabelHeart").AddComponent<UILabel>();

        PveMenuController menu = Panel<PveMenuController>(panelRoot, EUiPanel.PveMenu);
        menu.ButtonBackHome = menu.transform.Find("BottomRight/BackHome").GetComponent<UIButton>();

        GameObject combat = panelRoot.transform.Find(EUiPanel.Combat.ToString()).gameObject;
        Button(combat, "TopLeft/Speed").onClick.Add(new EventDelegate(GameApp.DoubleSpeed));
        // The attack button the guide points at in its first defence, which is on from its start.
        Button(combat, "ButtonAttack");
    }
}
