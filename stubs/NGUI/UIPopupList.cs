// Stand-in for NGUI's UIPopupList: a drop-down of strings; choosing is setting value (runs onChange).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a string list and a selected value whose setter updates the label and runs onChange.
/// </summary>
public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UIAtlas atlas;
    public UIFont bitmapFont;
    public int fontSize = 16;
    public UILabel textLabel;
    public bool isLocalized;

    [SerializeField] string mSelectedItem;

    public bool isOpen { get { return false; } }

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (textLabel != null) textLabel.text = isLocalized ? Localization.Get(value) : value;
            UIPopupList previous = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = previous; }
        }
    }

    public object data
    {
        get
        {
            int index = items.IndexOf(mSelectedItem);
            return index >= 0 && index < itemData.Count ? itemData[index] : null;
        }
    }

    public void Clear() { items.Clear(); itemData.Clear(); }
    public void AddItem(string text) { items.Add(text); itemData.Add(null); }
    public void AddItem(string text, object data) { items.Add(text); itemData.Add(data); }

    public void RemoveItem(string text)
    {
        int index = items.IndexOf(text);
        if (index < 0) return;
        items.RemoveAt(index);
        if (index < itemData.Count) itemData.RemoveAt(index);
    }

    /// <summary>
    /// Empty here, as is Close, and isOpen stays false; NGUI's Show opens the list.
    /// </summary>
    public void Show() { }
    public void Close() { }
}
