using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The troop tech panel: a troop's techs, each at the level the town researched (a tech not yet
/// researched shows greyed at its first level), with the one in use chosen. A tap pre-chooses a
/// researched tech; the use button makes it the troop's tech in use. SetTechInfo fills a tech's
/// description for any panel that shows one.
/// </summary>
public class WeaponController : GuiController
{
    public UIGrid GridWeapon;
    public WeaponIcon WeaponIconModel;
    public UILocalize LocalizeTechInfo;
    public UIButton ButtonUse;

    EMonsterType mMonsterType;
    List<WeaponIcon> mIcons = new List<WeaponIcon>();
    WeaponIcon mPreChoise;

    public List<WeaponIcon> Icons
    {
        get { return mIcons; }
    }

    void Start()
    {
        ButtonUse.onClick.Add(new EventDelegate(OnclickUse));
    }

    /// <summary>
    /// Shows the techs of a troop kind.
    /// </summary>
    public void Open(EMonsterType monsterType)
    {
        mMonsterType = monsterType;
        gameObject.SetActive(true);
        GameGui.ClearChildren(mIcons);
        mPreChoise = null;
        WeaponIconModel.gameObject.SetActive(false);
        Tech tech = TroopTech(false);
        foreach (KeyValuePair<int, Dictionary<int, TechTemplate>> levels in TechTemplate.MonsterTechDic)
        {
            TechTemplate first = null;
            foreach (TechTemplate template in levels.Value.Values)
            {
                if (first == null || template.Level < first.Level)
                {
                    first = template;
                }
            }
            if (first == null || first.Target != (int)monsterType)
            {
                continue;
            }
            int level = tech == null ? 0 : tech.GetLevel(levels.Key);
            TechTemplate shown;
            bool locked = !first.IsDefault && !levels.Value.TryGetValue(level, out shown);
            if (first.IsDefault || locked)
            {
                shown = first;
            }
            else
            {
                shown = levels.Value[level];
            }
            WeaponIcon icon = GameGui.CloneChildren(WeaponIconModel);
            icon.InitIcon(shown, locked, first.IsDefault);
            UIEventListener.Get(icon.gameObject).onClick = delegate
            {
                OnclickIcon(icon, locked, shown);
            };
            mIcons.Add(icon);
        }
        GridWeapon.Reposition();
        RefreshChoised();
    }

    // The troop kind's techs in the town; made when asked to change one the town has none for.
    Tech TroopTech(bool make)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        Tech tech;
        if (!town.mMonsterTechs.TryGetValue((int)mMonsterType, out tech) && make)
        {
            tech = new Tech((int)mMonsterType);
            town.mMonsterTechs[tech.mOwnerId] = tech;
        }
        return tech;
    }

    // The tech in use is chosen: the town's, or the troop's default one.
    void RefreshChoised()
    {
        Tech tech = TroopTech(false);
        int use = tech != null && tech.mUseTech != 0 ? tech.mUseTech : TechTemplate.GetDefaultTechMonster(mMonsterType);
        foreach (WeaponIcon icon in mIcons)
        {
            icon.SetChoised(icon.mTechType == use);
            icon.SetPreChoise(icon == mPreChoise);
        }
    }

    void OnclickIcon(WeaponIcon icon, bool locked, TechTemplate tech)
    {
        SetTechInfo(LocalizeTechInfo, tech);
        mPreChoise = locked ? null : icon;
        RefreshChoised();
    }

    void OnclickUse()
    {
        if (mPreChoise == null)
        {
            return;
        }
        TroopTech(true).mUseTech = mPreChoise.mTechType;
        RefreshChoised();
    }

    /// <summary>
    /// Shows the tech's description: the localization key is the tech's name key plus "_Info".
    /// </summary>
    public static void SetTechInfo(UILocalize localize, TechTemplate tech)
    {
        if (localize == null || tech == null)
        {
            return;
        }
        localize.SetKey(tech.NameKey + "_Info", tech.Level);
    }
}
