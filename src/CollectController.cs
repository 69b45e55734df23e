using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collect buttons over the player's mines: one over each mine that holds output, showing
/// how much; a click collects it into the stores. It rides over the town under the main menu and
/// leaves the active panel to it.
/// </summary>
public class CollectController : GuiController
{
    // The collect button, with its LabelValue label, copied for each mine.
    public GameObject Item;

    private readonly Dictionary<Mine, GameObject> mItems = new Dictionary<Mine, GameObject>();

    public CollectController()
    {
        mUpdateTime = 1f;
    }

    public override void PresentData(float elapsed)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        bool show = town != null && GameApp.GameWorld.CurrentTown == town;
        // The buttons of mines of an earlier town go.
        foreach (Mine old in new List<Mine>(mItems.Keys))
        {
            if (town == null || town.GetFacilityByID(old.FacilityId) != old)
            {
                Object.Destroy(mItems[old]);
                mItems.Remove(old);
            }
        }
        if (town != null)
        {
            foreach (Mine mine in town.Mines)
            {
                GameObject item = ItemOf(mine);
                int product = mine.GetProduct();
                item.SetActive(show && product > 0 && mine.GameObject != null);
                item.transform.Find("LabelValue").GetComponent<UILabel>().text = product.ToString();
            }
        }
    }

    private GameObject ItemOf(Mine mine)
    {
        GameObject item;
        if (!mItems.TryGetValue(mine, out item))
        {
            item = (GameObject)Object.Instantiate(Item);
            item.name = "Collect_" + mine.FacilityId;
            item.transform.parent = transform;
            mItems[mine] = item;
            item.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => OnClickCollect(mine)));
            if (mine.GameObject != null)
            {
                FollowTarget follow = item.GetComponent<FollowTarget>();
                follow.mFollow = item;
                follow.StartFollowTarget(mine.GameObject.transform);
            }
        }
        return item;
    }

    private void OnClickCollect(Mine mine)
    {
        GameApp.GameWorld.PlayerTown.CollectMine(mine);
        PresentData(0f);
    }
}
