// Stand-in for NGUI's UIScrollView: a draggable area on a clipping panel; ResetPosition puts the content back.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPosition;
    bool mStartKnown;

    /// <summary>The clipping panel on the same object (NGUI requires one; it is added if missing).</summary>
    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    void Awake()
    {
        if (GetComponent<UIPanel>() == null) gameObject.AddComponent<UIPanel>();
        mStartPosition = transform.localPosition;
        mStartKnown = true;
    }

    /// <summary>Moves the scrolled content back to where it started.</summary>
    public void ResetPosition()
    {
        if (mStartKnown) transform.localPosition = mStartPosition;
    }
}
