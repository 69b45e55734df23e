/*
 * Shows one reward as an icon and an amount, and reads the reward's Type either as an item
 * template id or as a currency type.
 */
using UnityEngine;


public class GuildRewardResource : MonoBehaviour
{
    public UISprite ResourceIcon;
    public UILabel Num;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
	
    }

    public void Init(LordWarReward lwr, bool idWasItemId = false)
    {
        // Types above 10000, or any type when idWasItemId is true, are item ids; these take their
        // icon and atlas from the item template. Type 10001 goes to this branch, while Type 3 uses
        // the sprite named after ECurrencyType value 3 in the current atlas.
        if (idWasItemId || lwr.Type >10000)
        {
            ClientItemTemplate itemTemplate = ClientItemTemplate.GetTemplate(lwr.Type);
            ResourceIcon.spriteName = itemTemplate.SmallIcon;
            ResourceIcon.atlas = itemTemplate.Atlas;
            Num.text = lwr.Num.ToString();
        }
        else
        {
            ResourceIcon.spriteName = ((ECurrencyType)lwr.Type).ToString();
            Num.text = lwr.Num.ToString();
        }
    }
}
