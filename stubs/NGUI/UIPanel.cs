// Stand-in for NGUI's UIPanel: groups widgets; holds alpha, depth, clip region and render-queue settings.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
    }

    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>Clip region: x, y = centre offset, z = width, w = height.</summary>
    public Vector4 clipRange
    {
        // No setter here; NGUI's clipRange can be assigned.
        get { return mClipRange; }
    }
}
