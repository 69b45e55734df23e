/*
 * Holds the VIP point offers read from a config sheet in the static msTemplates table, keyed by
 * the first column, and looks them up by id. LoadDataSheet empties the table before parsing, so
 * each load replaces every offer. Each row is read as id, points, price and text key, in that
 * order. GetTemplate gives null for an id with no row.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One VIP point offer, keyed by TemplateID: the points it gives, its crystal price and the
/// localization key of its text ({0} takes the points).
/// </summary>
public class VIPPointProductTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mVIPPoint;
	private int mPrice;
	private string mInfoKey;
	private VIPPointProductTemplate()
	{
	}
	private VIPPointProductTemplate(int TemplateID, int VIPPoint, int Price, string InfoKey){
		mTemplateID=TemplateID;
		mVIPPoint=VIPPoint;
		mPrice=Price;
		mInfoKey=InfoKey;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int VIPPoint{
		get{
			return mVIPPoint;
		}
	}
	public int Price{
		get{
			return mPrice;
		}
	}
	public string InfoKey{
		get{
			return mInfoKey;
		}
	}
	public static VIPPointProductTemplate GetTemplate(int TemplateID){
		VIPPointProductTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// A blank or whitespace-only sheet leaves the table empty.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			int VIPPoint=int.Parse(row[1]);
			int Price=int.Parse(row[2]);
			string InfoKey=row[3];
			VIPPointProductTemplate newTemlate = new VIPPointProductTemplate(TemplateID, VIPPoint, Price, InfoKey);
			// Add throws on a repeated id, ending the load with the earlier rows kept.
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
	
	public static IConfigTemplate msInstance=new VIPPointProductTemplate();
	public static Dictionary<int, VIPPointProductTemplate> msTemplates = new Dictionary<int, VIPPointProductTemplate>();
}
