/*
 * Parses a sheet of research levels into one shared static dictionary keyed by TemplateID, and
 * GetTemplate looks entries up in it. LoadDataSheet must run before any lookup. Each load empties
 * the dictionary first, so the last sheet loaded replaces the previous one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One level of one laboratory research, keyed by TemplateID: its name key and level.
/// </summary>
public class TechnologyTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mName;
	private int mLevel;
	private TechnologyTemplate()
	{
	}
	private TechnologyTemplate(int TemplateID, string Name, int Level){
		mTemplateID=TemplateID;
		mName=Name;
		mLevel=Level;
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
	public int Level{
		get{
			return mLevel;
		}
	}
	/// <summary>
	/// Returns null for an unknown TemplateID, because TryGetValue leaves ret at its default.
	/// </summary>
	public static TechnologyTemplate GetTemplate(int TemplateID){
		TechnologyTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// configData must not be null, because Trim is called before the emptiness test; a blank
		// sheet leaves the dictionary empty.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			string Name=row[1];
			int Level=int.Parse(row[2]);
			TechnologyTemplate newTemlate = new TechnologyTemplate(TemplateID, Name, Level);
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
	
	public static IConfigTemplate msInstance=new TechnologyTemplate();
	public static Dictionary<int, TechnologyTemplate> msTemplates = new Dictionary<int, TechnologyTemplate>();
}
