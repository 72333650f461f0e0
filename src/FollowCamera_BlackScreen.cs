/*
 * Fades a material's _Alpha value between 0 and 1 in real time and runs an optional callback when
 * a fade ends. ToBlack and ToClear each cancel any running fade through Finish, set the starting
 * alpha and launch the Smooth coroutine, which measures elapsed time with CalculateTime.
 */
using UnityEngine;
using System.Collections;

public class FollowCamera_BlackScreen : MonoBehaviour
{
	const string KEY_ALPHA = "_Alpha";

	Material		mMaterial;

	event System.Action	mEventFinish;

	float				mLastTime;

	void Start()
	{
		mMaterial = renderer.material;
	}

	public void ToBlack( System.Action mEventFinish = null, float duration = 2F )
	{
		Finish();

		SetAlpha( 0F );

		this.mEventFinish = mEventFinish;
		StartCoroutine( Smooth( 0F, 1F, duration ) );
	}

	public void ToClear( System.Action mEventFinish = null, float duration = 2F )
	{
		Finish();

		SetAlpha( 1F );

		this.mEventFinish = mEventFinish;
		StartCoroutine( Smooth( 1F, 0F, duration ) );
	}

	IEnumerator Smooth( float start, float target, float duration )
	{
		bool mIsUp = start < target;
		// Progress is tracked in seconds. A fade from 1 with duration 2 starts at 2 and counts
		// down, so after 0.5 s percent is 1.5 / 2 = 0.75.
		float mAccumulation = start * duration;

		while ( true )
		{
			if ( mIsUp )
			{
				mAccumulation += CalculateTime();
			}
			else
			{
				mAccumulation -= CalculateTime();
			}

			float percent = mAccumulation / duration;

			if ( mIsUp && percent > 1F )
			{
				if ( mEventFinish != null )
				{
					mEventFinish();
				}

				SetAlpha( 1F );

				yield break;
			}

			if ( !mIsUp && percent < 0F )
			{
				if ( mEventFinish != null )
				{
					mEventFinish();
				}

				SetAlpha( 0F );

				yield break;
			}

			SetAlpha( percent );
			yield return new WaitForEndOfFrame();
		}
	}

	public void Finish()
	{
		// Zeroing mLastTime makes the next CalculateTime return 0, so time that passed between
		// fades is not counted.
		mLastTime = 0F;
		StopAllCoroutines();
	}

	void SetAlpha( float value )
	{
		mMaterial.SetFloat( KEY_ALPHA, value );
	}

	float CalculateTime()
	{
		// Uses real time, so fades keep running while Time.timeScale is 0.
		float now = Time.realtimeSinceStartup;

		if ( mLastTime == 0F )
		{
			mLastTime = now;
		}

		float result = now - mLastTime;

		mLastTime = now;

		return result;
	}
}
