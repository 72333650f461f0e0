/*
 * Counts the seconds that pass for one pet, including time while the game was closed, by saving
 * the last timestamp and the running total under keys made unique by the object's name. CheckTime
 * runs once a second. Once the total passes mHours, it puts the controller into the need-food
 * state, or into the none state while guide mode or certain UI pages are showing. Finish clears
 * the saved values and starts counting again from zero.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PetEmotionController))]
public class PetEmotionTrigger : MonoBehaviour
{	
	private const string mMethodName_CheckTime = "CheckTime";

	private PetEmotionController mEmotionController;

	private int mSecondCount;

	private string KEY_LAST_TICK					= "LAST_TICK_";
	private string KEY_LAST_SECONDCOUNT 			= "LAST_SECONDCOUNT_";

	[SerializeField]
	private int mPetID;
	[SerializeField]
	private GameCommon.PetType mPetType = GameCommon.PetType.Mount;

	[SerializeField]
	private double mHours = 4;
	
	void Start()
	{	
		mEmotionController = GetComponent<PetEmotionController>();
	}

	void OnEnable()
	{
		// The keys must carry the object name before the saved count is read below.
		SetDB();
		CancelInvoke( mMethodName_CheckTime );

		var tokenStr = SaveDataManager.GetData( KEY_LAST_SECONDCOUNT );
		mSecondCount = string.IsNullOrEmpty( tokenStr ) ? 0 : Convert.ToInt32( tokenStr );
		
		InvokeRepeating( mMethodName_CheckTime, 0.0f, 1.0f );
	}

	void SetDB()
	{
		var _name = gameObject.name;
		// The Contains checks keep repeated OnEnable calls from appending the name a second time.
		if(!KEY_LAST_TICK.Contains(_name)){
			KEY_LAST_TICK += _name;
		}
		if(!KEY_LAST_SECONDCOUNT.Contains(_name)){
			KEY_LAST_SECONDCOUNT += _name;
		}
	}

	void OnDisable()
	{	
		CancelInvoke( mMethodName_CheckTime );
		
		mEmotionController.SetState( mEmotionController.mStateNone );
	}
	
	void OnDestroy()
	{	
		CancelInvoke( mMethodName_CheckTime );
		
		mEmotionController.SetState( mEmotionController.mStateNone );
	}

	public void Pause()
	{
		enabled = false;
	}
	
	public void Resume()
	{
		enabled = true;
	}

	public void Finish() {
		CancelInvoke( mMethodName_CheckTime );
		ClearDB();
		SetState( mEmotionController.mStateNone );
		InvokeRepeating( mMethodName_CheckTime, 0.0f, 1.0f );
	}

	private void ClearDB()
	{
		SaveDataManager.SaveData( KEY_LAST_TICK, "0" );
		SaveDataManager.SaveData( KEY_LAST_SECONDCOUNT, "0" );
		mSecondCount = 0;
	}
	
	private void CheckTime()
	{
		var tokenStr = SaveDataManager.GetData( KEY_LAST_TICK );
		long lastTick = string.IsNullOrEmpty( tokenStr ) ? 0 : Convert.ToInt64( tokenStr );

		long currentTick = DateTime.Now.Ticks;
		if( lastTick <= 0 ) lastTick = currentTick;
		
		// DateTime ticks are 100 ns, so 10,000,000 ticks make one second. On a normal
		// once-a-second call this is about 1, but after the game was closed for two hours it is
		// about 7200.
		float diffSecond = ( currentTick - lastTick ) / 10000000.0f;

		// A clock that moved backwards, with a rounded difference below zero, counts as one second
		// instead of subtracting.
		float s = Mathf.RoundToInt( diffSecond ) < 0 ? 1 : diffSecond;

		mSecondCount += Mathf.RoundToInt( s );

		// With the default mHours of 4 the limit is 14400 seconds. Past it, this branch runs on
		// every tick, and the controller ignores a repeat of the state that is already current.
		if( mSecondCount > (int)( mHours * 60 * 60 ) ) {

			if( isGuideMode() ||  isUseUIPage( typeof( UI_PetsSel ) ) || isUseUIPage( typeof( UI_Balance ) ) || isUseUIPage( typeof( UI_Quality ) ) ) {
				SetState( mEmotionController.mStateNone );
			} else {
				SetState( mEmotionController.mStateNeedFood, new object[]{
						mPetID,
						mPetType
				});
			}
		}

		lastTick = currentTick;

		SaveDataManager.SaveData( KEY_LAST_TICK, lastTick.ToString() );

		SaveDataManager.SaveData( KEY_LAST_SECONDCOUNT, mSecondCount.ToString() );
	}

	private void SetState( PetEmotionState mState, object data = null )
	{
		if( gameObject != null && gameObject.activeInHierarchy || gameObject.activeSelf ) {
			mEmotionController.SetState( mState, data );
		}
	}

	private bool isExsitEmotion()
	{
		var uiRoot = UIManager.Instance.UIRoot;

		return uiRoot.FindChild( gameObject.name ) != null;
	}

	private bool isGuideMode() {
		return GameFlow.Instance.CurrentState == (long)GameFlowState.E_GuideMode;
	}

	private bool isUseUIPage(Type type) {
		return UIManager.Instance.IsShowing( type.Name );
	}
}
