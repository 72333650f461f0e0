// Stand-in for NGUI's UIImageButton: a button that swaps its sprite between normal, hover and pressed names.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    UISprite Target
    {
        get
        {
            if (target == null) target = GetComponentInChildren<UISprite>();
            return target;
        }
    }

    /// <summary>
    /// Only hover swaps the sprite here; NGUI also shows pressedSprite while pressed.
    /// </summary>
    void OnHover(bool isOver)
    {
        if (enabled && Target != null) Target.spriteName = isOver ? hoverSprite : normalSprite;
    }
}
