/*
 * A static table of month cards filled from a seven-column sheet. The columns are the id, then the
 * four additions in the order magic recovery, battle reward, building production rate and monster
 * training, then the daily blood and crystal amounts. LoadDataSheet replaces the whole table and
 * GetTemplate reads it. The template only holds these numbers and applies none of them itself.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One month card, keyed by TemplateID. The additions are percentages (10 adds 10%); the
/// daily rewards are paid once a day while the card lasts.
/// </summary>
public class MonthCardTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mMagicRecoverAddition;
	private int mBattleRewardAddition;
	private int mBuildingProduceRateAddition;
	private int mMonsterTrainingAddition;
	private int mDailyRewardBlood;
	private int mDailyRewardCrystal;
	private MonthCardTemplate()
	{
	}
	private MonthCardTemplate(int TemplateID, int MagicRecoverAddition, int BattleRewardAddition, int BuildingProduceRateAddition, int MonsterTrainingAddition, int DailyRewardBlood, int DailyRewardCrystal){
		mTemplateID=TemplateID;
		mMagicRecoverAddition=MagicRecoverAddition;
		mBattleRewardAddition=BattleRewardAddition;
		mBuildingProduceRateAddition=BuildingProduceRateAddition;
		mMonsterTrainingAddition=MonsterTrainingAddition;
		mDailyRewardBlood=DailyRewardBlood;
		mDailyRewardCrystal=DailyRewardCrystal;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int MagicRecoverAddition{
		get{
			return mMagicRecoverAddition;
		}
	}
	public int BattleRewardAddition{
		get{
			return mBattleRewardAddition;
		}
	}
	public int BuildingProduceRateAddition{
		get{
			return mBuildingProduceRateAddition;
		}
	}
	public int MonsterTrainingAddition{
		get{
			return mMonsterTrainingAddition;
		}
	}
	public int DailyRewardBlood{
		get{
			return mDailyRewardBlood;
		}
	}
	public int DailyRewardCrystal{
		get{
			return mDailyRewardCrystal;
		}
	}
	public static MonthCardTemplate GetTemplate(int TemplateID){
		MonthCardTemplate ret = null;
		// An id with no row gives null.
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// Clearing comes first, so a reload replaces every card and blank text leaves no cards.
		// configData must not be null, as Trim is called on it.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			// All seven columns must be integers. The first that is not throws, leaving earlier
			// rows loaded and later ones missing.
			int TemplateID=int.Parse(row[0]);
			int MagicRecoverAddition=int.Parse(row[1]);
			int BattleRewardAddition=int.Parse(row[2]);
			int BuildingProduceRateAddition=int.Parse(row[3]);
			int MonsterTrainingAddition=int.Parse(row[4]);
			int DailyRewardBlood=int.Parse(row[5]);
			int DailyRewardCrystal=int.Parse(row[6]);
			MonthCardTemplate newTemlate = new MonthCardTemplate(TemplateID, MagicRecoverAddition, BattleRewardAddition, BuildingProduceRateAddition, MonsterTrainingAddition, DailyRewardBlood, DailyRewardCrystal);
			// Add throws if two rows share a TemplateID.
			msTemplates.Add(TemplateID, newTemlate);
		}
	}
	public override void Clear(){
		if(null != msTemplates)
		{
			msTemplates.Clear();
		}
		ClearPartial();
	}
	
	public static IConfigTemplate msInstance=new MonthCardTemplate();
	/// <summary>
	/// The table is shared and public, so callers can also enumerate it or change it directly.
	/// </summary>
	public static Dictionary<int, MonthCardTemplate> msTemplates = new Dictionary<int, MonthCardTemplate>();
}
