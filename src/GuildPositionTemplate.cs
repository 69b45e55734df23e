/*
 * Loads guild position rows from a config sheet into two static tables: one keyed by template id,
 * read through GetTemplate, and one keyed by position type, read through PositionDic.
 * LoadDataSheet calls Clear first, which empties both tables (the second through ClearPartial), so
 * a reload replaces the rows instead of adding to them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One guild position, keyed by TemplateID. Position is the EGuildPostionType; a lower
/// PositionLevel ranks higher, so the king has the lowest.
/// </summary>
public class GuildPositionTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mPosition;
	private int mPositionLevel;
	private string mName;
	private string mInfo;
	private string mIcon;
	private GuildPositionTemplate()
	{
	}
	private GuildPositionTemplate(int TemplateID, int Position, int PositionLevel, string Name, string Info, string Icon){
		mTemplateID=TemplateID;
		mPosition=Position;
		mPositionLevel=PositionLevel;
		mName=Name;
		mInfo=Info;
		mIcon=Icon;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int Position{
		get{
			return mPosition;
		}
	}
	public int PositionLevel{
		get{
			return mPositionLevel;
		}
	}
	public string Name{
		get{
			return mName;
		}
	}
	public string Info{
		get{
			return mInfo;
		}
	}
	public string Icon{
		get{
			return mIcon;
		}
	}
	/// <summary>
	/// Returns null for an unknown id instead of throwing.
	/// </summary>
	public static GuildPositionTemplate GetTemplate(int TemplateID){
		GuildPositionTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// configData must not be null, since Trim is called on it; a sheet of only whitespace
		// leaves both tables empty.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			// Cells are read by fixed index: 0 id, 1 position, 2 level, 3 name, 4 info, 5 icon. A
			// non-numeric cell makes int.Parse throw, and the rows read before it stay loaded.
			int TemplateID=int.Parse(row[0]);
			int Position=int.Parse(row[1]);
			int PositionLevel=int.Parse(row[2]);
			string Name=row[3];
			string Info=row[4];
			string Icon=row[5];
			GuildPositionTemplate newTemlate = new GuildPositionTemplate(TemplateID, Position, PositionLevel, Name, Info, Icon);
			// Add throws on a repeated TemplateID, so ids must be unique in the sheet.
			msTemplates.Add(TemplateID, newTemlate);
			// One row per position; Add throws if two rows share a Position.
			msPositionDic.Add(newTemlate.PositionType, newTemlate);
		}
	}
	public override void Clear(){
		if(null != msTemplates)
		{
			msTemplates.Clear();
		}
		ClearPartial();
	}
	public EGuildPostionType PositionType{
		get
		{
			// The cast has no range check, so a Position with no matching enum member still
			// becomes a key; for example, 9 becomes (EGuildPostionType)9.
			return (EGuildPostionType)Position;
		}
	}
	/// <summary>
	/// Rows keyed by position, filled by LoadDataSheet and emptied by Clear.
	/// </summary>
	public static Dictionary<EGuildPostionType, GuildPositionTemplate> PositionDic{
		get
		{
			return msPositionDic;
		}
	}
	public override void ClearPartial()
	{
		msPositionDic.Clear();
	}
	
	public static IConfigTemplate msInstance=new GuildPositionTemplate();
	public static Dictionary<int, GuildPositionTemplate> msTemplates = new Dictionary<int, GuildPositionTemplate>();
	static Dictionary<EGuildPostionType, GuildPositionTemplate> msPositionDic = new Dictionary<EGuildPostionType, GuildPositionTemplate>();
}
