// Stand-in for NGUI's UIWidget: a drawable rectangle holding colour, alpha, size and depth.
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>Snaps the widget to whole pixels: rounds its local position and makes its scale unit-sized.</summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = transform;
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), (float)System.Math.Round(p.z));
        Vector3 s = t.localScale;
        t.localScale = new Vector3(s.x < 0f ? -1f : 1f, s.y < 0f ? -1f : 1f, 1f);
    }
}
