// Stand-in for NGUI's NGUITools: helpers for activating, creating, finding and destroying UI objects.
using System.Text;
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume = 1f;

    public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

    /// <summary>
    /// These stubs play nothing and return null; NGUI plays the clip on an AudioSource and returns
    /// that source.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip) { return null; }
    public static AudioSource PlaySound(AudioClip clip, float volume) { return null; }
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }

    /// <summary>Inclusive of both ends.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }

    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return "";
        StringBuilder path = new StringBuilder(obj.name);
        for (Transform t = obj.transform.parent; t != null; t = t.parent) path.Insert(0, t.name + "/");
        return path.ToString();
    }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static void SetActiveSelf(GameObject go, bool state) { go.SetActive(state); }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    /// <summary>
    /// Activates or deactivates. In compatibility mode, activating an object none of whose children
    /// is active also activates all its children.
    /// </summary>
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null) return;
        if (state)
        {
            Activate(go.transform, compatibilityMode);
            CallCreatePanel(go.transform);
        }
        else go.SetActive(false);
    }

    static void Activate(Transform t, bool compatibilityMode)
    {
        t.gameObject.SetActive(true);
        if (!compatibilityMode) return;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i), true);
    }

    /// <summary>
    /// Empty in this stub; NGUI has each widget under t find or create its panel here.
    /// </summary>
    static void CallCreatePanel(Transform t) { }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        if (state)
        {
            for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i), true);
        }
        else
        {
            for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(false);
        }
    }

    public static GameObject AddChild(GameObject parent) { return AddChild(parent, true); }

    public static GameObject AddChild(GameObject parent, bool undo)
    {
        // The undo flag is ignored here; in the editor outside play mode NGUI registers the new
        // object with Undo.
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A copy of the prefab under the parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null
            ? (GameObject)Object.Instantiate(prefab, parent.transform, false)
            : (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        // Named with the full type name here, while NGUI strips a leading UI, so a UISprite child
        // is called Sprite there and UISprite here.
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    public static T AddChild<T>(GameObject parent, bool undo) where T : Component { return AddChild<T>(parent); }

    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        return widget;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    /// <summary>Detaches a GameObject from its parent at once, then destroys it at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
        // This stub always uses Object.Destroy, even outside play mode, where NGUI calls
        // DestroyImmediate instead.
        if (!obj) return;
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj) Object.DestroyImmediate(obj);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? FindInParents<T>(trans.gameObject) : null;
    }

    public static GameObject GetRoot(GameObject go)
    {
        return go != null ? go.transform.root.gameObject : null;
    }

    public static bool IsChild(Transform parent, Transform child)
    {
        return parent != null && child != null && child.IsChildOf(parent);
    }

    public static int CalculateNextDepth(GameObject go)
    {
        if (go == null) return 0;
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    public static int CalculateRaycastDepth(GameObject go)
    {
        UIWidget w = go != null ? go.GetComponent<UIWidget>() : null;
        return w != null ? w.depth : 0;
    }

    /// <summary>Shifts the depth of a panel (and its children's), or of the widgets under go; 1 for panels, 2 for widgets, 0 for neither.</summary>
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null) return 0;
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel != null)
        {
            foreach (UIPanel p in go.GetComponentsInChildren<UIPanel>(true)) p.depth += adjustment;
            return 1;
        }
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget w in widgets) w.depth += adjustment;
        return widgets.Length > 0 ? 2 : 0;
    }

    public static void BringForward(GameObject go) { AdjustDepth(go, 1000); }
    public static void PushBack(GameObject go) { AdjustDepth(go, -1000); }

    public static void MarkParentAsChanged(GameObject go)
    {
        if (go == null) return;
        foreach (UIRect r in go.GetComponentsInChildren<UIRect>(true)) r.ParentHasChanged();
    }

    /// <summary>
    /// These do nothing in this stub; NGUI renumbers depths, builds draw calls at once, or marks
    /// the object dirty in the editor.
    /// </summary>
    public static void NormalizeDepths() { }
    public static void NormalizeWidgetDepths() { }
    public static void NormalizePanelDepths() { }
    public static void ImmediatelyCreateDrawCalls(GameObject root) { }
    public static void SetDirty(Object obj) { }

    public static void Broadcast(string funcName)
    {
        foreach (GameObject root in Scene.Roots.ToArray())
            if (root) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }

    public static void Broadcast(string funcName, object param)
    {
        foreach (GameObject root in Scene.Roots.ToArray())
            if (root) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
    }
}
