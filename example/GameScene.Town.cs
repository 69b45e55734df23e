using UnityEngine;

/// <summary>
/// The parts of the town's panels: the build window with its tabs and grids, the placement's OK
/// and No, the chosen building's menu, and the collect button over the mines.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutTown(GameObject panelRoot)
    {
        BuildController build = Panel<BuildController>(panelRoot, EUiPanel.Build);
        GameObject anchorLeft = Child(build.gameObject, "AnchorLeft");
        string[] tabs = { "1_Treasure", "2_Theme", "3_Building", "4_Defenses", "5_AP&Shield" };
        build.Toggles = new UIToggle[tabs.Length];
        build.Pages = new GameObject[tabs.Length];
        build.Grids = new UIGrid[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            build.Toggles[i] = Child(anchorLeft, "Toggle_" + tabs[i]).AddComponent<UIToggle>();
            build.Pages[i] = Child(build.gameObject, tabs[i]);
            GameObject scrollView = Child(build.Pages[i], "ScrollView");
            scrollView.AddComponent<UIScrollView>();
            build.Grids[i] = Child(Child(scrollView, "Anchor"), "Grid").AddComponent<UIGrid>();
        }
        build.ButtonClose = Child(Child(build.gameObject, "Window"), "ButtonClose").AddComponent<UIButton>();
        build.Item = Child(build.gameObject, "Item");
        build.Item.AddComponent<UIButton>();
        Child(build.Item, "LabelName").AddComponent<UILabel>();
        Child(build.Item, "SpriteFace").AddComponent<UISprite>();
        build.Item.SetActive(false);

        BuildOKorNoController okOrNo = Panel<BuildOKorNoController>(panelRoot, EUiPanel.BuildOKorNo);
        okOrNo.ButtonOK = Child(okOrNo.gameObject, "ButtonOK").AddComponent<UIButton>();
        okOrNo.ButtonNo = Child(okOrNo.gameObject, "ButtonNo").AddComponent<UIButton>();

        BuildFunctionController function = Panel<BuildFunctionController>(panelRoot, EUiPanel.BuildFunction);
        function.LabelName = Child(function.gameObject, "LabelName").AddComponent<UILabel>();
        function.LabelLevel = Child(function.gameObject, "LabelLevel").AddComponent<UILabel>();
        function.ButtonUpgrade = Child(Child(function.gameObject, "Table"), "ButtonUpgrade").AddComponent<UIButton>();

        CollectController collect = Panel<CollectController>(panelRoot, EUiPanel.Collect);
        collect.Item = Child(collect.gameObject, "Item");
        collect.Item.AddComponent<UIButton>();
        collect.Item.AddComponent<FollowTarget>();
        Child(collect.Item, "LabelValue").AddComponent<UILabel>();
        collect.Item.SetActive(false);
    }
}
