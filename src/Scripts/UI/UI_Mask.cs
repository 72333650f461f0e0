/*
 * Fades the mask to full alpha over 2 s on show, and to zero over 1 s on hide.
 */
using UnityEngine;

public class UI_Mask : UIBase {
    protected override void OnShow()
    {
        base.OnShow();
        TweenAlpha.Begin(this.gameObject, 2f,1);
    }
    protected override void OnHide()
    {
        base.OnHide();
        TweenAlpha.Begin(this.gameObject, 1f, 0f);
    }
}
