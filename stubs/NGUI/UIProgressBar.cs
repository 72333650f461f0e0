// Stand-in for NGUI's UIProgressBar: a 0..1 value shown by a foreground widget over a background widget.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;

    public UIWidget backgroundWidget
    {
        get { return mBG; }
    }

    public UIWidget foregroundWidget
    {
        get { return mFG; }
    }

    /// <summary>The bar's value, kept within 0..1.</summary>
    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
