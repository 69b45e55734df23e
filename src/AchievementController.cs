using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement window, opened from the main menu with its tips table (ParamS). Its toggles
/// switch the views: the achievements' points, the tasks finished, the rewards earned, and the
/// daily quests (Mission), which opens first. The daily quests are listed in three groups, one per
/// reward tier (QuestGroup(Clone)01..03, by the quests' RewardsLevel), each with its quests'
/// progress and its Get, which claims the tier once it is reached and not yet taken.
/// </summary>
public class AchievementController : GuiController
{
    public UIButton ToggleAchievement;
    public UIButton ToggleQuest;
    public UIButton ToggleDailyQuest;
    public UIButton ToggleRewards;
    public UIButton ButtonClose;
    public UIButton Black;

    public GameObject ViewAchievement;
    public GameObject ViewQuest;
    public GameObject ViewRewards;
    public GameObject Mission;

    public UILabel LabelAchievement;
    public UILabel LabelQuest;
    public UILabel LabelRewards;

    // The groups' table, the group model (Table/Rewards/ButtonGet, Table/Rewards/LabelState) and
    // the quest row model (LabelProgress).
    public UITable TableMission;
    public GameObject QuestGroupModel;
    public GameObject QuestModel;

    private GameObject[] mGroups = new GameObject[3];
    private List<GameObject> mRows = new List<GameObject>();

    void Awake()
    {
        ToggleAchievement.onClick.Add(new EventDelegate(() => ShowView(ViewAchievement)));
        ToggleQuest.onClick.Add(new EventDelegate(() => ShowView(ViewQuest)));
        ToggleDailyQuest.onClick.Add(new EventDelegate(() => ShowView(Mission)));
        ToggleRewards.onClick.Add(new EventDelegate(() => ShowView(ViewRewards)));
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
        Black.onClick.Add(new EventDelegate(OnClickClose));
        for (int i = 0; i < mGroups.Length; i++)
        {
            int tier = i + 1;
            mGroups[i] = NGUITools.AddChild(TableMission.gameObject, QuestGroupModel);
            mGroups[i].name += tier.ToString("00");
            mGroups[i].SetActive(true);
            mGroups[i].transform.Find("Table/Rewards/ButtonGet").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => OnClickGet(tier)));
        }
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ShowView(Mission);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        OnClickClose();
        return true;
    }

    void ShowView(GameObject view)
    {
        ViewAchievement.SetActive(view == ViewAchievement);
        ViewQuest.SetActive(view == ViewQuest);
        ViewRewards.SetActive(view == ViewRewards);
        Mission.SetActive(view == Mission);
        string points = string.Empty;
        foreach (EAchievementType type in System.Enum.GetValues(typeof(EAchievementType)))
        {
            points += type + " " + GameApp.AchievementSystem.GetPoint(type) + "\n";
        }
        LabelAchievement.text = points;
        LabelQuest.text = GameApp.TaskSystem.mFinishPoint.ToString();
        LabelRewards.text = GameApp.AchievementSystem.mUnReceivePoint.ToString();
        ShowQuests();
    }

    // Each tier's group: its quests' progress and the tier's state.
    void ShowQuests()
    {
        foreach (GameObject row in mRows)
        {
            Destroy(row);
        }
        mRows.Clear();
        DailyQuestSystem quests = GameApp.DailyQuestSystem;
        for (int i = 0; i < mGroups.Length; i++)
        {
            GameObject table = mGroups[i].transform.Find("Table").gameObject;
            foreach (DailyQuest quest in quests.DailyQuestList.Values)
            {
                if (quest.mTemplate.RewardsLevel == i + 1)
                {
                    GameObject row = NGUITools.AddChild(table, QuestModel);
                    row.SetActive(true);
                    row.GetComponentInChildren<UILabel>().text = quest.mValue + "/" + quest.mTemplate.TargetNumber;
                    mRows.Add(row);
                }
            }
            DailyQuestReward reward = Reward(i + 1);
            mGroups[i].transform.Find("Table/Rewards/LabelState").GetComponent<UILabel>().text = reward != null ? reward.State.ToString() : string.Empty;
        }
        TableMission.Reposition();
    }

    DailyQuestReward Reward(int tier)
    {
        DailyQuestSystem quests = GameApp.DailyQuestSystem;
        return tier == 1 ? quests.Reward_1 : tier == 2 ? quests.Reward_2 : quests.Reward_3;
    }

    // A tier is claimed only when reached and not yet taken.
    void OnClickGet(int tier)
    {
        DailyQuestReward reward = Reward(tier);
        if (reward != null && reward.State == EDailyQuestState.UnGet)
        {
            GameApp.DailyQuestSystem.GetReward(reward);
            ShowQuests();
        }
    }

    void OnClickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Achievement);
    }
}
