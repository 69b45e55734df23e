/*
 * A static table of banner shapes loaded from a two-column config sheet of id and sprite name.
 * LoadDataSheet clears and refills msTemplates, and GetTemplate looks an id up in it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One guild banner shape, keyed by TemplateID: the sprite drawn for it.
/// </summary>
public class GuildBannerTemplate : IConfigTemplate
{
	private int mTemplateID;
	private string mImg;
	private GuildBannerTemplate()
	{
	}
	private GuildBannerTemplate(int TemplateID, string Img){
		mTemplateID=TemplateID;
		mImg=Img;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public string Img{
		get{
			return mImg;
		}
	}
	public static GuildBannerTemplate GetTemplate(int TemplateID){
		GuildBannerTemplate ret = null;
		// An unknown id gives null.
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	public override void LoadDataSheet(string configData){
		// Clearing first makes a reload replace the table, and blank text leaves it empty.
		// configData must not be null, since Trim is called on it.
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			// A first column that is not an integer throws, leaving the rows read before it
			// loaded.
			int TemplateID=int.Parse(row[0]);
			string Img=row[1];
			GuildBannerTemplate newTemlate = new GuildBannerTemplate(TemplateID, Img);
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
	
	public static IConfigTemplate msInstance=new GuildBannerTemplate();
	public static Dictionary<int, GuildBannerTemplate> msTemplates = new Dictionary<int, GuildBannerTemplate>();
}
