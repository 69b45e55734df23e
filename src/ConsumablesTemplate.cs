/*
 * Holds the consumables sheet in the static msTemplates dictionary. LoadDataSheet empties it,
 * parses the text with XSheet and adds one read-only template per row from columns 0 to 3, and
 * GetTemplate looks a row up by TemplateID. msInstance is the instance that the sheet loading is
 * called on.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One consumable item kind, keyed by TemplateID: its face sprite and the background sprite
/// drawn under it.
/// </summary>
public class ConsumablesTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mName;
	private string mIcon;
	private string mBGName;
	/// <summary>
	/// The private constructor with no parameters is used only to create msInstance.
	/// </summary>
	private ConsumablesTemplate()
	{
	}
	private ConsumablesTemplate(int TemplateID, string Name, string Icon, string BGName){
		mTemplateID=TemplateID;
		mName=Name;
		mIcon=Icon;
		mBGName=BGName;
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
	public string Icon{
		get{
			return mIcon;
		}
	}
	public string BGName{
		get{
			return mBGName;
		}
	}
	/// <summary>
	/// An ID that is not in the sheet returns null.
	/// </summary>
	public static ConsumablesTemplate GetTemplate(int TemplateID){
		ConsumablesTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// Text that is empty or only whitespace leaves the table empty after Clear.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			// A non-numeric ID makes int.Parse throw and stops the load, and the rows read before
			// it stay in the table.
			int TemplateID=int.Parse(row[0]);
			string Name=row[1];
			string Icon=row[2];
			string BGName=row[3];
			ConsumablesTemplate newTemlate = new ConsumablesTemplate(TemplateID, Name, Icon, BGName);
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
	
	public static IConfigTemplate msInstance=new ConsumablesTemplate();
	/// <summary>
	/// The dictionary is shared by all users, and every LoadDataSheet replaces its whole contents.
	/// </summary>
	public static Dictionary<int, ConsumablesTemplate> msTemplates = new Dictionary<int, ConsumablesTemplate>();
}
