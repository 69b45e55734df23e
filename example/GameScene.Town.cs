using UnityEngine;

/// <summary>
/// The parts of the town's panels: the build window with its tabs and grids, the placement's OK
/// and No, the chosen building's menu, the collect button over the mines, and the bean's harvest.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutTown(GameObject panelRoot)
    {
        BuildController build = panelRoot.transform.Find("Build").GetComponent<BuildController>();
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

        BuildOKorNoController okOrNo = panelRoot.transform.Find("BuildOKorNo").GetComponent<BuildOKorNoController>();
        okOrNo.ButtonOK = Child(okOrNo.gameObject, "ButtonOK").AddComponent<UIButton>();
        okOrNo.ButtonNo = Child(okOrNo.gameObject, "ButtonNo").AddComponent<UIButton>();

        BuildFunctionController function = panelRoot.transform.Find("BuildFunction").GetComponent<BuildFunctionController>();
        function.LabelName = Child(function.gameObject, "LabelName").AddComponent<UILabel>();
        function.LabelLevel = Child(function.gameObject, "LabelLevel").AddComponent<UILabel>();
        function.ButtonUpgrade = Child(Child(function.gameObject, "Table"), "ButtonUpgrade").AddComponent<UIButton>();

        CollectController collect = panelRoot.transform.Find("Collect").GetComponent<CollectController>();
        collect.Item = Child(collect.gameObject, "Item");
        collect.Item.AddComponent<UIButton>();
        collect.Item.AddComponent<FollowTarget>();
        Child(collect.Item, "LabelValue").AddComponent<UILabel>();
        collect.Item.SetActive(false);

        // The magic bean's harvest, where the scene does not hold it yet: three reward slots, each a
        // hero, an item, its quality, face and count.
        if (panelRoot.transform.Find(EUiPanel.MagicBeansHavestTips.ToString()) == null)
        {
            GameObject tips = Child(panelRoot, EUiPanel.MagicBeansHavestTips.ToString());
            tips.SetActive(false);
            MagicBeanHarvestController bean = tips.AddComponent<MagicBeanHarvestController>();
            bean.Rewards = new Transform[3];
            bean.RewardHeros = new UISprite[3];
            bean.RewardItems = new UISprite[3];
            bean.RewardPlusQuality = new UISprite[3];
            bean.RewardPlusFace = new UISprite[3];
            bean.RewardValue = new UILabel[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = Child(tips, "Reward" + i);
                bean.Rewards[i] = slot.transform;
                bean.RewardHeros[i] = Child(slot, "Hero").AddComponent<UISprite>();
                bean.RewardItems[i] = Child(slot, "Item").AddComponent<UISprite>();
                bean.RewardPlusQuality[i] = Child(slot, "Quality").AddComponent<UISprite>();
                bean.RewardPlusFace[i] = Child(slot, "Face").AddComponent<UISprite>();
                bean.RewardValue[i] = Child(slot, "Value").AddComponent<UILabel>();
            }
        }
    }
}
