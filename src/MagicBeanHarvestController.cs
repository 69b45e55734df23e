/*
 * Shows the rewards of the magic bean task currently in progress, one slot per reward, each with
 * an icon chosen by item type and a count. The harvest button sends a collect request. BeforeShow
 * registers the panel as opened and fills it from the current task, and BeforeHidden unregisters
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicBeanHarvestController : GuiController
{
    public UIButton HarvestButton;
    public UIGrid Grid;
	/// <summary>
	/// Parallel arrays indexed by reward slot. Init always touches slots 0 to 2.
	/// </summary>
	public Transform[] Rewards;
	public UISprite[] RewardHeros;
	public UISprite[] RewardItems;
	public UISprite[] RewardPlusQuality;
	public UISprite[] RewardPlusFace;
	public UILabel[] RewardValue;
	
	private int mTaskID;

    public MagicBeanHarvestController()
    {

    }

    private void Start()
    {
        UIEventListener.Get(HarvestButton.gameObject).onClick = OnclickHarvest;
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        Init(GameApp.MagicBeanSystem.GetDoingTask());
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    private void Init(MagicBeanTask huntTask)
    {
		// With no task in progress, the slots keep whatever they showed before.
		if (huntTask == null)
		{
			return;
		}
		mTaskID = huntTask.taskID;

		for (int i=0;i<3;i++){
			Rewards[i].gameObject.SetActive(false);
		}

		// Each reward fills the slot with the same index, so the task must not have more rewards
		// than Rewards has entries.
		for (int i=0;i<huntTask.listReward.Count;i++){
			Rewards[i].gameObject.SetActive(true);
			
			MagicBeanGiftReward reward = huntTask.listReward[i];

			// Hides every icon in the slot except the child named "x"; the icon that matches the
			// item type is turned back on below.
			foreach (Transform child in Rewards[i].transform)
			{
				if (child.gameObject.name != "x")
				{
					child.gameObject.SetActive(false);
				}
			}
			
			NpcReward npcReward = huntTask.ConvertToNpcReward(i);
			if (npcReward.mItems.Count>0){
				// If a reward holds several items, each one overwrites the same slot's icon and
				// count, so the last item is what shows.
				foreach (KeyValuePair<ClientItemTemplate, int> kvp in npcReward.mItems)
				{
					ClientItemTemplate template = kvp.Key;
					int count = kvp.Value;
					
					switch(template.ItemType)
					{
					case EItemType.Consumable:
						RewardPlusQuality[i].gameObject.SetActive(true);
						ConsumablesTemplate econsumable = template.ConsumablesTemplate;

						RewardPlusFace[i].spriteName = econsumable.Icon;
						break;
						
					case EItemType.Hero:
						RewardHeros[i].gameObject.SetActive(true);
						// Hero rewards use the face from the entry at key 1 of HeroDic for that
						// hero type.
						MonsterExtendTemplate extend = MonsterTemplate.HeroDic[(EHeroType)template.CSubTypeID][1].ExtendTemplate;
                        RewardHeros[i].spriteName = extend.Face;
						break;
						
					default:
						RewardItems[i].gameObject.SetActive(true);
						RewardItems[i].spriteName = template.SmallIcon;
						RewardItems[i].atlas = GameGui.GetAtlas(template.AtlasName);
						break;
					}
				    RewardValue[i].gameObject.SetActive(true);
                    RewardValue[i].text = count.ToString();
				}
			}
		}
    }


	/// <summary>
	/// Only sends the collect request; the panel itself is not refreshed here.
	/// </summary>
	private void OnclickHarvest(GameObject go) {
		GameApp.MagicBeanSystem.CollectMagicBeanTask();
	}
}
