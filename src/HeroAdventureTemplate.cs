using System;
using System.Collections.Generic;

/// <summary>
/// One level of the hero adventure event, keyed by level: the enemy castle, the cost of a
/// try, the reward of each of the three stars, and the boosts the defending heroes get
/// (0.1 adds 10%).
/// </summary>
public class HeroAdventureTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mCastleStyle;
	private string mCastleName;
	private string mCost;
	private List<string> mReward = new List<string>();
	private float mHealthPercent;
	private float mPDamagePercent;
	private float mMDamagePercent;
	private HeroAdventureTemplate()
	{
	}
	private HeroAdventureTemplate(int TemplateID, int CastleStyle, string CastleName, string Cost, string Reward1, string Reward2, string Reward3, float HealthPercent, float PDamagePercent, float MDamagePercent){
		mTemplateID=TemplateID;
		mCastleStyle=CastleStyle;
		mCastleName=CastleName;
		mCost=Cost;
		mReward.Add(Reward1);
		mReward.Add(Reward2);
		mReward.Add(Reward3);
		mHealthPercent=HealthPercent;
		mPDamagePercent=PDamagePercent;
		mMDamagePercent=MDamagePercent;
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
	public string Cost{
		get{
			return mCost;
		}
	}
	public List<string> Rewards{
		get{
			return mReward;
		}
	}
	public float HealthPercent{
		get{
			return mHealthPercent;
		}
	}
	public float PDamagePercent{
		get{
			return mPDamagePercent;
		}
	}
	public float MDamagePercent{
		get{
			return mMDamagePercent;
		}
	}
	public static HeroAdventureTemplate GetTemplate(int TemplateID){
		HeroAdventureTemplate ret = null;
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
			string Cost=row[3];
			string Reward1=row[4];
			string Reward2=row[5];
			string Reward3=row[6];
			float HealthPercent=IConfigTemplate.ToFloat(row[7]);
			float PDamagePercent=IConfigTemplate.ToFloat(row[8]);
			float MDamagePercent=IConfigTemplate.ToFloat(row[9]);
			HeroAdventureTemplate newTemlate = new HeroAdventureTemplate(TemplateID, CastleStyle, CastleName, Cost, Reward1, Reward2, Reward3, HealthPercent, PDamagePercent, MDamagePercent);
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
	/// A new reward parsed from the Cost text on every call, so callers may change it freely.
	/// </summary>
	public NpcReward GetCost()
	{
		return new NpcReward(Cost);
	}
	/// <summary>
	/// The reward for earning the given star, 1 to 3, parsed anew on every call. Any other star
	/// throws.
	/// </summary>
	public NpcReward GetReward(int star)
	{
		return new NpcReward(Rewards[star - 1]);
	}
	
	public static IConfigTemplate msInstance=new HeroAdventureTemplate();
	public static Dictionary<int, HeroAdventureTemplate> msTemplates = new Dictionary<int, HeroAdventureTemplate>();
}
