// Stand-in for NGUI's UIWidgetContainer: the base of scripts that hold widgets (buttons, toggles, grids).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
    /// <summary>
    /// The children that take part (active ones unless hideInactive is off), sorted by the
    /// container's sorting: None, Alphabetic, Horizontal, Vertical or Custom, in that order.
    /// </summary>
    protected List<Transform> ChildList(bool hideInactive, int sorting, System.Comparison<Transform> custom)
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        if (sorting == 1) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == 2) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == 3) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == 4 && custom != null) list.Sort(custom);
        return list;
    }
}
