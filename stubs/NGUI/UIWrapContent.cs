// Stand-in for NGUI's UIWrapContent: lays out a scroll view's items a fixed size apart and asks the game to fill each one.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public bool cullContent = true;
    public int minIndex;
    public int maxIndex;
    public bool hideInactive;
    public OnInitializeItem onInitializeItem;

    [System.NonSerialized] protected List<Transform> mChildren = new List<Transform>();

    bool Horizontal
    {
        get
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            return sv == null || sv.movement != UIScrollView.Movement.Vertical;
        }
    }

    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
    }

    [ContextMenu("Sort Based on Scroll Movement")]
    public virtual void SortBasedOnScrollMovement()
    {
        mChildren.Clear();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeInHierarchy) mChildren.Add(t);
        if (Horizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        ResetChildPositions();
    }

    [ContextMenu("Sort Alphabetically")]
    public virtual void SortAlphabetically()
    {
        mChildren.Clear();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeInHierarchy) mChildren.Add(t);
        mChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        ResetChildPositions();
    }

    protected virtual void ResetChildPositions()
    {
        bool horizontal = Horizontal;
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
    }

    /// <summary>
    /// WrapContent does nothing here, so items never move as the view scrolls and cullContent,
    /// minIndex and maxIndex have no effect, unlike NGUI, which moves items to the other end and
    /// refills them.
    /// </summary>
    public virtual void WrapContent() { }

    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem == null) return;
        int realIndex = Horizontal ? Mathf.RoundToInt(item.localPosition.x / itemSize) : Mathf.RoundToInt(item.localPosition.y / itemSize);
        onInitializeItem(item.gameObject, index, realIndex);
    }
}
