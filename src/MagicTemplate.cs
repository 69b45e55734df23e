/*
 * A static table of spell levels filled from a four-column sheet of id, name, icon sprite and
 * level. LoadDataSheet clears msTemplates first so a reload replaces it, and GetTemplate reads it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One level of one battle spell, keyed by TemplateID: its name, icon sprite and level.
/// </summary>
public class MagicTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mName;
	private string mFace;
	private int mLevel;
	private MagicTemplate()
	{
	}
	private MagicTemplate(int TemplateID, string Name, string Face, int Level){
		mTemplateID=TemplateID;
		mName=Name;
		mFace=Face;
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
	public string Face{
		get{
			return mFace;
		}
	}
	public int Level{
		get{
			return mLevel;
		}
	}
	public static MagicTemplate GetTemplate(int TemplateID){
		MagicTemplate ret = null;
		// An id with no row gives null.
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// Blank text leaves the table empty; a null configData throws on Trim.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			string Name=row[1];
			string Face=row[2];
			// Id and level must parse as integers. A bad one throws, and the rows read before it
			// stay loaded.
			int Level=int.Parse(row[3]);
			MagicTemplate newTemlate = new MagicTemplate(TemplateID, Name, Face, Level);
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
	
	public static IConfigTemplate msInstance=new MagicTemplate();
	public static Dictionary<int, MagicTemplate> msTemplates = new Dictionary<int, MagicTemplate>();
}
