// Stand-in for NGUI's UIRect: the common base of widgets and panels (alpha, the parent rectangle).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>Alpha of this rectangle (widget colour alpha or panel alpha).</summary>
    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect above this one in the hierarchy (not this object itself), or null.</summary>
    public UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            return t != null ? NGUITools.FindInParents<UIRect>(t.gameObject) : null;
        }
    }
}
