using UnityEngine;

/// <summary>
/// An item's icon with its count, and an optional tag line (a discount, for example).
/// </summary>
public class ClientItemIcon : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel LabelCount;
    public UILabel LabelTag;

    public Item mItem;

    /// <summary>
    /// A null or empty tag hides the tag line.
    /// </summary>
    public void Init(Item item, string tag)
    {
        mItem = item;
        if (item.mTemplate != null)
        {
            IconSprite.atlas = item.mTemplate.Atlas;
            IconSprite.spriteName = item.mTemplate.SmallIcon;
        }
        LabelCount.text = item.mCount.ToString();

        bool hasTag = !string.IsNullOrEmpty(tag);
        LabelTag.gameObject.SetActive(hasTag);
        LabelTag.text = hasTag ? tag : string.Empty;
    }
}
