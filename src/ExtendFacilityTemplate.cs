/*
 * Reads a two-column sheet of id and name into the static msTemplates table and serves lookups by
 * id. LoadDataSheet empties the table first, so each load replaces the rows of the last one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One extra battle facility that a replay can summon, such as the dragon, keyed by
/// TemplateID.
/// </summary>
public class ExtendFacilityTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mName;
	private ExtendFacilityTemplate()
	{
	}
	private ExtendFacilityTemplate(int TemplateID, string Name){
		mTemplateID=TemplateID;
		mName=Name;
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
	/// <summary>
	/// Returns null for an id that no loaded row has.
	/// </summary>
	public static ExtendFacilityTemplate GetTemplate(int TemplateID){
		ExtendFacilityTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// Clear has run already, so an empty or all-whitespace sheet leaves no templates; a null
		// sheet throws on Trim.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			// A non-numeric id throws and stops the load, keeping the rows read before it.
			int TemplateID=int.Parse(row[0]);
			string Name=row[1];
			ExtendFacilityTemplate newTemlate = new ExtendFacilityTemplate(TemplateID, Name);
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
	
	public static IConfigTemplate msInstance=new ExtendFacilityTemplate();
	public static Dictionary<int, ExtendFacilityTemplate> msTemplates = new Dictionary<int, ExtendFacilityTemplate>();
}
