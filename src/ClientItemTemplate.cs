using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One item the client shows, keyed by item id (ids are above 10000, below that a reward type
/// is a currency). Type is the EItemType. CSubTypeID depends on it: the ECurrencyType of a
/// resource, the ConsumablesTemplate id of a consumable, the EHeroType of a hero.
/// </summary>
public class ClientItemTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mType;
	private int mCSubTypeID;
	private string mSmallIcon;
	private string mAtlasName;
	private string mItemName;
	private ClientItemTemplate()
	{
	}
	private ClientItemTemplate(int TemplateID, int Type, int CSubTypeID, string SmallIcon, string AtlasName, string ItemName){
		mTemplateID=TemplateID;
		mType=Type;
		mCSubTypeID=CSubTypeID;
		mSmallIcon=SmallIcon;
		mAtlasName=AtlasName;
		mItemName=ItemName;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int Type{
		get{
			return mType;
		}
	}
	public int CSubTypeID{
		get{
			return mCSubTypeID;
		}
	}
	public string SmallIcon{
		get{
			return mSmallIcon;
		}
	}
	public string AtlasName{
		get{
			return mAtlasName;
		}
	}
	public string ItemName{
		get{
			return mItemName;
		}
	}
	public static ClientItemTemplate GetTemplate(int TemplateID){
		ClientItemTemplate ret = null;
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
			int Type=int.Parse(row[1]);
			int CSubTypeID=int.Parse(row[2]);
			string SmallIcon=row[3];
			string AtlasName=row[4];
			string ItemName=row[5];
			ClientItemTemplate newTemlate = new ClientItemTemplate(TemplateID, Type, CSubTypeID, SmallIcon, AtlasName, ItemName);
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
	public EItemType ItemType{
		get
		{
			return (EItemType)Type;
		}
	}
	/// <summary>
	/// The atlas named by AtlasName, loaded from Gui/Atlases like the atlases GameGui keeps.
	/// </summary>
	public UIAtlas Atlas{
		get
		{
			return Resources.Load("Gui/Atlases/" + AtlasName, typeof(UIAtlas)) as UIAtlas;
		}
	}
	/// <summary>
	/// The consumable row of a consumable item; null for other items or an unknown id.
	/// </summary>
	public ConsumablesTemplate ConsumablesTemplate{
		get
		{
			if(ItemType != EItemType.Consumable)
			{
				return null;
			}
			return ConsumablesTemplate.GetTemplate(CSubTypeID);
		}
	}
	
	public static IConfigTemplate msInstance=new ClientItemTemplate();
	public static Dictionary<int, ClientItemTemplate> msTemplates = new Dictionary<int, ClientItemTemplate>();
}
