/*
 * Loads the social share table from sheet text into a static dictionary keyed by share type and
 * returns entries from it. LoadDataSheet clears the table first and then adds one entry per parsed
 * row. GetTemplate reads the same shared dictionary, so it sees only what the last load put there.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One kind of social share, keyed by share type: the title and text keys, the picture
/// appended to CommonSettings.ShareImgUrl and the crystal it pays.
/// </summary>
public class SocialShareTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mTitleKey;
	private string mContentKey;
	private string mPhoto;
	private int mCrystal;
	private SocialShareTemplate()
	{
	}
	private SocialShareTemplate(int TemplateID, string TitleKey, string ContentKey, string Photo, int Crystal){
		mTemplateID=TemplateID;
		mTitleKey=TitleKey;
		mContentKey=ContentKey;
		mPhoto=Photo;
		mCrystal=Crystal;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public string TitleKey{
		get{
			return mTitleKey;
		}
	}
	public string ContentKey{
		get{
			return mContentKey;
		}
	}
	public string Photo{
		get{
			return mPhoto;
		}
	}
	public int Crystal{
		get{
			return mCrystal;
		}
	}
	/// <summary>
	/// Gives null for a type with no row, since TryGetValue leaves ret at its default.
	/// </summary>
	public static SocialShareTemplate GetTemplate(int TemplateID){
		SocialShareTemplate ret = null;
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
			// Column order is fixed: 0 id, 1 title key, 2 content key, 3 photo kept as raw text, 4
			// crystal. A non-integer id or crystal makes int.Parse throw and keeps the rows read
			// so far.
			int TemplateID=int.Parse(row[0]);
			string TitleKey=row[1];
			string ContentKey=row[2];
			string Photo=row[3];
			int Crystal=int.Parse(row[4]);
			SocialShareTemplate newTemlate = new SocialShareTemplate(TemplateID, TitleKey, ContentKey, Photo, Crystal);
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
	/// The single loader object. The private empty constructor leaves its own fields unset.
	/// </summary>
	public static IConfigTemplate msInstance=new SocialShareTemplate();
	public static Dictionary<int, SocialShareTemplate> msTemplates = new Dictionary<int, SocialShareTemplate>();
}
