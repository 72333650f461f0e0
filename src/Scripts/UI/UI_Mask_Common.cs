/*
 * Pulls the mask forward every frame so it stays on top. On show it sets full alpha instantly
 * after a zero-second wait.
 */
using System.Collections;
using UnityEngine;

public class UI_Mask_Common : UIBase
{

	void Update()
	{
 	    NGUITools.BringForward(gameObject);
	}

	protected override void OnShow()
	{
		base.OnShow();
		StartCoroutine(OnTweenBegin());
	}
    IEnumerator OnTweenBegin()
    {
		yield return new WaitForSeconds(0);
		TweenAlpha.Begin(this.gameObject,0f,1f);
    }
}
