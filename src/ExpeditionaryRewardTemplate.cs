using System;
using System.Collections.Generic;

/// <summary>
/// One level of the expedition event, keyed by level: the enemy castle style, its name
/// format key ({0} takes the enemy name) and the reward text of each of the three stars.
/// </summary>
public class ExpeditionaryRewardTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mCastleStyle;
	private string mCastleName;
	private List<string> mReward = new List<string>();
	private ExpeditionaryRewardTemplate()
	{
	}
	private ExpeditionaryRewardTemplate(int TemplateID, int CastleStyle, string CastleName, string Reward1, string Reward2, string Reward3){
		mTemplateID=TemplateID;
		mCastleStyle=CastleStyle;
		mCastleName=CastleName;
		mReward.Add(Reward1);
		mReward.Add(Reward2);
		mReward.Add(Reward3);
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int CastleStyle{
		get{
			return mCastleStyle;
		}
	}
	public string CastleName{
		get{
			return mCastleName;
		}
	}
	public List<string> Rewards{
		get{
			return mReward;
		}
	}
	public static ExpeditionaryRewardTemplate GetTemplate(int TemplateID){
		ExpeditionaryRewardTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			int CastleStyle=int.Parse(row[1]);
			string CastleName=row[2];
			string Reward1=row[3];
			string Reward2=row[4];
			string Reward3=row[5];
			ExpeditionaryRewardTemplate newTemlate = new ExpeditionaryRewardTemplate(TemplateID, CastleStyle, CastleName, Reward1, Reward2, Reward3);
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
	/// <summary>
	/// The reward for earning the given star, 1 to 3, parsed anew on every call. Any other star
	/// throws.
	/// </summary>
	public NpcReward GetReward(int star)
	{
		return new NpcReward(Rewards[star - 1]);
	}
	
	public static IConfigTemplate msInstance=new ExpeditionaryRewardTemplate();
	public static Dictionary<int, ExpeditionaryRewardTemplate> msTemplates = new Dictionary<int, ExpeditionaryRewardTemplate>();
}
