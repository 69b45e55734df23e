using UnityEngine;

/// <summary>
/// Helpers for walking the scene hierarchy.
/// </summary>
public static class XUtility
{
    /// <summary>
    /// Finds the first descendant of parent named name, the direct children first, inactive ones included
    /// (panels start inactive). Returns null when parent is null or nothing matches.
    /// </summary>
    public static GameObject FindGameObjectInChildrenRecursively(GameObject parent, string name)
    {
        if (parent == null)
        {
            return null;
        }

        // The direct children come first, so a panel is found before a part of another panel that
        // bears its name.
        Transform transform = parent.transform;
        Transform direct = transform.Find(name);
        if (direct != null)
        {
            return direct.gameObject;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject found = FindGameObjectInChildrenRecursively(transform.GetChild(i).gameObject, name);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    /// <summary>
    /// Shows or hides an object by turning on or off every renderer in it and its children,
    /// leaving the objects themselves (and their scripts) active.
    /// </summary>
    public static void SetVisibleRecursively(GameObject obj, bool visible)
    {
        if (obj == null)
        {
            return;
        }

        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = visible;
        }
    }
}
