/*
 * Shows one technology icon with its sprite and level. It greys the atlas when the tech is locked
 * and shows the pre-choice toggle and the chosen marker on request.
 */
using UnityEngine;

public class WeaponIcon : MonoBehaviour
{
    public int mTechType;

    public UIToggle ToggleIcon;
    public UILabel LabelLevel;
    public UISprite SpriteTechIcon;
    public GameObject ObjChosed;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitIcon(TechTemplate techTemplate, bool locked, bool isDefaultIcon)
    {
        // The tech type is kept so callers can tell which tech this icon stands for.
        mTechType = techTemplate.TechType;

        SpriteTechIcon.atlas = techTemplate.AtlasIcon;
        SpriteTechIcon.spriteName = techTemplate.Icon;
        LabelLevel.text = techTemplate.Level.ToString();

        // The level label is hidden for default icons and for level 0.
        LabelLevel.gameObject.SetActive(!isDefaultIcon && techTemplate.Level > 0);

        if (locked)
        {
            SpriteTechIcon.atlas = GameGui.AtlasToGray(SpriteTechIcon.atlas);
        }
    }

    public void SetPreChoise(bool preChoise)
    {
        ToggleIcon.Set(preChoise);
    }

    public void SetChoised(bool choised)
    {
        ObjChosed.SetActive(choised);
    }
}
