using System;
using System.Collections.Generic;

/// <summary>
/// One attack kind that buildings and units cast, keyed by TemplateID. AttackParam holds a
/// Lua table text of extra settings, e.g. {SpecifyDirection="Horizontal"}.
/// </summary>
public class AttackTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mName;
	private int mAttackType;
	private string mAttackParam;
	private XTable mAttackParamTable = null;
	private AttackTemplate()
	{
	}
	private AttackTemplate(int TemplateID, string Name, int AttackType, string AttackParam){
		mTemplateID=TemplateID;
		mName=Name;
		mAttackType=AttackType;
		mAttackParam=AttackParam;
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
	public int AttackType{
		get{
			return mAttackType;
		}
	}
	public string AttackParam{
		get{
			return mAttackParam;
		}
	}
	public static AttackTemplate GetTemplate(int TemplateID){
		AttackTemplate ret = null;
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
			string Name=row[1];
			int AttackType=int.Parse(row[2]);
			string AttackParam=row[3];
			AttackTemplate newTemlate = new AttackTemplate(TemplateID, Name, AttackType, AttackParam);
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
	/// <summary>
	/// The AttackParam text read as a table once and then reused. Blank or malformed text gives an
	/// empty table, so a missing key reads as null rather than throwing here.
	/// </summary>
	public XTable AttackParamTable
	{
		get
		{
			if(null == mAttackParamTable)
			{
				mAttackParamTable = XDataExchange.Lua.GetTable(AttackParam);
				if(null == mAttackParamTable)
				{
					mAttackParamTable = new XTable();
				}
			}
			return mAttackParamTable;
		}
	}
	
	public static IConfigTemplate msInstance=new AttackTemplate();
	public static Dictionary<int, AttackTemplate> msTemplates = new Dictionary<int, AttackTemplate>();
}
