// Stand-in for NGUI's UIGrid: lays its children out in cells of a fixed size, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    [System.NonSerialized] protected bool mReposition;
    [System.NonSerialized] protected bool mStarted;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    /// <summary>The children that take part: active ones unless hideInactive is off, sorted as asked.</summary>
    public List<Transform> GetChildList()
    {
        return ChildList(hideInactive, (int)sorting, onCustomSort);
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public int GetIndex(Transform trans) { return GetChildList().IndexOf(trans); }

    public void AddChild(Transform trans) { if (trans != null) { trans.parent = transform; Reposition(); } }
    public void AddChild(Transform trans, bool sort) { AddChild(trans); }
    public bool RemoveChild(Transform t) { if (t == null || t.parent != transform) return false; t.parent = null; Reposition(); return true; }

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (mReposition) Reposition();
    }

    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0;
        // NGUI also offsets the layout by pivot, springs children into place when animateSmoothly
        // is set, and constrains them to the panel when keepWithinPanel is set. This stub ignores
        // all three.
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            Vector3 pos = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (arrangement == Arrangement.CellSnap)
            {
                Vector3 p = t.localPosition;
                pos = new Vector3(cellWidth > 0f ? Mathf.Round(p.x / cellWidth) * cellWidth : p.x, cellHeight > 0f ? Mathf.Round(p.y / cellHeight) * cellHeight : p.y, z);
            }
            t.localPosition = pos;
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (onReposition != null) onReposition();
    }

    /// <summary>
    /// Empty here, unlike NGUI, which moves the grid's contents back inside its panel.
    /// </summary>
    public void ConstrainWithinPanel() { }
}
