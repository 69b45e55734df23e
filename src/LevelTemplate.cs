using System;
using System.Collections.Generic;

/// <summary>
/// One single-player level, keyed by TemplateID. Type is the LevelType; Levels[0] is the
/// chapter and Levels[1] the level within it. A LoseStoryId other than 0 plays a story with
/// the three LoseStoryContents keys when the player loses.
/// </summary>
public class LevelTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mType;
	private List<int> mLevel = new List<int>();
	private int mLoseStoryId;
	private List<string> mLoseStoryContent = new List<string>();
	private LevelTemplate()
	{
	}
	private LevelTemplate(int TemplateID, int Type, int Level1, int Level2, int LoseStoryId, string LoseStoryContent1, string LoseStoryContent2, string LoseStoryContent3){
		mTemplateID=TemplateID;
		mType=Type;
		mLevel.Add(Level1);
		mLevel.Add(Level2);
		mLoseStoryId=LoseStoryId;
		mLoseStoryContent.Add(LoseStoryContent1);
		mLoseStoryContent.Add(LoseStoryContent2);
		mLoseStoryContent.Add(LoseStoryContent3);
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
	public List<int> Levels{
		get{
			return mLevel;
		}
	}
	public int LoseStoryId{
		get{
			return mLoseStoryId;
		}
	}
	public List<string> LoseStoryContents{
		get{
			return mLoseStoryContent;
		}
	}
	public static LevelTemplate GetTemplate(int TemplateID){
		LevelTemplate ret = null;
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
			int Level1=int.Parse(row[2]);
			int Level2=int.Parse(row[3]);
			int LoseStoryId=int.Parse(row[4]);
			string LoseStoryContent1=row[5];
			string LoseStoryContent2=row[6];
			string LoseStoryContent3=row[7];
			LevelTemplate newTemlate = new LevelTemplate(TemplateID, Type, Level1, Level2, LoseStoryId, LoseStoryContent1, LoseStoryContent2, LoseStoryContent3);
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
	public LevelType LevelType{
		get
		{
			return (LevelType)Type;
		}
	}
	/// <summary>
	/// The localization key of a chapter's level name format, e.g. "LevelName_1" for chapter 1;
	/// the format takes the level number as {0}.
	/// </summary>
	public static string LevelNameKey(int chapter)
	{
		return "LevelName_" + chapter;
	}
	
	/// <summary>
	/// The level after this one (TemplateID + 1), or this one when it is the last.
	/// </summary>
	public LevelTemplate NextLevel()
	{
		LevelTemplate next = GetTemplate(TemplateID + 1);
		return next != null ? next : this;
	}
	public static IConfigTemplate msInstance=new LevelTemplate();
	public static Dictionary<int, LevelTemplate> msTemplates = new Dictionary<int, LevelTemplate>();
}
