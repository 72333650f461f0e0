// Stand-in for NGUI's NGUITools: helpers for UI objects (children, activation, layers, depth, parents).
using UnityEngine;

public static class NGUITools
{
    /// <summary>The screen size in pixels.</summary>
    public static Vector2 screenSize
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    /// <summary>A copy of prefab (named as Instantiate names it) made a child of parent, at its origin with unit scale, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Activates or deactivates go. When activating, if none of go's children is active they are all
    /// activated too (down the hierarchy), as NGUI does for objects saved in the older all-inactive way.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        int count = t.childCount;
        for (int i = 0; i < count; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf) return;
        }
        for (int i = 0; i < count; i++) Activate(t.GetChild(i));
    }

    /// <summary>True if the component is enabled and its object is active in the hierarchy.</summary>
    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    /// <summary>Puts go and everything below it on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>The first T on go or on one of its parents.</summary>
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

    /// <summary>The T on go, added if it has none.</summary>
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    /// <summary>The topmost object of go's hierarchy.</summary>
    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    /// <summary>
    /// Draws go above the rest: raises the depth of the panels under go by 1000, or, when there are
    /// no panels under it, the depth of its widgets.
    /// </summary>
    public static void BringForward(GameObject go)
    {
        if (go == null) return;
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length > 0)
        {
            for (int i = 0; i < panels.Length; i++) panels[i].depth += 1000;
            return;
        }
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++) widgets[i].depth += 1000;
    }
}
