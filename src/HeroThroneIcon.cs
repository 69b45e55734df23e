using System;
using UnityEngine;

/// <summary>
/// One hero's icon on the hero throne screen: face, level and stars, owned or not, and the
/// buttons to field the hero on the throne (or take it off) and to recruit it.
/// </summary>
public class HeroThroneIcon : MonoBehaviour
{
    public UISprite SpriteFace;
    public UILabel LabelLevel;
    public UISprite[] Stars;
    public GameObject ObjUnowned;
    public GameObject ObjStation;
    public UIButton ButtonIcon;
    public UIButton ButtonStation;
    public UIButton ButtonRecruit;

    public Action<Hero> ActionRecruitHero;
    public Action OnStationHero;

    private HeroThrone mHeroThrone;
    private Hero mHero;
    private bool mIsStationIcon;

    public Hero Hero
    {
        get { return mHero; }
    }

    void Start()
    {
        if (ButtonIcon != null)
        {
            ButtonIcon.onClick.Add(new EventDelegate(OnClickIcon));
        }
        if (ButtonStation != null)
        {
            ButtonStation.onClick.Add(new EventDelegate(OnClickStation));
        }
        if (ButtonRecruit != null)
        {
            ButtonRecruit.onClick.Add(new EventDelegate(OnClickRecruit));
        }
    }

    /// <summary>
    /// Shows the hero (null for an empty station slot).
    /// </summary>
    public void InitHero(HeroThrone heroThrone, Hero hero, bool isStationIcon = false)
    {
        mHeroThrone = heroThrone;
        mHero = hero;
        mIsStationIcon = isStationIcon;
        InitStar();
    }

    /// <summary>
    /// Refreshes face, level, stars and the owned and fielded marks.
    /// </summary>
    public void InitStar()
    {
        bool owned = IsOwned();
        if (mHero != null && mHero.mMonsterTemplate != null)
        {
            if (SpriteFace != null && mHero.mMonsterTemplate.ExtendTemplate != null)
            {
                SpriteFace.spriteName = mHero.mMonsterTemplate.ExtendTemplate.Face;
            }
            if (LabelLevel != null)
            {
                LabelLevel.text = mHero.mMonsterTemplate.Level.ToString();
            }
        }
        if (Stars != null)
        {
            int level = mHero != null && mHero.mMonsterTemplate != null ? mHero.mMonsterTemplate.Level : 0;
            for (int i = 0; i < Stars.Length; i++)
            {
                if (Stars[i] != null)
                {
                    Stars[i].gameObject.SetActive(owned && i < level);
                }
            }
        }
        if (ObjUnowned != null)
        {
            ObjUnowned.SetActive(mHero != null && !owned);
        }
        if (ObjStation != null)
        {
            ObjStation.SetActive(mHeroThrone != null && mHero != null && mHeroThrone.mStationHero == mHero);
        }
    }

    private bool IsOwned()
    {
        if (mHero == null || mHero.mMonsterTemplate == null || mHeroThrone == null || mHeroThrone.mTown == null)
        {
            return false;
        }
        Hero owned;
        return mHeroThrone.mTown.Heroes.TryGetValue(mHero.mMonsterTemplate.HeroType, out owned) && owned == mHero;
    }

    public void HiddenButtons()
    {
        if (ButtonStation != null)
        {
            ButtonStation.gameObject.SetActive(false);
        }
        if (ButtonRecruit != null)
        {
            ButtonRecruit.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An owned hero offers to be fielded (or taken off); an unowned one to be recruited.
    /// </summary>
    void OnClickIcon()
    {
        bool owned = IsOwned();
        if (ButtonStation != null)
        {
            ButtonStation.gameObject.SetActive(owned || (mIsStationIcon && mHero != null));
        }
        if (ButtonRecruit != null)
        {
            ButtonRecruit.gameObject.SetActive(mHero != null && !owned);
        }
    }

    /// <summary>
    /// Fields the hero on the throne, or takes it off when it is already there.
    /// </summary>
    void OnClickStation()
    {
        if (mHeroThrone == null || mHero == null)
        {
            return;
        }
        mHeroThrone.mStationHero = mHeroThrone.mStationHero == mHero ? null : mHero;
        HiddenButtons();
        if (OnStationHero != null)
        {
            OnStationHero();
        }
    }

    void OnClickRecruit()
    {
        HiddenButtons();
        if (ActionRecruitHero != null)
        {
            ActionRecruitHero(mHero);
        }
    }
}
