using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level of one weapon tech, keyed by TemplateID. Category 1 is a monster tech and 2 a
/// building tech; Target is the monster type or building type it fits. IsDefault marks the
/// tech a monster type carries when none is chosen. Range and MinRange change a building's
/// attack range; Duration is how long its effect (such as a stun) lasts.
/// </summary>
public class TechTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mTechType;
	private int mLevel;
	private int mCategory;
	private int mTarget;
	private bool mIsDefault;
	private string mNameKey;
	private string mIcon;
	private string mAtlasName;
	private float mRange;
	private float mMinRange;
	private float mDuration;
	private TechTemplate()
	{
	}
	private TechTemplate(int TemplateID, int TechType, int Level, int Category, int Target, bool _IsDefault, string NameKey, string Icon, string AtlasName, float Range, float MinRange, float Duration){
		mTemplateID=TemplateID;
		mTechType=TechType;
		mLevel=Level;
		mCategory=Category;
		mTarget=Target;
		mIsDefault=_IsDefault;
		mNameKey=NameKey;
		mIcon=Icon;
		mAtlasName=AtlasName;
		mRange=Range;
		mMinRange=MinRange;
		mDuration=Duration;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int TechType{
		get{
			return mTechType;
		}
	}
	public int Level{
		get{
			return mLevel;
		}
	}
	public int Category{
		get{
			return mCategory;
		}
	}
	public int Target{
		get{
			return mTarget;
		}
	}
	public bool IsDefault{
		get{
			return mIsDefault;
		}
	}
	public string NameKey{
		get{
			return mNameKey;
		}
	}
	public string Icon{
		get{
			return mIcon;
		}
	}
	public string AtlasName{
		get{
			return mAtlasName;
		}
	}
	public float Range{
		get{
			return mRange;
		}
	}
	public float MinRange{
		get{
			return mMinRange;
		}
	}
	public float Duration{
		get{
			return mDuration;
		}
	}
	public static TechTemplate GetTemplate(int TemplateID){
		TechTemplate ret = null;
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
			int TechType=int.Parse(row[1]);
			int Level=int.Parse(row[2]);
			int Category=int.Parse(row[3]);
			int Target=int.Parse(row[4]);
			bool _IsDefault="true" == row[5];
			string NameKey=row[6];
			string Icon=row[7];
			string AtlasName=row[8];
			float Range=IConfigTemplate.ToFloat(row[9]);
			float MinRange=IConfigTemplate.ToFloat(row[10]);
			float Duration=IConfigTemplate.ToFloat(row[11]);
			TechTemplate newTemlate = new TechTemplate(TemplateID, TechType, Level, Category, Target, _IsDefault, NameKey, Icon, AtlasName, Range, MinRange, Duration);
			// Add throws if two rows share a TemplateID.
			msTemplates.Add(TemplateID, newTemlate);
			if(newTemlate.Category == 1)
			{
				// Levels of one monster tech; Add throws if two rows share a TechType and Level.
				if(!msMonsterTechDic.ContainsKey(newTemlate.TechType))
				{
					msMonsterTechDic.Add(newTemlate.TechType, new Dictionary<int, TechTemplate>());
				}
				msMonsterTechDic[newTemlate.TechType].Add(newTemlate.Level, newTemlate);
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
	/// The atlas named by AtlasName, loaded from Gui/Atlases like the atlases GameGui keeps.
	/// </summary>
	public UIAtlas AtlasIcon{
		get
		{
			return Resources.Load("Gui/Atlases/" + AtlasName, typeof(UIAtlas)) as UIAtlas;
		}
	}
	/// <summary>
	/// Monster techs keyed by TechType and then Level, filled by LoadDataSheet and emptied by Clear.
	/// </summary>
	public static Dictionary<int, Dictionary<int, TechTemplate>> MonsterTechDic{
		get
		{
			return msMonsterTechDic;
		}
	}
	/// <summary>
	/// The TechType of the default monster tech for a monster type, or 0 when it has none.
	/// </summary>
	public static int GetDefaultTechMonster(EMonsterType monsterType)
	{
		foreach(Dictionary<int, TechTemplate> levels in msMonsterTechDic.Values)
		{
			foreach(TechTemplate template in levels.Values)
			{
				if(template.IsDefault && template.Target == (int)monsterType)
				{
					return template.TechType;
				}
			}
		}
		return 0;
	}
	public override void ClearPartial()
	{
		msMonsterTechDic.Clear();
	}
	
	public static IConfigTemplate msInstance=new TechTemplate();
	public static Dictionary<int, TechTemplate> msTemplates = new Dictionary<int, TechTemplate>();
	static Dictionary<int, Dictionary<int, TechTemplate>> msMonsterTechDic = new Dictionary<int, Dictionary<int, TechTemplate>>();
}
