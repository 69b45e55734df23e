/*
 * Holds one ornament configuration row per object and keeps every loaded row in the static
 * msTemplates table, keyed by TemplateID. LoadDataSheet empties the table, parses the sheet text
 * with XSheet, reads each row's 17 cells by position and adds one template per row. GetTemplate
 * then reads from that table. The enum properties reinterpret the stored integer IDs, and
 * InfoParam hands out a copy of the two unlock parameter strings.
 */
using System;
using System.Collections.Generic;

public class OrnamentTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mOrnamentTargetTypeID;
	private int mStyleID;
	private int mUnlockTypeID;
	private string mUnlockValue;
	private int mCostTypeID;
	private int mCostValue;
	private int mReturnType;
	private int mReturnValue;
	private string mIcon;
	private int mTemeTypeID;
	private string mUnlockInfo;
	/// <summary>
	/// Always holds exactly two entries, from columns 12 and 13 in that order. UnlockParamss
	/// returns this list itself, so any change made through it alters the template.
	/// </summary>
	private List<string> mUnlockParams = new List<string>();
	private string mName;
	private int mNewsTips;
	private int mItemID;
	private OrnamentTemplate()
	{
	}
	private OrnamentTemplate(int TemplateID, int OrnamentTargetTypeID, int StyleID, int UnlockTypeID, string UnlockValue, int CostTypeID, int CostValue, int ReturnType, int ReturnValue, string Icon, int TemeTypeID, string UnlockInfo, string UnlockParams1, string UnlockParams2, string Name, int NewsTips, int ItemID){
		mTemplateID=TemplateID;
		mOrnamentTargetTypeID=OrnamentTargetTypeID;
		mStyleID=StyleID;
		mUnlockTypeID=UnlockTypeID;
		mUnlockValue=UnlockValue;
		mCostTypeID=CostTypeID;
		mCostValue=CostValue;
		mReturnType=ReturnType;
		mReturnValue=ReturnValue;
		mIcon=Icon;
		mTemeTypeID=TemeTypeID;
		mUnlockInfo=UnlockInfo;
		mUnlockParams.Add(UnlockParams1);
		mUnlockParams.Add(UnlockParams2);
		mName=Name;
		mNewsTips=NewsTips;
		mItemID=ItemID;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int OrnamentTargetTypeID{
		get{
			return mOrnamentTargetTypeID;
		}
	}
	public int StyleID{
		get{
			return mStyleID;
		}
	}
	public int UnlockTypeID{
		get{
			return mUnlockTypeID;
		}
	}
	public string UnlockValue{
		get{
			return mUnlockValue;
		}
	}
	public int CostTypeID{
		get{
			return mCostTypeID;
		}
	}
	public int CostValue{
		get{
			return mCostValue;
		}
	}
	public int ReturnType{
		get{
			return mReturnType;
		}
	}
	public int ReturnValue{
		get{
			return mReturnValue;
		}
	}
	public string Icon{
		get{
			return mIcon;
		}
	}
	public int TemeTypeID{
		get{
			return mTemeTypeID;
		}
	}
	public string UnlockInfo{
		get{
			return mUnlockInfo;
		}
	}
	public List<string> UnlockParamss{
		get{
			return mUnlockParams;
		}
	}
	public string Name{
		get{
			return mName;
		}
	}
	public int NewsTips{
		get{
			return mNewsTips;
		}
	}
	public int ItemID{
		get{
			return mItemID;
		}
	}
	/// <summary>
	/// Returns null rather than throwing when the ID is not loaded, for example before
	/// LoadDataSheet or after Clear.
	/// </summary>
	public static OrnamentTemplate GetTemplate(int TemplateID){
		OrnamentTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	/// <summary>
	/// Clear runs first, so blank input leaves the table empty instead of keeping the previous
	/// load. configData must not be null, because Trim is called on it. A non-numeric cell in an
	/// int column makes int.Parse throw, and a repeated TemplateID makes Dictionary.Add throw;
	/// either way the load stops and the rows added before it stay in the table.
	/// </summary>
	public override void LoadDataSheet(string configData){
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			int OrnamentTargetTypeID=int.Parse(row[1]);
			int StyleID=int.Parse(row[2]);
			int UnlockTypeID=int.Parse(row[3]);
			string UnlockValue=row[4];
			int CostTypeID=int.Parse(row[5]);
			int CostValue=int.Parse(row[6]);
			int ReturnType=int.Parse(row[7]);
			int ReturnValue=int.Parse(row[8]);
			string Icon=row[9];
			int TemeTypeID=int.Parse(row[10]);
			string UnlockInfo=row[11];
			string UnlockParams1=row[12];
			string UnlockParams2=row[13];
			string Name=row[14];
			int NewsTips=int.Parse(row[15]);
			int ItemID=int.Parse(row[16]);
			OrnamentTemplate newTemlate = new OrnamentTemplate(TemplateID, OrnamentTargetTypeID, StyleID, UnlockTypeID, UnlockValue, CostTypeID, CostValue, ReturnType, ReturnValue, Icon, TemeTypeID, UnlockInfo, UnlockParams1, UnlockParams2, Name, NewsTips, ItemID);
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
	/// These casts do no range check: an ID with no matching enum member still converts and comes
	/// back as that bare number.
	/// </summary>
	public EOrnamentTargetType TargetType{
		get
		{
			return (EOrnamentTargetType)OrnamentTargetTypeID;
		}
	}
	public EUnlockType UnlockType{
		get
		{
			return (EUnlockType)UnlockTypeID;
		}
	}
	public ECurrencyType CurrencyType{
		get
		{
			return (ECurrencyType)CostTypeID;
		}
	}
	public EThemeType ThemeType{
		get
		{
			return (EThemeType)TemeTypeID;
		}
	}
	/// <summary>
	/// Builds a new array on every read, so a caller may change the array without touching the
	/// stored list. With two stored parameters it always has length 2.
	/// </summary>
	public string[] InfoParam
	{
		get
		{
			string[] param = new string[UnlockParamss.Count];
			for(int i=0;i<UnlockParamss.Count;i++)
			{
				param[i]=UnlockParamss[i];
			}
			return param;
		}
	}

	/// <summary>
	/// Built with the empty constructor, so all its row fields keep their defaults. It is typed as
	/// the base class and gives access to LoadDataSheet and Clear for the shared table.
	/// </summary>
	public static IConfigTemplate msInstance=new OrnamentTemplate();
	public static Dictionary<int, OrnamentTemplate> msTemplates = new Dictionary<int, OrnamentTemplate>();
}
