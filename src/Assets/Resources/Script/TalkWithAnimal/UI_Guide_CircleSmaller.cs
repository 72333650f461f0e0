/*
 * Hides itself three seconds after being shown, through a coroutine that OnShow starts and that
 * then calls Hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Guide_CircleSmaller : UIBase {
	protected override void OnShow() {
		base.OnShow();

		StartCoroutine("WaitForDestroy");
	}

	protected override void OnHide() {
		base.OnHide();
	}

	IEnumerator WaitForDestroy() {
		yield return new WaitForSeconds(3f);
		Hide();
	}
}
