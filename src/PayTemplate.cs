/*
 * Holds one payment product configuration row per object and loads all rows into msTemplates,
 * keyed by TemplateID. LoadDataSheet parses 46 cells by position, converting Discount with ToFloat
 * and every other numeric cell with int.Parse. Several static lookup dictionaries are built from
 * msTemplates on first read and then cached. Each keeps only rows whose PurchaseType, cast to
 * EChannelType, equals CommonSettings.ServerType. ClearPartial, which Clear calls, discards these
 * caches so the next read rebuilds them from the reloaded table. SetPriceLocal writes a localized
 * price into pPrice of the template found through ProductIdDic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PayTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mPurchaseType;
	private string mName;
	private int mNameParam;
	private int mProductType;
	private int mExp;
	private string mPayId;
	private int mSpendingLevel;
	private int mVPCategory;
	private int mVPLifeTime;
	private int mVPRule_ID;
	private int mVPRule_TU;
	private int mVPRule_TN;
	private string mVPContent_Resources;
	private string mVPContent_Resources_lua;
	private int mVPContent_Worker;
	private int mVPContent_HeroType;
	/// <summary>
	/// Parallel with mVPImage_Big: index i of both lists comes from the same atlas and image column
	/// pair (17/18, 19/20, 21/22), and each list always holds three entries.
	/// </summary>
	private List<int> mVPImageAtlas_Big = new List<int>();
	private List<string> mVPImage_Big = new List<string>();
	/// <summary>
	/// Always three entries, from columns 23, 24 and 25 in that order.
	/// </summary>
	private List<string> mVPNumber_ = new List<string>();
	private string mVPImage_Small;
	private string mVPDescriptionKey;
	private string mVPTittleKey;
	private string mProductId;
	private int mOrder;
	private int mCrystal;
	private string mPrice;
	private string mPhoto;
	private int mDisable;
	private int mGiftCrystal;
	private string mTagType;
	private int mFirstGiftType;
	private int mFirstGift;
	private int mPurchaseGiftType;
	private int mPurchaseGift;
	private int mGAPrice;
	private float mDiscount;
	private int mTriggerLv;
	private int mMonthCardId;
	private string mPayTips;
	/// <summary>
	/// Empty until SetPriceLocal fills it. A reload creates new template objects, so prices have to
	/// be set again after LoadDataSheet.
	/// </summary>
	public string pPrice = string.Empty;
	private PayTemplate()
	{
	}
	private PayTemplate(int TemplateID, int PurchaseType, string Name, int NameParam, int ProductType, int Exp, string PayId, int SpendingLevel, int VPCategory, int VPLifeTime, int VPRule_ID, int VPRule_TU, int VPRule_TN, string VPContent_Resources, string VPContent_Resources_lua, int VPContent_Worker, int VPContent_HeroType, int VPImageAtlas_Big1, string VPImage_Big1, int VPImageAtlas_Big2, string VPImage_Big2, int VPImageAtlas_Big3, string VPImage_Big3, string VPNumber_1, string VPNumber_2, string VPNumber_3, string VPImage_Small, string VPDescriptionKey, string VPTittleKey, string ProductId, int Order, int Crystal, string Price, string Photo, int Disable, int GiftCrystal, string TagType, int FirstGiftType, int FirstGift, int PurchaseGiftType, int PurchaseGift, int GAPrice, float Discount, int TriggerLv, int MonthCardId, string PayTips){
		mTemplateID=TemplateID;
		mPurchaseType=PurchaseType;
		mName=Name;
		mNameParam=NameParam;
		mProductType=ProductType;
		mExp=Exp;
		mPayId=PayId;
		mSpendingLevel=SpendingLevel;
		mVPCategory=VPCategory;
		mVPLifeTime=VPLifeTime;
		mVPRule_ID=VPRule_ID;
		mVPRule_TU=VPRule_TU;
		mVPRule_TN=VPRule_TN;
		mVPContent_Resources=VPContent_Resources;
		mVPContent_Resources_lua=VPContent_Resources_lua;
		mVPContent_Worker=VPContent_Worker;
		mVPContent_HeroType=VPContent_HeroType;
		mVPImageAtlas_Big.Add(VPImageAtlas_Big1);
		mVPImage_Big.Add(VPImage_Big1);
		mVPImageAtlas_Big.Add(VPImageAtlas_Big2);
		mVPImage_Big.Add(VPImage_Big2);
		mVPImageAtlas_Big.Add(VPImageAtlas_Big3);
		mVPImage_Big.Add(VPImage_Big3);
		mVPNumber_.Add(VPNumber_1);
		mVPNumber_.Add(VPNumber_2);
		mVPNumber_.Add(VPNumber_3);
		mVPImage_Small=VPImage_Small;
		mVPDescriptionKey=VPDescriptionKey;
		mVPTittleKey=VPTittleKey;
		mProductId=ProductId;
		mOrder=Order;
		mCrystal=Crystal;
		mPrice=Price;
		mPhoto=Photo;
		mDisable=Disable;
		mGiftCrystal=GiftCrystal;
		mTagType=TagType;
		mFirstGiftType=FirstGiftType;
		mFirstGift=FirstGift;
		mPurchaseGiftType=PurchaseGiftType;
		mPurchaseGift=PurchaseGift;
		mGAPrice=GAPrice;
		mDiscount=Discount;
		mTriggerLv=TriggerLv;
		mMonthCardId=MonthCardId;
		mPayTips=PayTips;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int PurchaseType{
		get{
			return mPurchaseType;
		}
	}
	public string Name{
		get{
			return mName;
		}
	}
	public int NameParam{
		get{
			return mNameParam;
		}
	}
	public int ProductType{
		get{
			return mProductType;
		}
	}
	public int Exp{
		get{
			return mExp;
		}
	}
	public string PayId{
		get{
			return mPayId;
		}
	}
	public int SpendingLevel{
		get{
			return mSpendingLevel;
		}
	}
	public int VPCategory{
		get{
			return mVPCategory;
		}
	}
	public int VPLifeTime{
		get{
			return mVPLifeTime;
		}
	}
	public int VPRule_ID{
		get{
			return mVPRule_ID;
		}
	}
	public int VPRule_TU{
		get{
			return mVPRule_TU;
		}
	}
	public int VPRule_TN{
		get{
			return mVPRule_TN;
		}
	}
	public string VPContent_Resources{
		get{
			return mVPContent_Resources;
		}
	}
	public string VPContent_Resources_lua{
		get{
			return mVPContent_Resources_lua;
		}
	}
	public int VPContent_Worker{
		get{
			return mVPContent_Worker;
		}
	}
	public int VPContent_HeroType{
		get{
			return mVPContent_HeroType;
		}
	}
	public List<int> VPImageAtlas_Bigs{
		get{
			return mVPImageAtlas_Big;
		}
	}
	public List<string> VPImage_Bigs{
		get{
			return mVPImage_Big;
		}
	}
	public List<string> VPNumber_s{
		get{
			return mVPNumber_;
		}
	}
	public string VPImage_Small{
		get{
			return mVPImage_Small;
		}
	}
	public string VPDescriptionKey{
		get{
			return mVPDescriptionKey;
		}
	}
	public string VPTittleKey{
		get{
			return mVPTittleKey;
		}
	}
	public string ProductId{
		get{
			return mProductId;
		}
	}
	public int Order{
		get{
			return mOrder;
		}
	}
	public int Crystal{
		get{
			return mCrystal;
		}
	}
	public string Price{
		get{
			return mPrice;
		}
	}
	public string Photo{
		get{
			return mPhoto;
		}
	}
	public int Disable{
		get{
			return mDisable;
		}
	}
	public int GiftCrystal{
		get{
			return mGiftCrystal;
		}
	}
	public string TagType{
		get{
			return mTagType;
		}
	}
	public int FirstGiftType{
		get{
			return mFirstGiftType;
		}
	}
	public int FirstGift{
		get{
			return mFirstGift;
		}
	}
	public int PurchaseGiftType{
		get{
			return mPurchaseGiftType;
		}
	}
	public int PurchaseGift{
		get{
			return mPurchaseGift;
		}
	}
	public int GAPrice{
		get{
			return mGAPrice;
		}
	}
	public float Discount{
		get{
			return mDiscount;
		}
	}
	public int TriggerLv{
		get{
			return mTriggerLv;
		}
	}
	public int MonthCardId{
		get{
			return mMonthCardId;
		}
	}
	public string PayTips{
		get{
			return mPayTips;
		}
	}
	public static PayTemplate GetTemplate(int TemplateID){
		PayTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	/// <summary>
	/// Clear runs first, so blank input leaves no templates and no cached lookups from the previous
	/// load. configData must not be null. A bad numeric cell or a repeated TemplateID throws and
	/// stops the load, leaving the earlier rows in the table.
	/// </summary>
	public override void LoadDataSheet(string configData){
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			int PurchaseType=int.Parse(row[1]);
			string Name=row[2];
			int NameParam=int.Parse(row[3]);
			int ProductType=int.Parse(row[4]);
			int Exp=int.Parse(row[5]);
			string PayId=row[6];
			int SpendingLevel=int.Parse(row[7]);
			int VPCategory=int.Parse(row[8]);
			int VPLifeTime=int.Parse(row[9]);
			int VPRule_ID=int.Parse(row[10]);
			int VPRule_TU=int.Parse(row[11]);
			int VPRule_TN=int.Parse(row[12]);
			string VPContent_Resources=row[13];
			string VPContent_Resources_lua=row[14];
			int VPContent_Worker=int.Parse(row[15]);
			int VPContent_HeroType=int.Parse(row[16]);
			int VPImageAtlas_Big1=int.Parse(row[17]);
			string VPImage_Big1=row[18];
			int VPImageAtlas_Big2=int.Parse(row[19]);
			string VPImage_Big2=row[20];
			int VPImageAtlas_Big3=int.Parse(row[21]);
			string VPImage_Big3=row[22];
			string VPNumber_1=row[23];
			string VPNumber_2=row[24];
			string VPNumber_3=row[25];
			string VPImage_Small=row[26];
			string VPDescriptionKey=row[27];
			string VPTittleKey=row[28];
			string ProductId=row[29];
			int Order=int.Parse(row[30]);
			int Crystal=int.Parse(row[31]);
			string Price=row[32];
			string Photo=row[33];
			int Disable=int.Parse(row[34]);
			int GiftCrystal=int.Parse(row[35]);
			string TagType=row[36];
			int FirstGiftType=int.Parse(row[37]);
			int FirstGift=int.Parse(row[38]);
			int PurchaseGiftType=int.Parse(row[39]);
			int PurchaseGift=int.Parse(row[40]);
			int GAPrice=int.Parse(row[41]);
			// Discount is the only cell read through IConfigTemplate.ToFloat; all other numeric
			// cells go through int.Parse.
			float Discount = IConfigTemplate.ToFloat(row[42]);
			int TriggerLv=int.Parse(row[43]);
			int MonthCardId=int.Parse(row[44]);
			string PayTips=row[45];
			PayTemplate newTemlate = new PayTemplate(TemplateID, PurchaseType, Name, NameParam, ProductType, Exp, PayId, SpendingLevel, VPCategory, VPLifeTime, VPRule_ID, VPRule_TU, VPRule_TN, VPContent_Resources, VPContent_Resources_lua, VPContent_Worker, VPContent_HeroType, VPImageAtlas_Big1, VPImage_Big1, VPImageAtlas_Big2, VPImage_Big2, VPImageAtlas_Big3, VPImage_Big3, VPNumber_1, VPNumber_2, VPNumber_3, VPImage_Small, VPDescriptionKey, VPTittleKey, ProductId, Order, Crystal, Price, Photo, Disable, GiftCrystal, TagType, FirstGiftType, FirstGift, PurchaseGiftType, PurchaseGift, GAPrice, Discount, TriggerLv, MonthCardId, PayTips);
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
	/// These casts do no range check, so an undefined number still converts to the enum type.
	/// </summary>
	public EPayProductType PayProductType{
		get
		{
			return (EPayProductType)ProductType;
		}
	}
	public EChannelType ChannelType{
		get
		{
			return (EChannelType)PurchaseType;
		}
	}
	/// <summary>
	/// Returns a new list of ProductIdDic's keys on each call, so callers may change it freely. Its
	/// order follows the dictionary's enumeration.
	/// </summary>
	public static List<string> ProductIdList{
		get
		{
			List<string> ret = new List<string>();
			foreach(string id in ProductIdDic.Keys)
			{
				ret.Add(id);
			}
			return ret;
		}
	}
	/// <summary>
	/// Cache behind ProductIdDic; null means it has not yet been built for the current table.
	/// </summary>
	private static Dictionary<string, PayTemplate> mProductIdDic;
	/// <summary>
	/// Keyed by ProductId and holding only rows for the current server channel. It is built from
	/// msTemplates on first read, so a change to CommonSettings.ServerType afterwards is not seen
	/// until ClearPartial runs. Two rows of that channel with the same ProductId make Add throw on
	/// that first read.
	/// </summary>
	public static Dictionary<string, PayTemplate> ProductIdDic{
		get
		{
			if(null == mProductIdDic)
			{
				mProductIdDic = new Dictionary<string, PayTemplate>();
				foreach(PayTemplate template in msTemplates.Values)
				{
					if(template.ChannelType == CommonSettings.ServerType)
					{
						mProductIdDic.Add(template.ProductId, template);
					}
				}	
			}
			return mProductIdDic;
		}
	}
	private static Dictionary<string, PayTemplate> mPayCrystalList;
	/// <summary>
	/// Uses the same channel filter and lazy build as ProductIdDic, narrowed further to Crystal
	/// products and keyed by ProductId.
	/// </summary>
	public static Dictionary<string, PayTemplate> PayCrystalList
	{
		get
		{
			if(null == mPayCrystalList)
			{
				mPayCrystalList = new Dictionary<string, PayTemplate>();
				foreach(PayTemplate template in msTemplates.Values)
				{
					if(template.PayProductType == EPayProductType.Crystal && template.ChannelType == CommonSettings.ServerType)
					{
						mPayCrystalList.Add(template.ProductId, template);
					}
				}	
			}
			return mPayCrystalList;
		}
	}
	/// <summary>
	/// Reading ProductIdDic here builds it if needed. A productId not found for the current channel
	/// is ignored without error.
	/// </summary>
	public static void SetPriceLocal(string productId,string localPrice)
	{
		Debug.Log("SetPriceLocal***************** :"+productId+"  "+localPrice);
		if(ProductIdDic.ContainsKey(productId))
		{
			ProductIdDic[productId].pPrice = localPrice;
		}
	}
	private static Dictionary<string, PayTemplate> mPackageList;
	/// <summary>
	/// Keyed by Name rather than ProductId. Two Package rows of the current channel that share a
	/// Name make the first read throw.
	/// </summary>
	public static Dictionary<string, PayTemplate> PackageList
	{
		get
		{
			if(null == mPackageList)
			{
				mPackageList = new Dictionary<string, PayTemplate>();
				foreach(PayTemplate template in msTemplates.Values)
				{
					if(template.PayProductType == EPayProductType.Package && CommonSettings.ServerType == template.ChannelType)
					{
						mPackageList.Add(template.Name, template);
					}
				}	
			}
			return mPackageList;
		}
	}
	private static Dictionary<string, PayTemplate> mMonthCardList;
	/// <summary>
	/// Works like PackageList but keeps MonthCard products, also keyed by Name.
	/// </summary>
	public static Dictionary<string, PayTemplate> MonthCardList
	{
		get
		{
			if(null == mMonthCardList)
			{
				mMonthCardList = new Dictionary<string, PayTemplate>();
				foreach(PayTemplate template in msTemplates.Values)
				{
					if(template.PayProductType == EPayProductType.MonthCard && CommonSettings.ServerType == template.ChannelType)
					{
						mMonthCardList.Add(template.Name, template);
					}
				}	
			}
			return mMonthCardList;
		}
	}
	/// <summary>
	/// A zero-length VPContent_Resources gives a default NpcReward instead of being parsed. The
	/// text must not be null, because its Length is read. A new reward object is returned on every
	/// call.
	/// </summary>
	public NpcReward GetPackageReward()
	{
		if(VPContent_Resources.Length == 0)
		{
			return new NpcReward();
		}
		NpcReward reward = new NpcReward(VPContent_Resources);
		return reward;
	}
	private static Dictionary<string, PayTemplate> mPayIdDic;
	/// <summary>
	/// Keyed by PayId, with the same channel filter and lazy build as ProductIdDic. Duplicate
	/// PayIds within the channel throw on first read.
	/// </summary>
	public static Dictionary<string, PayTemplate> PayIdDic{
		get
		{
			if(null == mPayIdDic)
			{
				mPayIdDic = new Dictionary<string, PayTemplate>();
				foreach(PayTemplate template in msTemplates.Values)
				{
					if(template.ChannelType == CommonSettings.ServerType)
					{
						mPayIdDic.Add(template.PayId, template);
					}
				}	
			}
			return mPayIdDic;
		}
	}
	/// <summary>
	/// Drops only the cached lookups; Clear empties msTemplates itself before calling this.
	/// </summary>
	public override void ClearPartial()
	{
		mProductIdDic = null;
		mPayIdDic = null;
		mPayCrystalList = null;
		mPackageList = null;
		mMonthCardList = null;
	}
	
	/// <summary>
	/// Passes the raw VPContent_Resources text to Item.LoadItemByString, without the zero-length
	/// branch that GetPackageReward takes.
	/// </summary>
	public List<Item> GetItems()
	{
		return Item.LoadItemByString(VPContent_Resources);
	}

	/// <summary>
	/// Built with the empty constructor, so its row fields keep their defaults. It is typed as the
	/// base class and gives access to LoadDataSheet, Clear and ClearPartial for the shared tables.
	/// </summary>
	public static IConfigTemplate msInstance=new PayTemplate();
	public static Dictionary<int, PayTemplate> msTemplates = new Dictionary<int, PayTemplate>();
}
