/*
 * Keeps the banner colours in a static dictionary filled from a config sheet. LoadDataSheet
 * empties the dictionary and adds one template per row, GetTemplate finds a row by its id, and the
 * Color property turns the row's 0–255 components into a Unity Color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One banner colour, keyed by TemplateID, as red, green and blue from 0 to 255.
/// </summary>
public class ColorTemplate : IConfigTemplate
{
	private int mTemplateID;
	private int mR;
	private int mG;
	private int mB;
	private ColorTemplate()
	{
	}
	private ColorTemplate(int TemplateID, int R, int G, int B){
		mTemplateID=TemplateID;
		mR=R;
		mG=G;
		mB=B;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public int R{
		get{
			return mR;
		}
	}
	public int G{
		get{
			return mG;
		}
	}
	public int B{
		get{
			return mB;
		}
	}
	/// <summary>
	/// Returns null for an id that was not loaded.
	/// </summary>
	public static ColorTemplate GetTemplate(int TemplateID){
		ColorTemplate ret = null;
		msTemplates.TryGetValue(TemplateID, out ret);
		return ret;
	}
	/// <summary>
	/// Columns are read by position: id, red, green, blue. An empty or whitespace-only config
	/// leaves the table empty. A repeated id makes Add throw, and so does any non-numeric cell
	/// through int.Parse.
	/// </summary>
	public override void LoadDataSheet(string configData){
		Clear();
		if(string.IsNullOrEmpty(configData.Trim())){
			return;
		}
		XSheet sheet = XSheet.ParseString(configData);
		foreach(XSheetRow row in sheet.Rows){
			int TemplateID=int.Parse(row[0]);
			int R=int.Parse(row[1]);
			int G=int.Parse(row[2]);
			int B=int.Parse(row[3]);
			ColorTemplate newTemlate = new ColorTemplate(TemplateID, R, G, B);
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
	/// The colour with full opacity. Example: 255, 128, 0 gives (1, 0.502, 0, 1).
	/// </summary>
	public Color Color{
		get
		{
			// Each component is divided by 255f and is not clamped.
			return new Color(R / 255f, G / 255f, B / 255f, 1f);
		}
	}
	
	public static IConfigTemplate msInstance=new ColorTemplate();
	public static Dictionary<int, ColorTemplate> msTemplates = new Dictionary<int, ColorTemplate>();
}
