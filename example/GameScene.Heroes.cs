/*
 * Lays out the hero summon, got-hero and achievement panels. For each one it fetches the panel's
 * controller from panelRoot and then finds children by path. It adds NGUI components to those
 * children and stores them in the controller's fields, so the controllers can use them later. The
 * quest group and quest rows are prepared as models and left inactive.
 */
using UnityEngine;

/// <summary>
/// The hero and achievement panels' parts at the paths the guide's lessons name: the summon
/// window's three summons and its summon screen (key, rewards, back), the got-hero window, and the
/// achievement window's toggles, views and the models of its daily quest groups.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutHeroes(GameObject panelRoot)
    {
        HeroSummonController summon = Panel<HeroSummonController>(panelRoot, EUiPanel.HeroSummon);
        GameObject s = summon.gameObject;
        // Both arrays hold three entries, and the loop fills them by index. For example, i = 0
        // reads "Window/Summon1" and that button's "LabelKey" child.
        summon.ButtonSummons = new UIButton[3];
        summon.LabelKeys = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            summon.ButtonSummons[i] = Button(s, "Window/Summon" + (i + 1));
            // Each key label is looked up under its own summon button's object, so LabelKeys[i]
            // always belongs to ButtonSummons[i].
            summon.LabelKeys[i] = Child(summon.ButtonSummons[i].gameObject, "LabelKey").AddComponent<UILabel>();
        }
        // The help button is laid out, but no field keeps it.
        Button(s, "Window/TopLeft/ButtonHelp");
        summon.ButtonClose = Button(s, "Window/TopRight/ButtonClose");
        // The chained assignment stores the summon screen in SummonWindow and also keeps it as the
        // root for the key, back and reward lookups that follow.
        GameObject screen = summon.SummonWindow = Nested(s, "Summon/Window");
        summon.ButtonKey = Button(screen, "Button/ButtonKey");
        summon.LabelKey = Child(summon.ButtonKey.gameObject, "LabelKey").AddComponent<UILabel>();
        Button(screen, "Button/ButtonX10");
        Button(screen, "Button/ButtonSummon");
        Button(screen, "Bar/Crystal/Button");
        summon.ButtonBack = Button(screen, "Sprite/Anchor/ButtonBack");
        // The get button, hero name and hero face are all looked up under Rewards, not under the
        // screen.
        summon.Rewards = Child(screen, "Rewards");
        summon.ButtonGet = Button(summon.Rewards, "ButtonGet");
        summon.LabelHeroName = Child(summon.Rewards, "LabelHeroName").AddComponent<UILabel>();
        summon.SpriteHeroFace = Child(summon.Rewards, "SpriteHeroFace").AddComponent<UISprite>();

        // Every part of the got-hero window is found under its "Window" child.
        GetHeroController got = Panel<GetHeroController>(panelRoot, EUiPanel.GetHero);
        got.LabelHeroName = Nested(got.gameObject, "Window/LabelHeroName").AddComponent<UILabel>();
        got.SpriteHeroFace = Nested(got.gameObject, "Window/SpriteHeroFace").AddComponent<UISprite>();
        got.ButtonGet = Button(got.gameObject, "Window/Button/ButtonGet");
        got.ButtonShare = Button(got.gameObject, "Window/Button/ButtonShare");

        AchievementController achievement = Panel<AchievementController>(panelRoot, EUiPanel.Achievement);
        GameObject a = achievement.gameObject;
        // The four tabs are stored as UIButton values, not as UIToggle.
        achievement.ToggleAchievement = Button(a, "Window/ToggleAchievement");
        achievement.ToggleQuest = Button(a, "Window/ToggleQuest");
        achievement.ToggleDailyQuest = Button(a, "Window/ToggleDailyQuest");
        achievement.ToggleRewards = Button(a, "Window/ToggleRewards");
        achievement.ButtonClose = Button(a, "Window/ButtonClose");
        achievement.Black = Button(a, "Black");
        achievement.ViewAchievement = Nested(a, "Window/Achievement");
        // Each view's text is a "Label" child of that view, so the three labels share a name and
        // are told apart by their parent.
        achievement.LabelAchievement = Child(achievement.ViewAchievement, "Label").AddComponent<UILabel>();
        achievement.ViewQuest = Nested(a, "Window/Quest");
        achievement.LabelQuest = Child(achievement.ViewQuest, "Label").AddComponent<UILabel>();
        achievement.ViewRewards = Nested(a, "Window/Rewards");
        achievement.LabelRewards = Child(achievement.ViewRewards, "Label").AddComponent<UILabel>();
        achievement.Mission = Nested(a, "Window/Mission");
        achievement.TableMission = Nested(achievement.Mission, "SubPanel/Table").AddComponent<UITable>();
        // The quest group model gets its get button and state label before it is switched off, so
        // the inactive template already carries those components.
        GameObject group = achievement.QuestGroupModel = Child(a, "QuestGroup");
        Button(group, "Table/Rewards/ButtonGet");
        Nested(group, "Table/Rewards/LabelState").AddComponent<UILabel>();
        group.SetActive(false);
        // The quest model follows the same order as the group: its progress label is added first,
        // then the model is hidden.
        achievement.QuestModel = Child(a, "Quest");
        Child(achievement.QuestModel, "LabelProgress").AddComponent<UILabel>();
        achievement.QuestModel.SetActive(false);
    }
}
