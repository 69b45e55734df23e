/*
 * Drives the hero throne panel. Open stores the throne, builds or refreshes the hero icon list,
 * shows the hero piece count and the blood button, and while the NGController flag is set selects
 * one category toggle. The icon list is built once by cloning one of three template icons per
 * hero, keyed by hero type in mHeroIcons; later opens only re-initialise those existing icons
 * through UpdateHeroes. Icon callbacks route back into OnStationHero and OnRecuitHero, which
 * rebuild the list or open other panels. PresentData is polled with elapsed time and only keeps
 * the heal button current.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroThroneController : MonoBehaviour {
    void Start() {
        // Handlers are registered once in Start, so Open can run many times without adding
        // duplicate click delegates.
        ButtonSummon.onClick.Add(new EventDelegate(OnClickSummon));
        ButtonSkillList.onClick.Add(new EventDelegate(OnclickSkillList));
        ButtonBlood.onClick.Add(new EventDelegate(OnClickBlood));
        ButtonHealth.onClick.Add(new EventDelegate(OnClickHealth));
    }

    // 开启界面
    public void Open(HeroThrone heroThrone) {
        // Every later method reads mHeroThrone, so it must be set before InitHeroList and
        // UpdateBloodButton run; only UpdateHealthButton guards against it being null.
        mHeroThrone = heroThrone;

        // 初始化角色列表
        InitHeroList();
        LabelHeroPieceNumber.text = GameApp.GameWorld.PlayerTown.HeroPiece.ToString();

        // 更新按钮
        UpdateBloodButton();

        // All three toggles are cleared first and exactly one is turned back on: Blood maps to
        // Toggle1, Attack to Toggle2, and any other attribute type falls through to Toggle3.
        if (NGController.mIsNGing) {
            EHeroAttributeType attributeType = GameApp.msInstance.GetNGController().mHeroAttributeType;
            Toggle2.Set(false);
            Toggle3.Set(false);
            Toggle1.Set(false);
            if (attributeType == EHeroAttributeType.Blood) {
                Toggle1.Set(true);
            } else if (attributeType == EHeroAttributeType.Attack) {
                Toggle2.Set(true);
            } else {
                Toggle3.Set(true);
            }
        }

        // Runs last so that icons built or re-initialised above start with their buttons hidden.
        HiddenAll();
    }

    // 更新数据
    public void PresentData(float elapsed) {
        // The elapsed time is ignored; the heal button is rechecked on every call because the
        // station hero's HP and the crystal cost of its remaining heal time can change while the
        // panel is open.
        UpdateHealthButton();
    }

    // 刷新界面
    public void RefreshHeroIcon(EHeroType type) {
        // 刷新角色列表
        if (mHeroIcons.ContainsKey(type))
            mHeroIcons[type].InitStar();
        // 刷新上阵待办
        StationHeroIcon.InitStar();
    }

    #region 内部接口

    // 隐藏所有的按钮
    void HiddenAll() {
        // mHeroIcons stays null until InitHeroList first builds the list, so before then this does
        // nothing.
        if (mHeroIcons != null) {
            foreach (HeroThroneIcon icon in mHeroIcons.Values)
                icon.HiddenButtons();
        }
    }

    // 初始化角色列表
    void InitHeroList() {
        // 现在的实现是保留原来的列表，只是刷新头像
        // 这种做法虽然脏，但最方便
        if (mHeroIcons == null) {
            // First build only: the dictionary is created here and filled with one cloned icon per
            // hero, and every later call takes the else branch.
            mHeroIcons = new Dictionary<EHeroType, HeroThroneIcon>();

            //将角色列表中没有被拥有的角色屏蔽掉
            HeroIconBloodModel.gameObject.SetActive(false);
            // The three templates stay hidden; only their clones are shown.
            HeroIconAttackModel.gameObject.SetActive(false);
            HeroIconSupportModel.gameObject.SetActive(false);

            // 遍历生成角色头像
            List<Hero> allHeros = mHeroThrone.mTown.GetAllHero();

            // With no station hero the station icon is hidden but still initialised in station
            // mode with a null hero.
            if (mHeroThrone.mStationHero == null) {
                ObjNoHero.gameObject.SetActive(true);
                StationHeroIcon.gameObject.SetActive(false);
                StationHeroIcon.InitHero(mHeroThrone, null, true);
            } else {
                ObjNoHero.gameObject.SetActive(false);
                StationHeroIcon.gameObject.SetActive(true);
            }

            // Plain assignment replaces any earlier handler on the station icon; the per-hero
            // icons below are fresh clones, so += on them adds a single handler each.
            StationHeroIcon.OnStationHero = OnStationHero;

            // GetAllHero gives the full roster, which is why the count label later shows
            // Heroes.Count over allHeros.Count.
            foreach (Hero hero in allHeros) {
                // 站场的角色处理下
                if (mHeroThrone.mStationHero == hero) {
                    StationHeroIcon.InitHero(mHeroThrone, hero, true);
                }
                HeroThroneIcon iconModel = null;

                // 选择合适的角色头像模板
                if (hero.mMonsterTemplate.ExtendTemplate.HeroStage == 1) {
                    iconModel = HeroIconBloodModel;
                } else if (hero.mMonsterTemplate.ExtendTemplate.HeroStage == 2) {
                    iconModel = HeroIconAttackModel;
                } else if (hero.mMonsterTemplate.ExtendTemplate.HeroStage == 3) {
                    iconModel = HeroIconSupportModel;
                }

                // 生成角色头像
                HeroThroneIcon icon = (HeroThroneIcon)GameObject.Instantiate(iconModel, iconModel.transform.position, Quaternion.identity);
                // Instantiate copies the template's world position; reparenting and copying
                // localScale then keep the clone sized like its template under the same parent.
                icon.transform.parent = iconModel.transform.parent;
                icon.transform.localScale = iconModel.transform.localScale;
                icon.gameObject.SetActive(true);
                // Appends the stage and the type padded to two digits, e.g. stage 2 and type 7 add
                // the suffix 207, so each clone name differs by stage and type.
                icon.name += hero.mMonsterTemplate.ExtendTemplate.HeroStage + ((int)hero.mMonsterTemplate.HeroType).ToString().PadLeft(2, '0');

                // 显示头像数据
                icon.InitHero(mHeroThrone, hero);
                // Each clone reports recruit clicks to OnRecuitHero and station changes to
                // OnStationHero, which rebuilds this list.
                icon.ActionRecruitHero = OnRecuitHero;
                icon.OnStationHero += OnStationHero;

                // 注册事件
                mHeroIcons.Add(hero.mMonsterTemplate.HeroType, icon);
            }

            // 显示拥有的角色数目
            HeroNumberLabel.text = mHeroThrone.mTown.Heroes.Count + "/" + allHeros.Count;
        } else {
            // Later opens keep the existing clones and only re-initialise them, iterating just the
            // hero types already in mHeroIcons.
            UpdateHeroes();
        }

        // All three grids are repositioned on both paths so the clones laid out or re-initialised
        // above are arranged.
        GridBloodHeroes.Reposition();
        GridAttackHeroes.Reposition();
        GridSupportHeroes.Reposition();
    }

    /// <summary>
    /// Re-initialises each existing icon against the town's current hero set: an owned hero is
    /// passed as stored, otherwise a new Hero built from the type alone is passed.
    /// </summary>
    void UpdateHeroes() {
        if (mHeroThrone.mStationHero == null) {
            ObjNoHero.gameObject.SetActive(true);
            StationHeroIcon.gameObject.SetActive(false);
        } else {
            ObjNoHero.gameObject.SetActive(false);
            StationHeroIcon.gameObject.SetActive(true);
        }

        foreach(EHeroType heroType in mHeroIcons.Keys) {
            Hero hero;
            if (mHeroThrone.mTown.Heroes.ContainsKey(heroType)) {
                hero = mHeroThrone.mTown.Heroes[heroType];
                // Reference comparison: the station icon is refreshed only when the station hero
                // is the very object stored in Heroes.
                if (mHeroThrone.mStationHero == hero) {
                    StationHeroIcon.InitHero(mHeroThrone, hero, true);
                }
            } else {
                hero = new Hero(heroType);
            }
            mHeroIcons[heroType].InitHero(mHeroThrone, hero);
        }

        // Recomputed here because ownership can change between opens, e.g. 5 owned out of 12 in
        // the roster shows 5/12.
        HeroNumberLabel.text = mHeroThrone.mTown.Heroes.Count + "/" + mHeroThrone.mTown.GetAllHero().Count;
    }
    // 刷新站场的角色按钮
    void UpdateStationButton() {
        UpdateBloodButton();
        UpdateHealthButton();
    }
    // 刷新吸血按钮
    void UpdateBloodButton() {
        // The blood button shows only when Spirit is above zero and a hero is stationed.
        ButtonBlood.gameObject.SetActive(GameApp.GameWorld.PlayerTown.Spirit > 0 && mHeroThrone.mStationHero != null);
        LabelBloodNumber.text = GameApp.GameWorld.PlayerTown.Spirit.ToString();
    }

    void UpdateHealthButton() {
        if (mHeroThrone != null && mHeroThrone.mStationHero != null) {
            // mHpLife is read as a fraction where 1.0 or above means fully healed, which hides the
            // button; otherwise the label shows the crystal cost that GameWorld.TimeCostCrystal
            // gives for the remaining heal time.
            if (mHeroThrone.mStationHero.mHpLife >= 1.0f) {
                ButtonHealth.gameObject.SetActive(false);
            } else {
                ButtonHealth.gameObject.SetActive(true);
                LabelHealthCostCrystal.text = GameWorld.TimeCostCrystal(mHeroThrone.mStationHero.GetHealTimeLeft(), false, 1).ToString();
            }
        } else {
            ButtonHealth.gameObject.SetActive(false);
        }
    }

    #endregion

    #region 回调方法
    // 上场/下场角色时调用
    void OnStationHero() {
        // Order matters: the icon list is rebuilt first so the station icon reflects the new hero,
        // then the build panel is reopened and the blood and heal buttons are refreshed against
        // the new mStationHero.
        InitHeroList();
        GameApp.GameGui.ReOpen(EUiPanel.BuildFunction);
        UpdateStationButton();
    }
    // 点击角色头像时调用
    void OnRecuitHero(Hero hero) {
        // The hero piece count is refreshed before the GetHero panel opens with the clicked hero.
        LabelHeroPieceNumber.text = GameApp.GameWorld.PlayerTown.HeroPiece.ToString();
        GameApp.GameGui.OpenUI(EUiPanel.GetHero, null, hero);
    }
    // 召唤英雄界面
    void OnClickSummon() {
        // Requests summon animation info, then closes battle prepare; this panel does not close
        // itself here.
        GameApp.HeroSystem.QuerySummonAnimationInfo();
        GameApp.GameWorld.CloseBattlePrepare();
    }
    // 英雄技能界面
    void OnclickSkillList() {
        XTable xTable = new XTable();
        // The skill list panel is opened with an XTable whose Id is 0.
        xTable["Id"] = 0;
        GameApp.GameGui.OpenUI(EUiPanel.SkillList, xTable);
    }

    void OnClickBlood() {
        // Spirit is spent only in the yes callback of the confirm window; Open then runs again so
        // counts, toggles and buttons reflect the change.
        GameApp.GameGui.OpenUI(EUiPanel.WindowUseHeroBlood, null, new OnClickYes(delegate {
            mHeroThrone.mStationHero.UseSprite();
            Open(mHeroThrone);
        }));
    }

    void OnClickHealth() {
        // Reachable only while the button is visible, which UpdateHealthButton limits to a
        // stationed hero below full HP.
        mHeroThrone.mStationHero.HealthHero();
    }

    #endregion

    #region 数据成员
    // 英雄王座实例
    HeroThrone mHeroThrone;

    // 头像控制实例
    Dictionary<EHeroType, HeroThroneIcon> mHeroIcons;

    // “召唤英雄”按钮
    public UIButton ButtonSummon;
    // 英雄技能列表按钮
    public UIButton ButtonSkillList;

    // 显示拥有的英雄碎片数
    public UILabel LabelHeroPieceNumber;
    // 显示拥有英雄数目
    public UILabel HeroNumberLabel;

    // 显示没有英雄上场
    public GameObject ObjNoHero;
    // 站场的英雄头像
    public HeroThroneIcon StationHeroIcon;

    // 血脉 分类
    public UIGrid GridBloodHeroes;
    // 血脉 英雄头像
    public HeroThroneIcon HeroIconBloodModel;

    // 攻击 分类
    public UIGrid GridAttackHeroes;
    // 攻击 英雄头像
    public HeroThroneIcon HeroIconAttackModel;

    // 辅助 分类
    public UIGrid GridSupportHeroes;
    // 辅助 英雄头像
    public HeroThroneIcon HeroIconSupportModel;

    // 血脉 toggle
    public UIToggle Toggle1;
    // 攻击 toggle
    public UIToggle Toggle2;
    // 辅助 toggle
    public UIToggle Toggle3;

    //使用英雄血脉的按钮
    public UIButton ButtonBlood;
    /// <summary>
    /// Shows the town's Spirit, set in UpdateBloodButton.
    /// </summary>
    public UILabel LabelBloodNumber;

    /// <summary>
    /// Visible only for a stationed hero below full HP; see UpdateHealthButton.
    /// </summary>
    public UIButton ButtonHealth;
    /// <summary>
    /// Crystal price of the remaining heal time, refreshed on each PresentData call.
    /// </summary>
    public UILabel LabelHealthCostCrystal;
    #endregion

}
