/*
 * Reads daily quest rows from a config sheet into one static dictionary keyed by TemplateID, and
 * looks them up by id. LoadDataSheet empties the table first, then parses each row's six columns
 * in fixed order. A sheet that is only whitespace leaves the table empty. GetTemplate returns null
 * for an id that was never loaded.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One daily quest, keyed by TemplateID. QuestType is the ETaskType; TargetUnit narrows it
/// (a monster type, a building type, a star count) and TargetNumber is the count to reach.
/// Rewards is a reward text ("type,count;type,count") paid at RewardsLevel 1 to 3.
/// </summary>
public class DailyQuestTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mQuestType;
	private int mTargetUnit;
	private int mTargetNumber;
	private string mRewards;
	private int mRewardsLevel;
	private DailyQuestTemplate()
	{
	}
	private DailyQuestTemplate(int TemplateID, int QuestType, int TargetUnit, int TargetNumber, string Rewards, int RewardsLevel){
		mTemplateID=TemplateID;
		mQuestType=QuestType;
		mTargetUnit=TargetUnit;
		mTargetNumber=TargetNumber;
		mRewards=Rewards;
		mRewardsLevel=RewardsLevel;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int QuestType{
		get{
			return mQuestType;
		}
	}
	public int TargetUnit{
		get{
			return mTargetUnit;
		}
	}
	public int TargetNumber{
		get{
			return mTargetNumber;
		}
	}
	public string Rewards{
		get{
			return mRewards;
		}
	}
	public int RewardsLevel{
		get{
			return mRewardsLevel;
		}
	}
	public static DailyQuestTemplate GetTemplate(int TemplateID){
		DailyQuestTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		// Clearing first makes a reload replace the rows instead of adding to them. Within one
		// sheet, a repeated TemplateID makes Dictionary.Add throw, and so does a non-numeric cell
		// in int.Parse; rows parsed before that point stay loaded.
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			int QuestType=int.Parse(row[1]);
			int TargetUnit=int.Parse(row[2]);
			int TargetNumber=int.Parse(row[3]);
			string Rewards=row[4];
			int RewardsLevel=int.Parse(row[5]);
			DailyQuestTemplate newTemlate = new DailyQuestTemplate(TemplateID, QuestType, TargetUnit, TargetNumber, Rewards, RewardsLevel);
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
	/// <summary>
	/// The cast does not check its value, so a QuestType with no matching ETaskType member still
	/// comes back as that number.
	/// </summary>
	public ETaskType QuestEType{
		get
		{
			return (ETaskType)QuestType;
		}
	}
	
	public static IConfigTemplate msInstance=new DailyQuestTemplate();
	public static Dictionary<int, DailyQuestTemplate> msTemplates = new Dictionary<int, DailyQuestTemplate>();
}
