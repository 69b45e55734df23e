/*
 * A static table of shop offers loaded from a four-column sheet of id, item text, cost type number
 * and price. LoadDataSheet empties msTemplates first so a reload replaces every offer, and
 * GetTemplate reads it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One shop offer, keyed by TemplateID: the reward text it sells, the ECurrencyType it costs
/// and the price.
/// </summary>
public class ShopTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mItem;
	private int mCostType;
	private int mCost;
	private ShopTemplate()
	{
	}
	private ShopTemplate(int TemplateID, string Item, int CostType, int Cost){
		mTemplateID=TemplateID;
		mItem=Item;
		mCostType=CostType;
		mCost=Cost;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public string Item{
		get{
			return mItem;
		}
	}
	public int CostType{
		get{
			return mCostType;
		}
	}
	public int Cost{
		get{
			return mCost;
		}
	}
	public static ShopTemplate GetTemplate(int TemplateID){
		ShopTemplate ret = null;
		// An id with no row gives null.
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		Clear();
		// Blank text leaves the shop empty; configData must not be null, as Trim is called on it.
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			string Item=row[1];
			// The cost type stays a plain int here, so a number no ECurrencyType member has is
			// still stored.
			int CostType=int.Parse(row[2]);
			int Cost=int.Parse(row[3]);
			ShopTemplate newTemlate = new ShopTemplate(TemplateID, Item, CostType, Cost);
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
	
	public static IConfigTemplate msInstance=new ShopTemplate();
	public static Dictionary<int, ShopTemplate> msTemplates = new Dictionary<int, ShopTemplate>();
}
