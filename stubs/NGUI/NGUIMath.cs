// Stand-in for NGUI's NGUIMath: UI maths helpers.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// The point of the UI that shows what worldCam sees at worldPos, in the local space of
    /// relativeTo's parent (so it can be used as relativeTo.localPosition).
    /// </summary>
    public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
    {
        Vector3 viewport = worldCam.WorldToViewportPoint(worldPos);
        Vector3 uiWorld = uiCam.ViewportToWorldPoint(viewport);
        if (relativeTo == null || relativeTo.parent == null) return uiWorld;
        return relativeTo.parent.InverseTransformPoint(uiWorld);
    }
}
