/*
 * Plays a short black-screen transition on show and hides itself 1.2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_BlackScreen : UIBase 
{
    public Art_BlendShapesControl BlackScreenObj;


    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(OnBlackScreen());
    }


    private IEnumerator OnBlackScreen()
    {
        // The two Begin values are passed to Art_BlendShapesControl 0.8 s apart, and the panel
        // hides 0.4 s after the second.
        BlackScreenObj.Begin(10);
        yield return new WaitForSeconds(0.8f);
        BlackScreenObj.Begin(-5);
        yield return new WaitForSeconds(0.4f);
        Hide();
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// The override is empty and does not call the base, so clicks on this panel do nothing.
    /// </summary>
    public override void OnClickEventEntry(GameObject clickedObj)
    {
    }
}
