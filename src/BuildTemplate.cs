using System;
using System.Collections.Generic;

/// <summary>
/// One entry of the build menu per building type. Building is the FacilityTemplate id the
/// menu shows for that type. Staircases have no entry.
/// </summary>
public class BuildTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mType;
	private int mBuilding;
	private BuildTemplate()
	{
	}
	private BuildTemplate(int TemplateID, int Type, int Building){
		mTemplateID=TemplateID;
		mType=Type;
		mBuilding=Building;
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
	public int Building{
		get{
			return mBuilding;
		}
	}
	public static BuildTemplate GetTemplate(int TemplateID){
		BuildTemplate ret = null;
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
			int Building=int.Parse(row[2]);
			BuildTemplate newTemlate = new BuildTemplate(TemplateID, Type, Building);
			// Add throws if two rows share a TemplateID.
			msTemplates.Add(TemplateID, newTemlate);
			// One entry per building type; Add throws if two rows share a Type.
			msBuildDic.Add(newTemlate.BuildType, newTemlate);
		}
	}
	public override void Clear(){
		if(null != msTemplates)
		{
			msTemplates.Clear();
		}
		ClearPartial();
	}
	public EBuildingType BuildType{
		get
		{
			return (EBuildingType)Type;
		}
	}
	/// <summary>
	/// Entries keyed by building type, filled by LoadDataSheet and emptied by Clear.
	/// </summary>
	public static Dictionary<EBuildingType, BuildTemplate> BuildDic{
		get
		{
			return msBuildDic;
		}
	}
	public override void ClearPartial()
	{
		msBuildDic.Clear();
	}
	
	public static IConfigTemplate msInstance=new BuildTemplate();
	public static Dictionary<int, BuildTemplate> msTemplates = new Dictionary<int, BuildTemplate>();
	static Dictionary<EBuildingType, BuildTemplate> msBuildDic = new Dictionary<EBuildingType, BuildTemplate>();
}
