using System;
using System.Collections.Generic;

/// <summary>
/// One level of one facility, keyed by TemplateID. Type is the building type, which is also
/// the low byte of a building id (bid % 256): Palace 1, mines 2 and 3, meat storage 4, gold
/// storage 5, worker hut 6, staircase 121. Names[0] is the plain name and Names[1] the
/// localization key. PalaceLevel is the palace level this level needs. In battle a building has
/// Health, and a defence deals Damage a hit.
/// </summary>
public class FacilityTemplate : IConfigTemplate
{
	private int mTemplateID;
	private List<string> mName = new List<string>();
	private string mFace;
	private int mType;
	private int mLevel;
	private int mCase;
	private int mPalaceLevel;
	private int mTile;
	private bool mPlacementCeiling;
	private bool mPlacementWall;
	private bool mPlacementFloor;
	private bool mCanBeSeen;
	private int mCapacityGold;
	private int mCapacityMeat;
	private int mProductType;
	private int mProduct;
	private float mRange;
	private float mCloseRange;
	private int mAttackID;
	private float mHealth;
	private float mDamage;
	private string mModel;
	private FacilityTemplate()
	{
	}
	private FacilityTemplate(int TemplateID, string Name1, string Name2, string Face, int Type, int Level, int Case, int PalaceLevel, int Tile, bool _PlacementCeiling, bool _PlacementWall, bool _PlacementFloor, bool _CanBeSeen, int CapacityGold, int CapacityMeat, int ProductType, int Product, float Range, float CloseRange, int AttackID, float Health, float Damage, string Model){
		mTemplateID=TemplateID;
		mName.Add(Name1);
		mName.Add(Name2);
		mFace=Face;
		mType=Type;
		mLevel=Level;
		mCase=Case;
		mPalaceLevel=PalaceLevel;
		mTile=Tile;
		mPlacementCeiling=_PlacementCeiling;
		mPlacementWall=_PlacementWall;
		mPlacementFloor=_PlacementFloor;
		mCanBeSeen=_CanBeSeen;
		mCapacityGold=CapacityGold;
		mCapacityMeat=CapacityMeat;
		mProductType=ProductType;
		mProduct=Product;
		mRange=Range;
		mCloseRange=CloseRange;
		mAttackID=AttackID;
		mHealth=Health;
		mDamage=Damage;
		mModel=Model;
	}
	public int TemplateID{
		get{
			return mTemplateID;
		}
	}
	public List<string> Names{
		get{
			return mName;
		}
	}
	public string Face{
		get{
			return mFace;
		}
	}
	public int Type{
		get{
			return mType;
		}
	}
	public int Level{
		get{
			return mLevel;
		}
	}
	public int Case{
		get{
			return mCase;
		}
	}
	public int PalaceLevel{
		get{
			return mPalaceLevel;
		}
	}
	public int Tile{
		get{
			return mTile;
		}
	}
	public bool PlacementCeiling{
		get{
			return mPlacementCeiling;
		}
	}
	public bool PlacementWall{
		get{
			return mPlacementWall;
		}
	}
	public bool PlacementFloor{
		get{
			return mPlacementFloor;
		}
	}
	public bool CanBeSeen{
		get{
			return mCanBeSeen;
		}
	}
	public int CapacityGold{
		get{
			return mCapacityGold;
		}
	}
	public int CapacityMeat{
		get{
			return mCapacityMeat;
		}
	}
	public int ProductType{
		get{
			return mProductType;
		}
	}
	public int Product{
		get{
			return mProduct;
		}
	}
	public float Range{
		get{
			return mRange;
		}
	}
	public float CloseRange{
		get{
			return mCloseRange;
		}
	}
	public int AttackID{
		get{
			return mAttackID;
		}
	}
	public float Health{
		get{
			return mHealth;
		}
	}
	public float Damage{
		get{
			return mDamage;
		}
	}
	/// <summary>The prefab a building is made from; its object is named as the prefab's clone.</summary>
	public string Model{
		get{
			return mModel;
		}
	}
	public static FacilityTemplate GetTemplate(int TemplateID){
		FacilityTemplate ret = null;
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
			// Only the exact lowercase text "true" sets a flag column; "True" or "1" read as false.
			int TemplateID=int.Parse(row[0]);
			string Name1=row[1];
			string Name2=row[2];
			string Face=row[3];
			int Type=int.Parse(row[4]);
			int Level=int.Parse(row[5]);
			int Case=int.Parse(row[6]);
			int PalaceLevel=int.Parse(row[7]);
			int Tile=int.Parse(row[8]);
			bool _PlacementCeiling="true" == row[9];
			bool _PlacementWall="true" == row[10];
			bool _PlacementFloor="true" == row[11];
			bool _CanBeSeen="true" == row[12];
			int CapacityGold=int.Parse(row[13]);
			int CapacityMeat=int.Parse(row[14]);
			int ProductType=int.Parse(row[15]);
			int Product=int.Parse(row[16]);
			float Range=IConfigTemplate.ToFloat(row[17]);
			float CloseRange=IConfigTemplate.ToFloat(row[18]);
			int AttackID=int.Parse(row[19]);
			float Health=IConfigTemplate.ToFloat(row[20]);
			float Damage=IConfigTemplate.ToFloat(row[21]);
			string Model=row[22];
			FacilityTemplate newTemlate = new FacilityTemplate(TemplateID, Name1, Name2, Face, Type, Level, Case, PalaceLevel, Tile, _PlacementCeiling, _PlacementWall, _PlacementFloor, _CanBeSeen, CapacityGold, CapacityMeat, ProductType, Product, Range, CloseRange, AttackID, Health, Damage, Model);
			// Add throws if two rows share a TemplateID.
			msTemplates.Add(TemplateID, newTemlate);
			// Levels of one building type; Add throws if two rows share a Type and Level.
			if(!msBuildingDic.ContainsKey(newTemlate.BuildType))
			{
				msBuildingDic.Add(newTemlate.BuildType, new Dictionary<int, FacilityTemplate>());
			}
			msBuildingDic[newTemlate.BuildType].Add(newTemlate.Level, newTemlate);
		}
	}
	public override void Clear(){
		if(null != msTemplates)
		{
			msTemplates.Clear();
		}
		ClearPartial();
	}
	public EBuildingType BuildType{
		get
		{
			return (EBuildingType)Type;
		}
	}
	public EFacilityCase FacilityCase{
		get
		{
			return (EFacilityCase)Case;
		}
	}
	/// <summary>
	/// What a mine produces, Product units an hour; 0 for facilities that produce nothing.
	/// </summary>
	public ECurrencyType ProductCurrencyType{
		get
		{
			return (ECurrencyType)ProductType;
		}
	}
	/// <summary>
	/// The attack a defensive facility casts; null when AttackID is 0 or unknown.
	/// </summary>
	public AttackTemplate AttackTemplate{
		get
		{
			return AttackTemplate.GetTemplate(AttackID);
		}
	}
	/// <summary>
	/// Every level of each building type, keyed by type and then level, filled by LoadDataSheet and
	/// emptied by Clear. BuildingDic[type][1] is the first level of a type.
	/// </summary>
	public static Dictionary<EBuildingType, Dictionary<int, FacilityTemplate>> BuildingDic{
		get
		{
			return msBuildingDic;
		}
	}
	/// <summary>
	/// The highest level of a building type that a palace of palaceLevel allows, or null when the
	/// type is not loaded or even its lowest level needs a higher palace. Example: levels needing
	/// palace 1, 2 and 3 give level 2 for palace 2.
	/// </summary>
	public static FacilityTemplate LevelMaxTempalteByPalaceLevel(EBuildingType type, int palaceLevel)
	{
		FacilityTemplate ret = null;
		Dictionary<int, FacilityTemplate> levels = null;
		if(!msBuildingDic.TryGetValue(type, out levels))
		{
			return null;
		}
		foreach(FacilityTemplate template in levels.Values)
		{
			if(template.PalaceLevel <= palaceLevel && (null == ret || template.Level > ret.Level))
			{
				ret = template;
			}
		}
		return ret;
	}
	public override void ClearPartial()
	{
		msBuildingDic.Clear();
	}
	
	public static IConfigTemplate msInstance=new FacilityTemplate();
	public static Dictionary<int, FacilityTemplate> msTemplates = new Dictionary<int, FacilityTemplate>();
	static Dictionary<EBuildingType, Dictionary<int, FacilityTemplate>> msBuildingDic = new Dictionary<EBuildingType, Dictionary<int, FacilityTemplate>>();
}
