// Stand-in for NGUI's UITable: lays its children out in columns sized by their widgets, top to bottom.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places children in columns, each as wide as its widest cell, with each row as tall as its
/// tallest cell and padding around every cell.
/// </summary>
public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public delegate void OnReposition();

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    [System.NonSerialized] protected bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        return ChildList(hideInactive, (int)sorting, onCustomSort);
    }

    static Vector2 SizeOf(Transform t)
    {
        UIWidget w = t.GetComponent<UIWidget>();
        if (w != null) return new Vector2(w.width, w.height);
        w = t.GetComponentInChildren<UIWidget>(true);
        return w != null ? new Vector2(w.width, w.height) : Vector2.zero;
    }

    void Start() { Reposition(); }

    void LateUpdate()
    {
        if (mReposition) Reposition();
    }

    /// <summary>Columns (0 = one row) as wide as their widest cell, rows as tall as their tallest, plus padding.</summary>
    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = list.Count == 0 ? 0 : (list.Count + cols - 1) / cols;
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            Vector2 s = SizeOf(list[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], s.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], s.y);
        }
        float sign = direction == Direction.Down ? -1f : 1f;
        for (int i = 0; i < list.Count; i++)
        {
            int c = i % cols, r = i / cols;
            float x = padding.x;
            for (int k = 0; k < c; k++) x += colWidth[k] + padding.x * 2f;
            float y = padding.y;
            for (int k = 0; k < r; k++) y += rowHeight[k] + padding.y * 2f;
            Transform t = list[i];
            // Only the origin is placed here; pivot, cellAlignment and keepWithinPanel are not
            // used, unlike NGUI.
            t.localPosition = new Vector3(x, sign * y, t.localPosition.z);
        }
        if (onReposition != null) onReposition();
    }
}
