/*
 * Parses a sheet of player levels (columns TemplateID, Level, Exp) into a shared static dictionary
 * that GetTemplate reads. Every load clears the dictionary first, so lookups see only the latest
 * sheet, and a blank sheet leaves it empty.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One player level, keyed by TemplateID: Exp is the experience that completes it.
/// </summary>
public class UserTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mLevel;
	private int mExp;
	private UserTemplate()
	{
	}
	private UserTemplate(int TemplateID, int Level, int Exp){
		mTemplateID=TemplateID;
		mLevel=Level;
		mExp=Exp;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int Level{
		get{
			return mLevel;
		}
	}
	public int Exp{
		get{
			return mExp;
		}
	}
	/// <summary>
	/// Gives null when the id is absent.
	/// </summary>
	public static UserTemplate GetTemplate(int TemplateID){
		UserTemplate ret = null;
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
			int Level=int.Parse(row[1]);
			// int.Parse throws on a blank or non-numeric cell, and any rows added before that row
			// stay in the dictionary.
			int Exp=int.Parse(row[2]);
			UserTemplate newTemlate = new UserTemplate(TemplateID, Level, Exp);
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
	
	public static IConfigTemplate msInstance=new UserTemplate();
	public static Dictionary<int, UserTemplate> msTemplates = new Dictionary<int, UserTemplate>();
}
