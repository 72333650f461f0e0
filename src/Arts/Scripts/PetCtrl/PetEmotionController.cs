/*
 * Runs a small state machine for a pet's emotion: SetState exits the current state and enters the
 * new one, passing data only when it is non-null. The Unity Update, LateUpdate and FixedUpdate
 * callbacks forward to whichever state is current, and each state gets this controller through its
 * mMonoBehaviour field.
 */
using UnityEngine;

public class PetEmotionController : MonoBehaviour {

	[HideInInspector]
	public UI_Pet_Emotion_None mStateNone;
	[HideInInspector]
	public UI_Pet_Emotion_Hunger mStateHungry;
	[HideInInspector]
	public UI_Pet_Emotion_Confusion mStateConfusion;
	[HideInInspector]
	public UI_Pet_Emotion_NeedFood mStateNeedFood;

	private PetEmotionState mNextState;
	private PetEmotionState mCurrentState;
	private PetEmotionState mPreviousState;

	/// <summary>
	/// Passing null or the state that is already current does nothing, so repeated calls with the
	/// same state do not run OnEnter again.
	/// </summary>
	public void SetState(PetEmotionState mState, object data = null)
	{
		//open
		if(mState == null || mState == mCurrentState) {
			return;
		}
		mState.mMonoBehaviour = this;

		//next
		mNextState = mState;

		//current leave
		if( mCurrentState != null ) {
			mPreviousState = mCurrentState;
			mPreviousState.OnExit();
		}
		
		//current enter
		mCurrentState = mNextState;
		
		if(data != null) {
			mCurrentState.OnEnter( data );
		} else {
			mCurrentState.OnEnter();
		}

		mNextState = null;
	}

	#region UnityCallback

	void Update()
	{
		if(mCurrentState != null) {
			mCurrentState.OnUpdate();
		}
	}

	void LateUpdate()
	{
		if(mCurrentState != null) {
			mCurrentState.OnLateUpdate();
		}
	}

	void FixedUpdate()
	{
		if(mCurrentState != null) {
			mCurrentState.OnFixedUpdate();
		}
	}

	#endregion

}
