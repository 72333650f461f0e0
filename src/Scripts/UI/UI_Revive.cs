/*
 * Shows the revive offer: a UI copy of the player plays the failure animation, the revive button
 * pulses, and a 5-second countdown label and a draining time bar run on InvokeRepeating until the
 * panel closes itself. Paying 20 through GameFlow.Pay(2, …) uses one of the static ReviveCount
 * chances and reports true to the callback passed to IsRevive. If no callback was given, the panel
 * closes.
 */
using UnityEngine;
using System.Collections;
using System;

public class UI_Revive : UIBase
{
	/// <summary>
	/// 角色的Object
	/// </summary>
	public GameObject playerObject;
	/// <summary>
	/// 是否观看视频btn
	/// </summary>
	public GameObject Revivebtn;
	/// <summary>
	/// 还能观看几次视频.
	/// </summary>
	public UILabel ReviveCounts;
	/// <summary>
	/// 时间条.
	/// </summary>
	public UISprite TimeScale;
	/// <summary>
	/// 时间条提示的时间.
	/// </summary>
	public UILabel TimeFont;

	private Action<bool> _callback;

	private int Numcount = 5;

	private float SpriteCount = 1;

	private static int ReviveCount = 3;

	/// <summary>
	/// Keeps the model at scale 1 for 0.2 s, then activates it and applies the UI scale (540 from
	/// OnShow).
	/// </summary>
	private IEnumerator SetScaleDelay(GameObject go, float scale)
	{
		go.transform.localScale = Vector3.one;
		
		yield return new WaitForSeconds(0.2f);
		
		NGUITools.SetActive(go, true);
		go.transform.localScale = new Vector3(scale, scale, scale);
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		GameObject go = PlayerAssetManager.Instance.CreatroleForUI(playerObject.layer);
		go.transform.parent = playerObject.transform;
		go.transform.localPosition = Vector3.zero;
	    StartCoroutine(SetScaleDelay(go, 540f));
		Animation anim = go.GetComponent<Animation>();
		if( anim)
		{
			anim.CrossFade("mission_failed");
		}
		Numcount = 5;
		SpriteCount = 1;
		ReviveCounts.text =ReviveCount.ToString ();
		// The callback arrives as the show parameter that IsRevive passes.
		_callback = (Action<bool>)_parameterExtend;
		TweenScale.Begin (Revivebtn, 0.6f, new Vector3 (1, 1, 1));
		TweenScale tmp = Revivebtn.GetComponent<TweenScale> ();
		tmp.from = new Vector3 (0.9f, 0.9f, 0.9f);
		tmp.style = UITweener.Style.PingPong;
		InvokeRepeating ("NumCountdown", 0.1f, 1f);
		InvokeRepeating ("SpriteCountdown", 0.1f, 0.01f);
		SceneAssetManager.Instance.UpdateCacheAuto(2);
	}
	public static void StopInvoke()
	{
		if (UIManager.Instance.IsShowing (typeof(UI_Revive).Name)) {
			UI_Revive ui = UIManager.Instance.GetUI (typeof(UI_Revive).Name) as UI_Revive ;
			ui.stopInvoke();
		}
	}
	private  void stopInvoke()
	{

		CancelInvoke ("NumCountdown");
		CancelInvoke ("SpriteCountdown");
	}
    //复活
    public static void IsRevive(Action<bool> callback = null)
    {
		object _obj = callback;

        // With no chances left, the panel is not shown, and the count goes back to 3 for later
        // calls.
        if (ReviveCount > 0)
        {
            UIManager.Instance.ShowUI(typeof(UI_Revive).Name, _obj, UIManager.UIRootType.Normal);
        }
        else {
          	ReviveCount = 3;
            
        
        }
    }
    public override void OnClickEventEntry(GameObject clickedObj)
    {
       base.OnClickEventEntry(clickedObj);
       if (clickedObj.name == GameCommon.BoardButton.UI_Revive_Btn.ToString())
       {
			if (GameFlow.Pay(2,20))
			{
				ReviveCount--;
				if (_callback != null)
				{
					_callback(true);
				}
				else {
					UIManager.Instance.CloseUI(typeof(UI_Revive).Name,true);
				}
			}
       }
    }

    private void NumCountdown()
    {
	    TimeFont.text = Numcount.ToString ();
		if(Numcount <= 0 )
		{
			CancelInvoke ("NumCountdown");
			UIManager.Instance.CloseUI (typeof(UI_Revive).Name,true);
		}
		// The label shows 5 down to 0, so the panel closes on the sixth tick, about 5.1 s after
		// showing.
		Numcount--;
    }

	private void SpriteCountdown()
	{
		TimeScale.fillAmount = SpriteCount;
		if(SpriteCount <= 0 )
		{
			CancelInvoke ("SpriteCountdown");
		}
		// Taking 0.002 off every 0.01 s empties the bar from 1 in about 500 calls, roughly 5 s.
		SpriteCount -= 0.002f;
	}

    }
