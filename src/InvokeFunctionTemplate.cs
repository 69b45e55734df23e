/*
 * Keeps the config functions read from a sheet in the static msTemplates table, keyed by id.
 * Constructors are private, so loading goes through the msInstance prototype: LoadDataSheet
 * empties the table, then turns each row into a template. GetTemplate returns the template for an
 * id, or null when none is loaded.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One config function, keyed by TemplateID: FuncName is the name callers pass to
/// GameApp.InvokeFunction (an EClientConfig_FuncName value) and Content its Lua source.
/// </summary>
public class InvokeFunctionTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mFuncName;
	private string mContent;
	private InvokeFunctionTemplate()
	{
	}
	private InvokeFunctionTemplate(int TemplateID, string FuncName, string Content){
		mTemplateID=TemplateID;
		mFuncName=FuncName;
		mContent=Content;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public string FuncName{
		get{
			return mFuncName;
		}
	}
	public string Content{
		get{
			return mContent;
		}
	}
	public static InvokeFunctionTemplate GetTemplate(int TemplateID){
		InvokeFunctionTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// Blank or whitespace-only text leaves the table empty.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			// Columns are read by position: id, name, source; a non-integer id throws.
			int TemplateID=int.Parse(row[0]);
			string FuncName=row[1];
			string Content=row[2];
			InvokeFunctionTemplate newTemlate = new InvokeFunctionTemplate(TemplateID, FuncName, Content);
			// A repeated TemplateID makes Add throw, which stops the load and leaves the earlier
			// rows in the table.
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
	
	public static IConfigTemplate msInstance=new InvokeFunctionTemplate();
	public static Dictionary<int, InvokeFunctionTemplate> msTemplates = new Dictionary<int, InvokeFunctionTemplate>();
}
