/*
 * Shows one building type in the formation view: how many buildings it has, their level, and the
 * facility's sprite and name.
 */
using UnityEngine;


public class FormationBuildingIcon : MonoBehaviour
{
    public UIButton ButtonBuilding;
    public UISprite SpriteIcon;
    public UILocalize LocalizeName;
    public UILabel LabelNumber;
    public UILabel LabelLevel;
    public void Init(BuildingClass buildingClass)
    {

        LabelNumber.text = buildingClass.bids.Count.ToString();
        LabelLevel.text = buildingClass.level.ToString();
        // Staircases have no BuildTemplate entry lookup here: they use a fixed sprite and key,
        // hide the level, and return before the template lookups.
        if (buildingClass.type == EBuildingType.Staircase)
        {
            SpriteIcon.spriteName = "Staircase";
            LocalizeName.SetKey("Staircase");
            LabelLevel.gameObject.SetActive(false);
            return;
        }

        BuildTemplate buildTemplate = BuildTemplate.BuildDic[buildingClass.type];
        FacilityTemplate facilityTemplate = FacilityTemplate.GetTemplate(buildTemplate.Building);
        SpriteIcon.spriteName = facilityTemplate.Face;
        // The name is taken from the second entry of the facility's Names.
        LocalizeName.SetKey(facilityTemplate.Names[1]);
        LabelLevel.gameObject.SetActive(true);
    }

    public void SetCount(int count)
    {
        LabelNumber.text = count.ToString();
    }
}
