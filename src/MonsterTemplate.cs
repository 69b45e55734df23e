using System;
using System.Collections.Generic;

/// <summary>
/// One level of one monster or hero, keyed by TemplateID. Type is the monster type: below
/// 101 an EMonsterType, from 101 up an EHeroType (heroes). ExtendID names the
/// MonsterExtendTemplate row with the shared name and face; Model is the prefab path.
/// </summary>
public class MonsterTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mType;
	private int mLevel;
	private int mExtendID;
	private string mModel;
	private int mPhysicalDefense;
	private MonsterTemplate()
	{
	}
	private MonsterTemplate(int TemplateID, int Type, int Level, int ExtendID, string Model, int PhysicalDefense){
		mTemplateID=TemplateID;
		mType=Type;
		mLevel=Level;
		mExtendID=ExtendID;
		mModel=Model;
		mPhysicalDefense=PhysicalDefense;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int Type{
		get{
			return mType;
		}
	}
	public int Level{
		get{
			return mLevel;
		}
	}
	public int ExtendID{
		get{
			return mExtendID;
		}
	}
	public string Model{
		get{
			return mModel;
		}
	}
	public int PhysicalDefense{
		get{
			return mPhysicalDefense;
		}
	}
	public static MonsterTemplate GetTemplate(int TemplateID){
		MonsterTemplate ret = null;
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
			int Type=int.Parse(row[1]);
			int Level=int.Parse(row[2]);
			int ExtendID=int.Parse(row[3]);
			string Model=row[4];
			int PhysicalDefense=int.Parse(row[5]);
			MonsterTemplate newTemlate = new MonsterTemplate(TemplateID, Type, Level, ExtendID, Model, PhysicalDefense);
			// Add throws if two rows share a TemplateID.
			msTemplates.Add(TemplateID, newTemlate);
			if(newTemlate.IsItHero)
			{
				// Levels of one hero; Add throws if two hero rows share a Type and Level.
				if(!msHeroDic.ContainsKey(newTemlate.HeroType))
				{
					msHeroDic.Add(newTemlate.HeroType, new Dictionary<int, MonsterTemplate>());
				}
				msHeroDic[newTemlate.HeroType].Add(newTemlate.Level, newTemlate);
			}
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
	/// Hero types start at 101; every lower type is a plain monster.
	/// </summary>
	public bool IsItHero{
		get
		{
			return Type > 100;
		}
	}
	public EMonsterType MonsterType{
		get
		{
			return (EMonsterType)Type;
		}
	}
	public EHeroType HeroType{
		get
		{
			return (EHeroType)Type;
		}
	}
	/// <summary>
	/// The shared row of this kind; null when ExtendID is unknown.
	/// </summary>
	public MonsterExtendTemplate ExtendTemplate{
		get
		{
			return MonsterExtendTemplate.GetTemplate(ExtendID);
		}
	}
	/// <summary>
	/// Every level of each hero, keyed by hero type and then level, filled by LoadDataSheet and
	/// emptied by Clear. HeroDic[type][1] is a new hero of that type.
	/// </summary>
	public static Dictionary<EHeroType, Dictionary<int, MonsterTemplate>> HeroDic{
		get
		{
			return msHeroDic;
		}
	}
	public override void ClearPartial()
	{
		msHeroDic.Clear();
	}
	
	public static IConfigTemplate msInstance=new MonsterTemplate();
	public static Dictionary<int, MonsterTemplate> msTemplates = new Dictionary<int, MonsterTemplate>();
	static Dictionary<EHeroType, Dictionary<int, MonsterTemplate>> msHeroDic = new Dictionary<EHeroType, Dictionary<int, MonsterTemplate>>();
}
