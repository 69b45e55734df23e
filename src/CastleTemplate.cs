/*
 * Keeps the castle looks in a static dictionary filled from a config sheet. LoadDataSheet empties
 * the dictionary and adds one template per row, and GetTemplate then finds an entry by its id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One castle look, keyed by TemplateID: the style number a town profile carries and the
/// localization key of its name.
/// </summary>
public class CastleTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mCastleStyle;
	private string mCastleName;
	private CastleTemplate()
	{
	}
	private CastleTemplate(int TemplateID, int CastleStyle, string CastleName){
		mTemplateID=TemplateID;
		mCastleStyle=CastleStyle;
		mCastleName=CastleName;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int CastleStyle{
		get{
			return mCastleStyle;
		}
	}
	public string CastleName{
		get{
			return mCastleName;
		}
	}
	/// <summary>
	/// Returns null for an id that was not loaded.
	/// </summary>
	public static CastleTemplate GetTemplate(int TemplateID){
		CastleTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	/// <summary>
	/// Columns are read by position: id, style, then the name as raw text. An empty or
	/// whitespace-only config leaves the table empty. A repeated id makes Add throw, and so does a
	/// non-numeric id or style through int.Parse.
	/// </summary>
	public override void LoadDataSheet(string configData){
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			int CastleStyle=int.Parse(row[1]);
			string CastleName=row[2];
			CastleTemplate newTemlate = new CastleTemplate(TemplateID, CastleStyle, CastleName);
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
	
	public static IConfigTemplate msInstance=new CastleTemplate();
	public static Dictionary<int, CastleTemplate> msTemplates = new Dictionary<int, CastleTemplate>();
}
