// Stand-in for NGUI's UIButton: runs its onClick list when clicked while enabled; isEnabled switches its collider.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    bool mNormalSpriteKnown;

    /// <summary>
    /// The button takes clicks when the component is enabled and its collider is enabled
    /// (a button without a collider is judged by the component alone).
    /// Setting it switches the collider, or the component when there is no collider.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
        }
    }

    /// <summary>The sprite shown in the normal state (read from the button's sprite until set).</summary>
    public string normalSprite
    {
        get
        {
            if (!mNormalSpriteKnown)
            {
                UISprite s = GetComponent<UISprite>();
                if (s != null) mNormalSprite = s.spriteName;
                mNormalSpriteKnown = true;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            mNormalSpriteKnown = true;
            UISprite s = GetComponent<UISprite>();
            if (s != null) s.spriteName = value;
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
