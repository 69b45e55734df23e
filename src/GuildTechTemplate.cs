using System;
using System.Collections.Generic;

/// <summary>
/// One level of one guild tech, keyed by TemplateID. TechType is the EGuildTechType; Name is
/// a localization key.
/// </summary>
public class GuildTechTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mTechType;
	private int mLevel;
	private string mName;
	private GuildTechTemplate()
	{
	}
	private GuildTechTemplate(int TemplateID, int TechType, int Level, string Name){
		mTemplateID=TemplateID;
		mTechType=TechType;
		mLevel=Level;
		mName=Name;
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
	public string Name{
		get{
			return mName;
		}
	}
	public static GuildTechTemplate GetTemplate(int TemplateID){
		GuildTechTemplate ret = null;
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
			string Name=row[3];
			GuildTechTemplate newTemlate = new GuildTechTemplate(TemplateID, TechType, Level, Name);
			// Add throws if two rows share a TemplateID.
			msTemplates.Add(TemplateID, newTemlate);
			if(!msTechDic.ContainsKey(newTemlate.GuildTechType))
			{
				msTechDic.Add(newTemlate.GuildTechType, new List<GuildTechTemplate>());
			}
			msTechDic[newTemlate.GuildTechType].Add(newTemlate);
		}
		// Each list runs from the lowest level up, whatever the row order, so [0] is the first level.
		foreach(List<GuildTechTemplate> levels in msTechDic.Values)
		{
			levels.Sort((a, b) => a.Level.CompareTo(b.Level));
		}
	}
	public override void Clear(){
		if(null != msTemplates)
		{
			msTemplates.Clear();
		}
		ClearPartial();
	}
	public EGuildTechType GuildTechType{
		get
		{
			return (EGuildTechType)TechType;
		}
	}
	/// <summary>
	/// The levels of each tech type, lowest first, filled by LoadDataSheet and emptied by Clear.
	/// </summary>
	public static Dictionary<EGuildTechType, List<GuildTechTemplate>> TechDic{
		get
		{
			return msTechDic;
		}
	}
	public override void ClearPartial()
	{
		msTechDic.Clear();
	}
	
	public static IConfigTemplate msInstance=new GuildTechTemplate();
	public static Dictionary<int, GuildTechTemplate> msTemplates = new Dictionary<int, GuildTechTemplate>();
	static Dictionary<EGuildTechType, List<GuildTechTemplate>> msTechDic = new Dictionary<EGuildTechType, List<GuildTechTemplate>>();
}
