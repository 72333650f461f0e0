/*
 * A rules panel that is brought forward in NGUI depth when shown and that closes itself when
 * "ButtonOk" is clicked.
 */
using UnityEngine;

public class UI_Rank_Rule : UIBase
{
    protected override void Init()
    {
        base.Init();
    }

    protected override void OnShow()
    {
        base.OnShow();
        NGUITools.BringForward(gameObject);
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name.Equals("ButtonOk"))
        {
            UIManager.Instance.CloseUI(typeof(UI_Rank_Rule).Name);
        }
    }

    protected override void Dispose()
    {
        base.Dispose();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
}
