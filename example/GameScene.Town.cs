/*
 * Lays out the town's panels: build, placement OK/No, building menu, building info, battle prepare
 * with its hero throne, and collect. Each block fetches a controller with Panel and fills its
 * fields from children found by name or path. HeroIcon builds one hero icon and is used both for
 * the fielded hero and for each grid's model row. Template objects are deactivated only after
 * their children have their components.
 */
using UnityEngine;

/// <summary>
/// The parts of the town's panels: the build window with its tabs and grids, the placement's OK
/// and No, the chosen building's menu, the battle-prepare window's hero throne view, and the
/// collect button over the mines.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutTown(GameObject panelRoot)
    {
        // The five build tabs share one index across Toggles, Pages and Grids.
        BuildController build = Panel<BuildController>(panelRoot, EUiPanel.Build);
        GameObject anchorLeft = Child(build.gameObject, "AnchorLeft");
        // Each tab name feeds three lookups. For "3_Building" at i = 2 the loop reads
        // "Toggle_3_Building" under AnchorLeft, the page "3_Building" under the build object, and
        // that page's ScrollView/Anchor/Grid. Adding a name here grows all three arrays together.
        string[] tabs = { "1_Treasure", "2_Theme", "3_Building", "4_Defenses", "5_AP&Shield" };
        build.Toggles = new UIToggle[tabs.Length];
        build.Pages = new GameObject[tabs.Length];
        build.Grids = new UIGrid[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            build.Toggles[i] = Child(anchorLeft, "Toggle_" + tabs[i]).AddComponent<UIToggle>();
            build.Pages[i] = Child(build.gameObject, tabs[i]);
            GameObject scrollView = Child(build.Pages[i], "ScrollView");
            // The scroll view gets UIScrollView before the grid under its "Anchor" child is read.
            scrollView.AddComponent<UIScrollView>();
            build.Grids[i] = Child(Child(scrollView, "Anchor"), "Grid").AddComponent<UIGrid>();
        }
        // The close button is found by two single-name Child steps, "Window" then "ButtonClose".
        build.ButtonClose = Child(Child(build.gameObject, "Window"), "ButtonClose").AddComponent<UIButton>();
        // The item model gets a button, a name label and a face sprite, and is then hidden.
        build.Item = Child(build.gameObject, "Item");
        build.Item.AddComponent<UIButton>();
        Child(build.Item, "LabelName").AddComponent<UILabel>();
        Child(build.Item, "SpriteFace").AddComponent<UISprite>();
        build.Item.SetActive(false);

        // The placement panel has only the OK and No buttons at its root.
        BuildOKorNoController okOrNo = Panel<BuildOKorNoController>(panelRoot, EUiPanel.BuildOKorNo);
        okOrNo.ButtonOK = Child(okOrNo.gameObject, "ButtonOK").AddComponent<UIButton>();
        okOrNo.ButtonNo = Child(okOrNo.gameObject, "ButtonNo").AddComponent<UIButton>();

        BuildFunctionController function = Panel<BuildFunctionController>(panelRoot, EUiPanel.BuildFunction);
        function.LabelName = Child(function.gameObject, "LabelName").AddComponent<UILabel>();
        function.LabelLevel = Child(function.gameObject, "LabelLevel").AddComponent<UILabel>();
        // These four menu entries are kept in fields, while the three names in the loop below are
        // laid out without a field.
        function.ButtonUpgrade = Button(function.gameObject, "Table/_05Upgrade");
        function.ButtonHero = Button(function.gameObject, "Table/_51Hero");
        function.ButtonStationHero = Button(function.gameObject, "Table/_52StationHero");
        function.ButtonResearch = Button(function.gameObject, "Table/_21Research");
        foreach (string name in new[] { "_01Info", "_54ChangHero", "_91BoostCount" })
        {
            Button(function.gameObject, "Table/" + name);
        }

        // The building's window: its upgrade button, and the grey "now" button, which the guide's
        // throne lesson locks.
        BuildingInfoController info = Panel<BuildingInfoController>(panelRoot, EUiPanel.BuildingInfo);
        info.ButtonNow = Button(info.gameObject, "Window/ButtonNow");
        info.ButtonClose = Button(info.gameObject, "Window/ButtonClose");
        info.Black = Button(info.gameObject, "Black");
        // The grey "now" button is laid out at its Background child, and no field keeps it.
        Button(info.gameObject, "Window/Button/ButtonNowGray/Background");

        // The battle-prepare window's hero throne view: the fielded hero, and a grid for each
        // hero stage whose model row the throne copies for every hero.
        BattlePrepareController prepare = Panel<BattlePrepareController>(panelRoot, EUiPanel.BattlePrepare);
        // The Black, next, previous and three toggle buttons are laid out here without fields.
        // LayoutTrain later reads UIButton components at these same paths with GetComponent, so it
        // depends on this method having run first.
        Button(prepare.gameObject, "Black");
        prepare.ButtonClose = Button(prepare.gameObject, "Window/ButtonClose");
        foreach (string path in new[] { "Window/ButtonNext", "Window/ButtonPrevious", "Window/TableToggle/Toggle-1-Base", "Window/TableToggle/Toggle-2-Train_1", "Window/TableToggle/Toggle-5-HeroThrone_1" })
        {
            Button(prepare.gameObject, path);
        }
        // The throne controller is added to Window/HeroThrone and is held both in
        // prepare.HeroThrone and in the local variable.
        HeroThroneController throne = prepare.HeroThrone = Nested(prepare.gameObject, "Window/HeroThrone").AddComponent<HeroThroneController>();
        throne.ButtonSummon = Button(throne.gameObject, "ButtonHire");
        throne.ButtonSkillList = Button(throne.gameObject, "SkillList");
        Button(throne.gameObject, "ButtonHelp");
        // Each of the three toggles is laid out as a button, and a UIToggle is added to the same
        // object, so it carries both components.
        throne.Toggle1 = Button(throne.gameObject, "Toggle1").gameObject.AddComponent<UIToggle>();
        throne.Toggle2 = Button(throne.gameObject, "Toggle2").gameObject.AddComponent<UIToggle>();
        throne.Toggle3 = Button(throne.gameObject, "Toggle3").gameObject.AddComponent<UIToggle>();
        throne.LabelHeroPieceNumber = Child(throne.gameObject, "LabelHeroPiece").AddComponent<UILabel>();
        throne.HeroNumberLabel = Child(throne.gameObject, "LabelHeroNumber").AddComponent<UILabel>();
        throne.ObjNoHero = Child(throne.gameObject, "NoHero");
        throne.StationHeroIcon = HeroIcon(Child(throne.gameObject, "StationHero"));
        throne.ButtonBlood = Button(throne.gameObject, "ButtonBlood");
        // The blood and health labels are "Label" children of their buttons, not of the throne.
        throne.LabelBloodNumber = Child(throne.ButtonBlood.gameObject, "Label").AddComponent<UILabel>();
        throne.ButtonHealth = Button(throne.gameObject, "ButtonHealth");
        throne.LabelHealthCostCrystal = Child(throne.ButtonHealth.gameObject, "Label").AddComponent<UILabel>();
        HeroThroneIcon[] models = new HeroThroneIcon[3];
        UIGrid[] grids = new UIGrid[3];
        // Grid i is at "Hero(i+1)/ScrollView/GridHero", and its model row is that grid's "Hero"
        // child. For example, i = 1 reads Hero2.
        for (int i = 0; i < 3; i++)
        {
            grids[i] = Nested(throne.gameObject, "Hero" + (i + 1) + "/ScrollView/GridHero").AddComponent<UIGrid>();
            models[i] = HeroIcon(Child(grids[i].gameObject, "Hero"));
        }
        // Index 0, 1 and 2 map to the blood, attack and support grids and models in that order.
        throne.GridBloodHeroes = grids[0];
        throne.GridAttackHeroes = grids[1];
        throne.GridSupportHeroes = grids[2];
        throne.HeroIconBloodModel = models[0];
        throne.HeroIconAttackModel = models[1];
        throne.HeroIconSupportModel = models[2];

        CollectController collect = Panel<CollectController>(panelRoot, EUiPanel.Collect);
        // The collect item gets a button and a FollowTarget, plus a value label, and is then
        // hidden as a template.
        collect.Item = Child(collect.gameObject, "Item");
        collect.Item.AddComponent<UIButton>();
        collect.Item.AddComponent<FollowTarget>();
        Child(collect.Item, "LabelValue").AddComponent<UILabel>();
        collect.Item.SetActive(false);
    }

    // A hero's icon: its face, level and stars, the lock over a hero not owned, the mark of the
    // fielded one; its face tap (Command) shows Station for an owned hero, Unlock for another.
    private static HeroThroneIcon HeroIcon(GameObject go)
    {
        // The HeroThroneIcon goes on go itself, and every part below is a child of go.
        HeroThroneIcon icon = go.AddComponent<HeroThroneIcon>();
        icon.SpriteFace = Child(go, "Face").AddComponent<UISprite>();
        icon.LabelLevel = Child(go, "Info").AddComponent<UILabel>();
        Child(go, "HeroType").AddComponent<UISprite>();
        // Three stars are read from "Star1" to "Star3".
        icon.Stars = new UISprite[3];
        for (int i = 0; i < icon.Stars.Length; i++)
        {
            icon.Stars[i] = Child(go, "Star" + (i + 1)).AddComponent<UISprite>();
        }
        // The locked button's game object serves as the unowned marker.
        icon.ObjUnowned = Button(go, "ButtonLocked").gameObject;
        icon.ObjStation = Child(go, "Station");
        icon.ButtonIcon = Button(go, "ButtonCommand");
        icon.ButtonStation = Button(go, "ButtonStation");
        // The BoxCollider child under the station button is looked up, but no reference to it is
        // kept.
        Child(icon.ButtonStation.gameObject, "BoxCollider");
        // The path must stay "ButtonUnlouck" exactly as it is written here.
        icon.ButtonRecruit = Button(go, "ButtonUnlouck");
        Button(go, "ButtonAddStar");
        return icon;
    }
}
