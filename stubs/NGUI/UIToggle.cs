// Stand-in for NGUI's UIToggle: a checkbox whose state flips on click; isChecked is the older name of value.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    /// <summary>State the toggle takes when it starts (set before Start, value writes here too).</summary>
    public bool startsActive = false;

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (mStarted) mIsActive = value;
            else startsActive = value;
        }
    }

    /// <summary>NGUI 2 name of value.</summary>
    public bool isChecked
    {
        get { return value; }
        set { this.value = value; }
    }

    void Start()
    {
        mIsActive = startsActive;
        mStarted = true;
    }

    // A click flips the state while the toggle (and its collider, if it has one) is enabled.
    void OnClick()
    {
        Collider c = GetComponent<Collider>();
        if (enabled && (c == null || c.enabled)) value = !value;
    }
}
