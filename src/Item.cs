using System;
using System.Collections.Generic;

/// <summary>
/// One item and how many of it, as a pack or a welfare offer lists it. mTemplate is null for an
/// id that ClientItemTemplate does not hold.
/// </summary>
public class Item
{
    public ClientItemTemplate mTemplate;

    public int mCount;

    public Item(int id, int count)
    {
        mTemplate = ClientItemTemplate.GetTemplate(id);
        mCount = count;
    }

    /// <summary>
    /// Reads reward text, "id,count;id,count", into items in order. Blank text gives an empty list;
    /// a pair that is not two integers throws.
    /// </summary>
    public static List<Item> LoadItemByString(string text)
    {
        List<Item> items = new List<Item>();
        if (string.IsNullOrEmpty(text))
        {
            return items;
        }
        foreach (string pair in text.Split(';'))
        {
            if (pair.Trim().Length == 0)
            {
                continue;
            }
            string[] parts = pair.Split(',');
            items.Add(new Item(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim())));
        }
        return items;
    }
}
