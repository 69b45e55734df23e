/*
 * Holds one passive skill configuration row per object and loads all rows from sheet text into the
 * static msTemplates table, keyed by TemplateID. Paired columns are stored as two-entry lists.
 * LevelDics is a lazily built index that groups templates by skill type and then by Level, so a
 * template can find its next level and the shared level-1 text. The per-object caches for Info,
 * InfoParam and UpgradeValue fill on first read. ClearPartial, which Clear calls, drops the level
 * index so it is rebuilt after each load.
 */
using System;
using System.Collections.Generic;

public class PassiveSkillTemplate : IConfigTemplate
{
	private int mTemplateID;
	private List<string> mName = new List<string>();
	private string mUpdateUse;
	private int mLevel;
	private int mType;
	private List<string> mTarget = new List<string>();
	private List<int> mEffect = new List<int>();
	private bool mEnableInBattle;
	private string mIcon;
	private List<string> mInformation = new List<string>();
	private List<string> mInfoNumber = new List<string>();

	/// <summary>
	/// Zero length means not yet filled; Info fills it on first read.
	/// </summary>
	private string mInfo = string.Empty;
	private string[] mInfoParam = null;
	private NpcReward mUpgradeValue = null;
	private PassiveSkillTemplate()
	{
	}
	private PassiveSkillTemplate(int TemplateID, string Name1, string Name2, string UpdateUse, int Level, int Type, string Target1, int Effect1, string Target2, int Effect2, bool EnableInBattle, string Icon, string Information1, string Information2, string InfoNumber1, string InfoNumber2){
		mTemplateID=TemplateID;
		mName.Add(Name1);
		mName.Add(Name2);
		mUpdateUse=UpdateUse;
		mLevel=Level;
		mType=Type;
		mTarget.Add(Target1);
		mEffect.Add(Effect1);
		mTarget.Add(Target2);
		mEffect.Add(Effect2);
		mEnableInBattle=EnableInBattle;
		mIcon=Icon;
		mInformation.Add(Information1);
		mInformation.Add(Information2);
		mInfoNumber.Add(InfoNumber1);
		mInfoNumber.Add(InfoNumber2);
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public List<string> Names{
		get{
			return mName;
		}
	}
	public string UpdateUse{
		get{
			return mUpdateUse;
		}
	}
	public int Level{
		get{
			return mLevel;
		}
	}
	public int Type{
		get{
			return mType;
		}
	}
	public List<string> Targets{
		get{
			return mTarget;
		}
	}
	public List<int> Effects{
		get{
			return mEffect;
		}
	}
	public bool EnableInBattle{
		get{
			return mEnableInBattle;
		}
	}
	public string Icon{
		get{
			return mIcon;
		}
	}
	public List<string> Informations{
		get{
			return mInformation;
		}
	}
	public List<string> InfoNumbers{
		get{
			return mInfoNumber;
		}
	}
	public static PassiveSkillTemplate GetTemplate(int TemplateID){
		PassiveSkillTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	/// <summary>
	/// Same flow as the other loaders: clear, return on blank text, then parse cells by fixed
	/// column index. configData must not be null. A bad integer cell or a repeated TemplateID
	/// throws and stops the load, leaving the earlier rows in the table.
	/// </summary>
	public override void LoadDataSheet(string configData){
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			string Name1=row[1];
			string Name2=row[2];
			string UpdateUse=row[3];
			int Level=int.Parse(row[4]);
			int Type=int.Parse(row[5]);
			string Target1=row[6];
			int Effect1=int.Parse(row[7]);
			string Target2=row[8];
			int Effect2=int.Parse(row[9]);
			// Only the exact, case-sensitive text "true" counts; "True", "1" or a blank cell all
			// give false.
			bool _EnableInBattle="true" == row[10];
			string Icon=row[11];
			string Information1=row[12];
			string Information2=row[13];
			string InfoNumber1=row[14];
			string InfoNumber2=row[15];
			PassiveSkillTemplate newTemlate = new PassiveSkillTemplate(TemplateID, Name1, Name2, UpdateUse, Level, Type, Target1, Effect1, Target2, Effect2, _EnableInBattle, Icon, Information1, Information2, InfoNumber1, InfoNumber2);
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
	public EPassiveSkillType SkillType{
		get
		{
			return (EPassiveSkillType)Type;
		}
	}
	/// <summary>
	/// Built on first read from whatever msTemplates holds at that moment and cached until
	/// ClearPartial. Reading it before LoadDataSheet therefore caches an empty index. Two rows with
	/// the same skill type and Level make Add throw during the build.
	/// </summary>
	public static Dictionary<EPassiveSkillType, Dictionary<int, PassiveSkillTemplate>> LevelDics{
		get{
			if(null == msLevelDics)
			{
				msLevelDics = new Dictionary<EPassiveSkillType, Dictionary<int, PassiveSkillTemplate>>();
				
				foreach(PassiveSkillTemplate template in msTemplates.Values)
				{
					if(!msLevelDics.ContainsKey(template.SkillType))
					{
						msLevelDics.Add(template.SkillType, new Dictionary<int, PassiveSkillTemplate>());
					}
					msLevelDics[template.SkillType].Add(template.Level, template);
				}
			}
			return msLevelDics;
		}
	}
	/// <summary>
	/// Taken from the second Information entry of the level-1 template of the same skill type, so
	/// every level shows level 1's text. A skill type with no level-1 row makes the lookup throw
	/// KeyNotFoundException.
	/// </summary>
	public string Info
	{
		get
		{
			if(0 == mInfo.Length)
			{
				mInfo = LevelDics[SkillType][1].Informations[1];
			}
			return mInfo;
		}
	}
	public string[] InfoParam
	{
		get
		{
			// Concatenating string.Empty turns a null entry into a non-null string. The array is
			// built once per object and then reused.
			if(null == mInfoParam)
			{
				mInfoParam = new string[2];
				mInfoParam[0] = InfoNumbers[0]+string.Empty;
				mInfoParam[1] = InfoNumbers[1]+string.Empty;
			}
			return mInfoParam;
		}
	}
	public int Star
	{
		get
		{
			// Groups ten levels per star. Level 1 gives 0/10+1 = 1, Level 10 gives 9/10+1 = 1,
			// Level 11 gives 10/10+1 = 2, and Level 25 gives 24/10+1 = 3.
			return (Level - 1) / 10 + 1;
		}
	}

	public NpcReward UpgradeValue
	{
		get
		{
			// Parsed from the UpdateUse text once, then the same object is returned on later
			// reads.
			if(null == mUpgradeValue)
			{
				mUpgradeValue = new NpcReward(UpdateUse);
			}
			return mUpgradeValue;
		}
	}
	/// <summary>
	/// Returns the template of the same type whose Level is exactly one higher. It returns null at
	/// the highest loaded level, and also where a level is missing from the sequence.
	/// </summary>
	public PassiveSkillTemplate NextLevelTemplate
	{
		get
		{
			if(LevelDics[SkillType].ContainsKey(Level+1))
			{
				return LevelDics[SkillType][Level+1];	
			}
			return null;
		}
	}
	/// <summary>
	/// The two instance caches reset here belong only to the object this runs on. Nulling the
	/// shared static index makes the next LevelDics read rebuild it from the reloaded table.
	/// </summary>
	public override void ClearPartial()
	{
		mUpgradeValue = null;
		mInfoParam = null;
		msLevelDics = null;
	}
	
	public static IConfigTemplate msInstance=new PassiveSkillTemplate();
	public static Dictionary<int, PassiveSkillTemplate> msTemplates = new Dictionary<int, PassiveSkillTemplate>();
	static Dictionary<EPassiveSkillType, Dictionary<int, PassiveSkillTemplate>> msLevelDics = null;
}
