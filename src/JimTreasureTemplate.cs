using System;
using System.Collections.Generic;

/// <summary>
/// One level of the Jim treasure event, keyed by level: the enemy castle, the palace level
/// it needs, the cost of a try and the reward of each of the three stars.
/// </summary>
public class JimTreasureTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mCastleStyle;
	private string mCastleName;
	private int mPalaceLevel;
	private string mCost;
	private List<string> mReward = new List<string>();
	private JimTreasureTemplate()
	{
	}
	private JimTreasureTemplate(int TemplateID, int CastleStyle, string CastleName, int PalaceLevel, string Cost, string Reward1, string Reward2, string Reward3){
		mTemplateID=TemplateID;
		mCastleStyle=CastleStyle;
		mCastleName=CastleName;
		mPalaceLevel=PalaceLevel;
		mCost=Cost;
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
	public int PalaceLevel{
		get{
			return mPalaceLevel;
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
	public static JimTreasureTemplate GetTemplate(int TemplateID){
		JimTreasureTemplate ret = null;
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
			int PalaceLevel=int.Parse(row[3]);
			string Cost=row[4];
			string Reward1=row[5];
			string Reward2=row[6];
			string Reward3=row[7];
			JimTreasureTemplate newTemlate = new JimTreasureTemplate(TemplateID, CastleStyle, CastleName, PalaceLevel, Cost, Reward1, Reward2, Reward3);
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
	
	public static IConfigTemplate msInstance=new JimTreasureTemplate();
	public static Dictionary<int, JimTreasureTemplate> msTemplates = new Dictionary<int, JimTreasureTemplate>();
}
