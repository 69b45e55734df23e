/*
 * Holds the VIP levels read from a config sheet in the static msTemplates table, keyed by the
 * first column, and looks them up by id. LoadDataSheet empties the table before parsing, so each
 * load replaces every level. Each row is read as id, level, name key, name parameter and buff id.
 * The PlayerBuffTemplate property looks up the buff id on every read, so it gives whichever buff
 * row is loaded at that time.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One VIP level, keyed by TemplateID (the level, from 0): its name key and parameter, and the
/// PlayerBuffTemplate row with its bonuses.
/// </summary>
public class VIPTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mVIPLevel;
	private string mVIPNameKey;
	private string mVIPNameParam;
	private int mPlayerBuffID;
	private VIPTemplate()
	{
	}
	private VIPTemplate(int TemplateID, int VIPLevel, string VIPNameKey, string VIPNameParam, int PlayerBuffID){
		mTemplateID=TemplateID;
		mVIPLevel=VIPLevel;
		mVIPNameKey=VIPNameKey;
		mVIPNameParam=VIPNameParam;
		mPlayerBuffID=PlayerBuffID;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int VIPLevel{
		get{
			return mVIPLevel;
		}
	}
	public string VIPNameKey{
		get{
			return mVIPNameKey;
		}
	}
	public string VIPNameParam{
		get{
			return mVIPNameParam;
		}
	}
	public int PlayerBuffID{
		get{
			return mPlayerBuffID;
		}
	}
	public static VIPTemplate GetTemplate(int TemplateID){
		VIPTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// A blank or whitespace-only sheet leaves no levels.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			int VIPLevel=int.Parse(row[1]);
			string VIPNameKey=row[2];
			string VIPNameParam=row[3];
			int PlayerBuffID=int.Parse(row[4]);
			VIPTemplate newTemlate = new VIPTemplate(TemplateID, VIPLevel, VIPNameKey, VIPNameParam, PlayerBuffID);
			// Add throws on a repeated id, and int.Parse on a non-number cell, ending the load
			// with the rows read so far kept.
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
	/// <summary>
	/// The bonuses of this level; null when PlayerBuffID is unknown.
	/// </summary>
	public PlayerBuffTemplate PlayerBuffTemplate{
		get
		{
			return PlayerBuffTemplate.GetTemplate(PlayerBuffID);
		}
	}
	
	public static IConfigTemplate msInstance=new VIPTemplate();
	public static Dictionary<int, VIPTemplate> msTemplates = new Dictionary<int, VIPTemplate>();
}
