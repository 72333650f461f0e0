/*
 * Lets the player pick one of three pets; ShowInitialPets opens it on the top layer with an
 * optional callback that OnShow stores. Each button sends a pet id to the callback, calls Upgrade
 * and ChangePet and logs an event: button 1 sends 1, button 2 sends 3, button 3 sends 2. Every
 * click, even on another object, then hides it.
 */
using System;
using UnityEngine;

public class UI_InsPetSel : UIBase
{
	private Action<int> _callBack;

	protected override void OnShow()
	{
		base.OnShow();
		_callBack = (Action<int>)_parameterExtend;
	}

	public static void ShowInitialPets(Action<int> callBack = null)
	{
		UIManager.Instance.ShowUI("UI_InsPetSel", callBack, UIManager.UIRootType.Top);
	}

	public override void OnClickEventEntry(GameObject clickedObj)
	{
		base.OnClickEventEntry(clickedObj);
		if (clickedObj.name == "UI_SelBtn1")
		{
			if (_callBack != null) _callBack(1);
			PetAssetManager.Instance.Upgrade(1, -1);
			PetAssetManager.Instance.ChangePet(2, 1);
			JavaCommunication.Instance.OnTDEvent("选取企鹅的人数", string.Empty);
		}
		else if (clickedObj.name == "UI_SelBtn2")
		{
			if (_callBack != null) _callBack(3);
			PetAssetManager.Instance.Upgrade(3, -1);
			PetAssetManager.Instance.ChangePet(3, 3);
			JavaCommunication.Instance.OnTDEvent("选取猫的人数", string.Empty);
		}
		else if (clickedObj.name == "UI_SelBtn3")
		{
            if (_callBack != null) _callBack(2);
            PetAssetManager.Instance.Upgrade(2, -1);
			PetAssetManager.Instance.ChangePet(1, 2);
			JavaCommunication.Instance.OnTDEvent("选取狼的人数", string.Empty);
		}
		Hide();
	}

	protected override void OnHide()
	{
		base.OnHide();
	}
}
