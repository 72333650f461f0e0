/*
 * Overlay whose left and right arrow sprites run whichever callback SetEvent last stored for that
 * side; SetEvent replaces both handlers instead of adding to them, and a null handler makes that
 * arrow do nothing.
 */
using System;
using UnityEngine;

public class UI_Shop_Arrow : UIBase
{
    private event Action mActionBtnLeft;
    private event Action mActionBtnRight;

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name.Equals("0_Sprite_Left"))
        {
            if (mActionBtnLeft != null)
                mActionBtnLeft();
        }
        else if (clickedObj.name.Equals("0_Sprite_Right"))
        {
            if (mActionBtnRight != null)
                mActionBtnRight();
        }
    }

    public void SetEvent(Action mActionBtnLeft, Action mActionBtnRight)
    {
        this.mActionBtnLeft = mActionBtnLeft;
        this.mActionBtnRight = mActionBtnRight;
    }
}
