/*
 * Holds the sign-in sheet in the static msTemplates dictionary, keyed by day. LoadDataSheet first
 * empties the table and returns early on blank text. It then parses each XSheet row's eight
 * columns in order, three integers followed by five strings, into a read-only template.
 * GetTemplate returns the template for a day, or null when that day is not in the sheet.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One day of the 30-day sign-in calendar, keyed by day 1 to 30: the reward (a currency type, or
/// an item id above 10000, and its number), the picture and the texts of the right board.
/// </summary>
public class DailySignTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mResourceType;
	private int mNumber;
	private string mImageAtlas;
	private string mImage;
	private string mTitleKey;
	private string mInfoKey;
	private string mColorInfo;
	/// <summary>
	/// The private constructor with no parameters is used only to create msInstance.
	/// </summary>
	private DailySignTemplate()
	{
	}
	private DailySignTemplate(int TemplateID, int ResourceType, int Number, string ImageAtlas, string Image, string TitleKey, string InfoKey, string ColorInfo){
		mTemplateID=TemplateID;
		mResourceType=ResourceType;
		mNumber=Number;
		mImageAtlas=ImageAtlas;
		mImage=Image;
		mTitleKey=TitleKey;
		mInfoKey=InfoKey;
		mColorInfo=ColorInfo;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int ResourceType{
		get{
			return mResourceType;
		}
	}
	public int Number{
		get{
			return mNumber;
		}
	}
	public string ImageAtlas{
		get{
			return mImageAtlas;
		}
	}
	public string Image{
		get{
			return mImage;
		}
	}
	public string TitleKey{
		get{
			return mTitleKey;
		}
	}
	public string InfoKey{
		get{
			return mInfoKey;
		}
	}
	public string ColorInfo{
		get{
			return mColorInfo;
		}
	}
	/// <summary>
	/// A day that is not in the sheet, such as 31, returns null.
	/// </summary>
	public static DailySignTemplate GetTemplate(int TemplateID){
		DailySignTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		// Clearing first means a reload never keeps rows from an earlier sheet.
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			// The first three columns must be whole numbers. Otherwise int.Parse throws, and the
			// rows read before it stay loaded.
			int TemplateID=int.Parse(row[0]);
			int ResourceType=int.Parse(row[1]);
			int Number=int.Parse(row[2]);
			// The last five columns are taken as text, exactly as they appear in the sheet.
			string ImageAtlas=row[3];
			string Image=row[4];
			string TitleKey=row[5];
			string InfoKey=row[6];
			string ColorInfo=row[7];
			DailySignTemplate newTemlate = new DailySignTemplate(TemplateID, ResourceType, Number, ImageAtlas, Image, TitleKey, InfoKey, ColorInfo);
			// Dictionary.Add throws if two rows give the same day.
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
	/// msInstance is created once, when the class is first used, and is the object the sheet
	/// loading is called on.
	/// </summary>
	public static IConfigTemplate msInstance=new DailySignTemplate();
	public static Dictionary<int, DailySignTemplate> msTemplates = new Dictionary<int, DailySignTemplate>();
}
