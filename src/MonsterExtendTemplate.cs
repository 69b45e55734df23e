using System;
using System.Collections.Generic;

/// <summary>
/// What the monster levels of one kind share, keyed by TemplateID: Type is the monster type
/// (EMonsterType, or EHeroType from 101 up for heroes), NameKey its localization key, Face its
/// icon sprite and HeroStage a hero's stage, 1 to 3 (0 for monsters).
/// </summary>
public class MonsterExtendTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mType;
	private string mNameKey;
	private string mFace;
	private int mHeroStage;
	private MonsterExtendTemplate()
	{
	}
	private MonsterExtendTemplate(int TemplateID, int Type, string NameKey, string Face, int HeroStage){
		mTemplateID=TemplateID;
		mType=Type;
		mNameKey=NameKey;
		mFace=Face;
		mHeroStage=HeroStage;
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
	public string NameKey{
		get{
			return mNameKey;
		}
	}
	public string Face{
		get{
			return mFace;
		}
	}
	public int HeroStage{
		get{
			return mHeroStage;
		}
	}
	public static MonsterExtendTemplate GetTemplate(int TemplateID){
		MonsterExtendTemplate ret = null;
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
			string NameKey=row[2];
			string Face=row[3];
			int HeroStage=int.Parse(row[4]);
			MonsterExtendTemplate newTemlate = new MonsterExtendTemplate(TemplateID, Type, NameKey, Face, HeroStage);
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
	
	public static IConfigTemplate msInstance=new MonsterExtendTemplate();
	public static Dictionary<int, MonsterExtendTemplate> msTemplates = new Dictionary<int, MonsterExtendTemplate>();
}
