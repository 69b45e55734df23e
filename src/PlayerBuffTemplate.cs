/*
 * Holds one player buff configuration row per object: a name plus integer values, eleven cells in
 * all. All loaded rows are kept in the static msTemplates table, keyed by TemplateID.
 * LoadDataSheet empties the table and refills it from sheet text, and GetTemplate afterwards looks
 * rows up by ID.
 */
using System;
using System.Collections.Generic;

public class PlayerBuffTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mName;
	private int mResourceAddition;
	private int mTimeCostDiscount;
	private int mHeroExpAddCount;
	private int mMonsterBuildAddition;
	private int mHeroExpBuff;
	private int mConquestWarStoneBuff;
	private int mPortalEnergyBuff;
	private int mDevourExpBuff;
	private int mCrystalPackage;
	private PlayerBuffTemplate()
	{
	}
	private PlayerBuffTemplate(int TemplateID, string Name, int ResourceAddition, int TimeCostDiscount, int HeroExpAddCount, int MonsterBuildAddition, int HeroExpBuff, int ConquestWarStoneBuff, int PortalEnergyBuff, int DevourExpBuff, int CrystalPackage){
		mTemplateID=TemplateID;
		mName=Name;
		mResourceAddition=ResourceAddition;
		mTimeCostDiscount=TimeCostDiscount;
		mHeroExpAddCount=HeroExpAddCount;
		mMonsterBuildAddition=MonsterBuildAddition;
		mHeroExpBuff=HeroExpBuff;
		mConquestWarStoneBuff=ConquestWarStoneBuff;
		mPortalEnergyBuff=PortalEnergyBuff;
		mDevourExpBuff=DevourExpBuff;
		mCrystalPackage=CrystalPackage;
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
	public int ResourceAddition{
		get{
			return mResourceAddition;
		}
	}
	public int TimeCostDiscount{
		get{
			return mTimeCostDiscount;
		}
	}
	public int HeroExpAddCount{
		get{
			return mHeroExpAddCount;
		}
	}
	public int MonsterBuildAddition{
		get{
			return mMonsterBuildAddition;
		}
	}
	public int HeroExpBuff{
		get{
			return mHeroExpBuff;
		}
	}
	public int ConquestWarStoneBuff{
		get{
			return mConquestWarStoneBuff;
		}
	}
	public int PortalEnergyBuff{
		get{
			return mPortalEnergyBuff;
		}
	}
	public int DevourExpBuff{
		get{
			return mDevourExpBuff;
		}
	}
	public int CrystalPackage{
		get{
			return mCrystalPackage;
		}
	}
	/// <summary>
	/// Returns null rather than throwing when the ID is not loaded.
	/// </summary>
	public static PlayerBuffTemplate GetTemplate(int TemplateID){
		PlayerBuffTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	/// <summary>
	/// Clear runs first, so blank input leaves the table empty. configData must not be null,
	/// because Trim is called on it. A non-integer cell or a repeated TemplateID throws and stops
	/// the load, and the rows added before it remain in the table.
	/// </summary>
	public override void LoadDataSheet(string configData){
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			string Name=row[1];
			int ResourceAddition=int.Parse(row[2]);
			int TimeCostDiscount=int.Parse(row[3]);
			int HeroExpAddCount=int.Parse(row[4]);
			int MonsterBuildAddition=int.Parse(row[5]);
			int HeroExpBuff=int.Parse(row[6]);
			int ConquestWarStoneBuff=int.Parse(row[7]);
			int PortalEnergyBuff=int.Parse(row[8]);
			int DevourExpBuff=int.Parse(row[9]);
			int CrystalPackage=int.Parse(row[10]);
			PlayerBuffTemplate newTemlate = new PlayerBuffTemplate(TemplateID, Name, ResourceAddition, TimeCostDiscount, HeroExpAddCount, MonsterBuildAddition, HeroExpBuff, ConquestWarStoneBuff, PortalEnergyBuff, DevourExpBuff, CrystalPackage);
			msTemplates.Add(TemplateID, newTemlate);
		}
	}
	/// <summary>
	/// ClearPartial is not overridden in this class, so the base class version runs after the table
	/// is emptied.
	/// </summary>
	public override void Clear(){
		if(null != msTemplates)
		{
			msTemplates.Clear();
		}
		ClearPartial();
	}
	
	/// <summary>
	/// Built with the empty constructor, so its fields keep their defaults. It gives base-class
	/// access to LoadDataSheet and Clear for the shared table.
	/// </summary>
	public static IConfigTemplate msInstance=new PlayerBuffTemplate();
	/// <summary>
	/// Shared by all instances and filled only by LoadDataSheet.
	/// </summary>
	public static Dictionary<int, PlayerBuffTemplate> msTemplates = new Dictionary<int, PlayerBuffTemplate>();
}
