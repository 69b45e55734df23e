using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle-prepare window's Train view of one barracks: a "&lt;type&gt;MonsterIcon(Clone)" with
/// its face, cost and time for each troop kind the barracks' level trains, whose tap queues one;
/// the barracks' queue as TrainingIcon rows; the town's troops and queues over its capacity, and
/// the time the queue is done.
/// </summary>
public class TrainController : MonoBehaviour
{
    public UITable TableMonster;
    public GameObject MonsterIconModel;
    public UITable TableTraining;
    public GameObject TrainingIconModel;
    public UILabel LabelPopulation;
    public UILabel LabelTime;

    private Barracks mBarracks;
    private Dictionary<EMonsterType, GameObject> mMonsterIcons = new Dictionary<EMonsterType, GameObject>();
    private List<GameObject> mTrainingIcons = new List<GameObject>();

    public Barracks Barracks
    {
        get { return mBarracks; }
    }

    /// <summary>
    /// Shows the barracks: the kinds its level trains, and its queue.
    /// </summary>
    public void Open(Barracks barracks)
    {
        mBarracks = barracks;
        MonsterIconModel.SetActive(false);
        TrainingIconModel.SetActive(false);
        foreach (GameObject icon in mMonsterIcons.Values)
        {
            icon.SetActive(false);
        }
        foreach (MonsterTemplate template in Town.TrainableMonsters(barracks.FacilityTemplate.Level))
        {
            GameObject icon;
            if (!mMonsterIcons.TryGetValue(template.MonsterType, out icon))
            {
                icon = NGUITools.AddChild(TableMonster.gameObject, MonsterIconModel);
                icon.name = template.Type + MonsterIconModel.name + "(Clone)";
                EMonsterType type = template.MonsterType;
                icon.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => OnClickMonster(type)));
                mMonsterIcons[type] = icon;
            }
            icon.SetActive(true);
            Fill(icon, template);
            icon.transform.Find("LabelCost").GetComponent<UILabel>().text = template.TrainCost.ToString();
            icon.transform.Find("LabelTime").GetComponent<UILabel>().text = GameWorld.GetTimeString(template.TrainTime);
        }
        TableMonster.Reposition();
        Refresh();
    }

    /// <summary>
    /// The queue, the troops over the capacity, and the time left.
    /// </summary>
    public void Refresh()
    {
        if (mBarracks == null)
        {
            return;
        }
        Town town = mBarracks.mTown;
        int row = 0;
        foreach (KeyValuePair<EMonsterType, int> kv in mBarracks.MonstersProducting)
        {
            if (row == mTrainingIcons.Count)
            {
                GameObject added = NGUITools.AddChild(TableTraining.gameObject, TrainingIconModel);
                added.name = TrainingIconModel.name + "(Clone)";
                mTrainingIcons.Add(added);
            }
            GameObject icon = mTrainingIcons[row++];
            icon.SetActive(true);
            Fill(icon, Town.TrainTemplate(kv.Key));
            icon.transform.Find("LabelNumber").GetComponent<UILabel>().text = "x" + kv.Value;
        }
        for (int i = row; i < mTrainingIcons.Count; i++)
        {
            mTrainingIcons[i].SetActive(false);
        }
        TableTraining.Reposition();
        LabelPopulation.text = (town.MonsterPopula + town.ProducingPopula) + "/" + town.MaxCapacityPopulation;
        LabelTime.text = mBarracks.mTrainingQueue.Count > 0 ? GameWorld.GetTimeString(mBarracks.QueueEndTime - GameApp.GameSystemTime) : string.Empty;
    }

    private static void Fill(GameObject icon, MonsterTemplate template)
    {
        MonsterExtendTemplate extend = template.ExtendTemplate;
        if (extend != null)
        {
            icon.transform.Find("Face").GetComponent<UISprite>().spriteName = extend.Face;
        }
    }

    // Queues one troop of the kind; a refusal says why.
    private void OnClickMonster(EMonsterType type)
    {
        Town.ETrainRefusal refusal = mBarracks.mTown.TrainMonster(mBarracks, Town.TrainTemplate(type));
        if (refusal != Town.ETrainRefusal.None)
        {
            XTable param = new XTable();
            param["Msg"] = "Train_Refusal_" + refusal;
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, param);
        }
        Refresh();
    }
}
