using System;
using System.Collections.Generic;

/// <summary>
/// One level of one monster or hero, keyed by TemplateID. Type is the monster type: below
/// 101 an EMonsterType, from 101 up an EHeroType (heroes). ExtendID names the
/// MonsterExtendTemplate row with the shared name and face; Model is the prefab path. In battle
/// it has Health, Damage a hit, the attack AttackID within Range, walks Speed units a second and
/// goes for buildings of the type AttackFavor first (0: the nearest building). A monster is
/// trained in a barracks of BarracksLevel or more, for TrainCost meat, in TrainTime seconds.
/// </summary>
public class MonsterTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mType;
	private int mLevel;
	private int mExtendID;
	private string mModel;
	private int mPhysicalDefense;
	private float mHealth;
	private float mDamage;
	private int mAttackID;
	private float mRange;
	private float mSpeed;
	private int mAttackFavor;
	private int mBarracksLevel;
	private int mTrainCost;
	private int mTrainTime;
	private MonsterTemplate()
	{
	}
	private MonsterTemplate(int TemplateID, int Type, int Level, int ExtendID, string Model, int PhysicalDefense, float Health, float Damage, int AttackID, float Range, float Speed, int AttackFavor, int BarracksLevel, int TrainCost, int TrainTime){
		mTemplateID=TemplateID;
		mType=Type;
		mLevel=Level;
		mExtendID=ExtendID;
		mModel=Model;
		mPhysicalDefense=PhysicalDefense;
		mHealth=Health;
		mDamage=Damage;
		mAttackID=AttackID;
		mRange=Range;
		mSpeed=Speed;
		mAttackFavor=AttackFavor;
		mBarracksLevel=BarracksLevel;
		mTrainCost=TrainCost;
		mTrainTime=TrainTime;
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
	public float Health{
		get{
			return mHealth;
		}
	}
	public float Damage{
		get{
			return mDamage;
		}
	}
	public int AttackID{
		get{
			return mAttackID;
		}
	}
	public float Range{
		get{
			return mRange;
		}
	}
	public float Speed{
		get{
			return mSpeed;
		}
	}
	public int AttackFavor{
		get{
			return mAttackFavor;
		}
	}
	public int BarracksLevel{
		get{
			return mBarracksLevel;
		}
	}
	public int TrainCost{
		get{
			return mTrainCost;
		}
	}
	public int TrainTime{
		get{
			return mTrainTime;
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
			float Health=IConfigTemplate.ToFloat(row[6]);
			float Damage=IConfigTemplate.ToFloat(row[7]);
			int AttackID=int.Parse(row[8]);
			float Range=IConfigTemplate.ToFloat(row[9]);
			float Speed=IConfigTemplate.ToFloat(row[10]);
			int AttackFavor=int.Parse(row[11]);
			int BarracksLevel=int.Parse(row[12]);
			int TrainCost=int.Parse(row[13]);
			int TrainTime=int.Parse(row[14]);
			MonsterTemplate newTemlate = new MonsterTemplate(TemplateID, Type, Level, ExtendID, Model, PhysicalDefense, Health, Damage, AttackID, Range, Speed, AttackFavor, BarracksLevel, TrainCost, TrainTime);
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
