/*
 * Loads the skill table from sheet text into a static dictionary and answers lookups by id from
 * it. LoadDataSheet empties the table, parses the text with XSheet and builds one read-only
 * instance per row from ten columns taken by position. GetTemplate reads that same dictionary
 * afterward. Every instance shares msTemplates, so a reload through msInstance replaces all skills
 * at once, and lookups made during a load see a partly filled table.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One hero skill, keyed by TemplateID: its cooldown, buff time and range in seconds and
/// units, and the damage and defence values its effects use.
/// </summary>
public class SkillTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mName;
	private float mCDTime;
	private float mBuffTime;
	private float mBuffRange;
	private int mBoomDamage;
	private int mDefenceValue;
	private int mMagicBulletNumber;
	private int mMonsterDamage;
	private int mBuildingDamage;
	/// <summary>
	/// Private, so instances come only from the row constructor in LoadDataSheet or from the empty
	/// msInstance loader.
	/// </summary>
	private SkillTemplate()
	{
	}
	private SkillTemplate(int TemplateID, string Name, float CDTime, float BuffTime, float BuffRange, int BoomDamage, int DefenceValue, int MagicBulletNumber, int MonsterDamage, int BuildingDamage){
		mTemplateID=TemplateID;
		mName=Name;
		mCDTime=CDTime;
		mBuffTime=BuffTime;
		mBuffRange=BuffRange;
		mBoomDamage=BoomDamage;
		mDefenceValue=DefenceValue;
		mMagicBulletNumber=MagicBulletNumber;
		mMonsterDamage=MonsterDamage;
		mBuildingDamage=BuildingDamage;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public string Name{
		get{
			return mName;
		}
	}
	public float CDTime{
		get{
			return mCDTime;
		}
	}
	public float BuffTime{
		get{
			return mBuffTime;
		}
	}
	public float BuffRange{
		get{
			return mBuffRange;
		}
	}
	public int BoomDamage{
		get{
			return mBoomDamage;
		}
	}
	public int DefenceValue{
		get{
			return mDefenceValue;
		}
	}
	public int MagicBulletNumber{
		get{
			return mMagicBulletNumber;
		}
	}
	public int MonsterDamage{
		get{
			return mMonsterDamage;
		}
	}
	public int BuildingDamage{
		get{
			return mBuildingDamage;
		}
	}
	/// <summary>
	/// Returns null for an id no row had, because TryGetValue leaves ret at its default.
	/// </summary>
	public static SkillTemplate GetTemplate(int TemplateID){
		SkillTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// Blank or whitespace-only text leaves the table empty after the Clear above.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			// Columns are read by position: 0 id, 1 name, 2 to 4 floats, 5 to 9 integers.
			// int.Parse throws on a non-integer cell, and the rows added before it stay in
			// msTemplates.
			int TemplateID=int.Parse(row[0]);
			string Name=row[1];
			float CDTime=IConfigTemplate.ToFloat(row[2]);
			float BuffTime=IConfigTemplate.ToFloat(row[3]);
			float BuffRange=IConfigTemplate.ToFloat(row[4]);
			int BoomDamage=int.Parse(row[5]);
			int DefenceValue=int.Parse(row[6]);
			int MagicBulletNumber=int.Parse(row[7]);
			int MonsterDamage=int.Parse(row[8]);
			int BuildingDamage=int.Parse(row[9]);
			SkillTemplate newTemlate = new SkillTemplate(TemplateID, Name, CDTime, BuffTime, BuffRange, BoomDamage, DefenceValue, MagicBulletNumber, MonsterDamage, BuildingDamage);
			// Add throws if two rows share a TemplateID.
			msTemplates.Add(TemplateID, newTemlate);
		}
	}
	public override void Clear(){
		// The null check keeps Clear from throwing if it runs before msTemplates is assigned.
		// Static initializers run in textual order, and msInstance is created first.
		if(null != msTemplates)
		{
			msTemplates.Clear();
		}
		ClearPartial();
	}
	
	/// <summary>
	/// The loader object callers use to load the sheet. It is built with the empty constructor, so
	/// its own skill fields stay at their defaults.
	/// </summary>
	public static IConfigTemplate msInstance=new SkillTemplate();
	public static Dictionary<int, SkillTemplate> msTemplates = new Dictionary<int, SkillTemplate>();
}
