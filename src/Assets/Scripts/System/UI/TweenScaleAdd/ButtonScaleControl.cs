/*
 * Gives press feedback on a UI element through TweenScale. On a press it tweens to 0.8 times the
 * rest scale, then to 1.3, 0.9 and back to rest, with three frames between steps. OnDisable snaps
 * any TweenScale on the target back to the rest scale and disables it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonScaleControl : MonoBehaviour {
	public Vector3 pressed = new Vector3(0.8f, 0.8f, 0.8f);
	public Vector3 bigger = new Vector3 (1.3f, 1.3f, 1.3f);
	public Vector3 Ins = new Vector3 (0.9f, 0.9f, 0.9f);
	public float duration = 0.05f;
	public float upspringTime = 0.05f;

	private Vector3 mScale;
	
	private bool mStarted;
	private Transform tweenTarget;
	private bool isPlaying = false;

	void Start()
	{
		tweenTarget = gameObject.transform;
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
			// mScale is the rest scale captured once. mStarted keeps a later Start call from
			// OnPress from overwriting it.
			mScale = tweenTarget.localScale;
		}			
	}
	
	void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenScale ts = tweenTarget.GetComponent<TweenScale>();
			if (ts != null)
			{
				ts.value = mScale;
				ts.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Only a press (isPressed true) on an enabled component starts the sequence; a release does
	/// nothing.
	/// </summary>
	IEnumerator OnPress(bool isPressed)
	{
		if(isPlaying)
		{
			yield return null;
		}
		if (enabled && isPressed) 
		{
			isPlaying = true;
			if (!mStarted) Start();
			
			// pressed is multiplied by the rest scale, while bigger and Ins are absolute. With a
			// rest scale of 2, the steps are 1.6, 1.3, 0.9 and back to 2.
			TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : Vector3.one);

			for(int i = 0; i < 3; i++)
			{
			    yield return null;
			}
			
			// Clearing isPressed makes each ternary below pick bigger, Ins and then mScale.
			isPressed = false;
			
			TweenScale.Begin(tweenTarget.gameObject, duration, !isPressed ? bigger : Vector3.one);

			for(int i = 0; i < 3; i++)
			{
				yield return null;
			}
			
			TweenScale.Begin(tweenTarget.gameObject, duration, !isPressed ? Ins : Vector3.one);
			
			for(int i = 0; i < 3; i++)
			{
				yield return null;
			}
			
			TweenScale.Begin(tweenTarget.gameObject, duration, !isPressed ? mScale : Vector3.one);
			
			isPlaying = false;
		}
	}
}
