/*
 * When the panel is shown, it plays the pass sound, reports the level as completed and starts two
 * coroutines that run side by side. OnPlayTween fills the score, coin and task-target widgets from
 * the reward and task managers. It raises their display order and fades and scales them in stages.
 * OnPlayAnim saves the main task state and refreshes the star count, then plays the background
 * intro and idle loop, then the star clip and one particle effect per star. A 5.5 s timer closes
 * this panel and opens UI_LevelReward, and OnHide restores the display orders raised here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;

public class UI_LevelBalance : UIBase {

	private const string anim_start = "LevelFinish-1";
	private const string anim_idle = "LevelFinish-2";
	
	public List<UISprite> TargetSprite;
	public List<UILabel> TargetDetails;
	public UILabel Score;
	public UILabel Coin;
	
	public Animation _starAnimation;
 	public Animation _backgroundAnimation;
	
	
	private bool isCompleteTask = false;
	private List<string> animNameList = new	List<string>{"star01", "star02", "star03"};
	
	private IEnumerator OnPlayAnim(){
		// The task index passed is the current level id minus one; the star count read later
		// depends on this update.
		SaveDataManager.SetMainTaskState((GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).NowLevelId -1, true);
		TaskAssetManager.Instance.UpdateCurrentStar(); 
		yield return null;
		
		// If either animation is unassigned, nothing plays, but the task state above has already
		// been saved.
		if(_starAnimation && _backgroundAnimation){
			_backgroundAnimation[anim_start].wrapMode = WrapMode.Once;
			_backgroundAnimation.CrossFade(anim_start, 0);
			
			// Together with the 0.567 s wait below, the star clip begins 1.5 s after the intro
			// starts.
			yield return new WaitForSeconds(0.933f);
			
			
			_backgroundAnimation[anim_idle].wrapMode = WrapMode.Loop;
			_backgroundAnimation.CrossFade(anim_idle, 0);
			
			yield return new WaitForSeconds(0.567f);
			
			// The star count picks the clip by index, so it must be 1 to 3: 2 stars plays
			// "star02".
			int starIndex = TaskAssetManager.Instance.GetCurrentLevelStar;
			
			string currentAnimName = animNameList[starIndex-1];
			_starAnimation[currentAnimName].wrapMode = WrapMode.Once;
			_starAnimation.CrossFade(currentAnimName, 0);

			// Star i uses effectPos[i] and starDelay[i]. The waits add up, so with 3 stars the
			// effects appear 0.13, 0.40 and 0.72 s after the star clip starts.
			Vector3[] effectPos = new Vector3[] {Vector3.zero, Vector3.zero + new Vector3(-0.64545f, -0.16848f, 0), Vector3.zero + new Vector3(0.73533f, -0.23906f, 0) };
			float[] starDelay = new float[] {0.13f, 0.27f, 0.32f};

			for(int i = 0; i < starIndex; i++){
				yield return new WaitForSeconds(starDelay[i]);
				// The callback gets the spawned effect, pushes its particles to a later render
				// queue and passes it to DestroyEffect with 1.
				EffectAssetManager.Instance.CreateEffect("UI_chibang_xingxing", effectPos[i],  (GameObject o) => {
					MakeEffectFront( o);
					EffectAssetManager.Instance.DestroyEffect(o, 1);
				});
			}
		}	
	}
	
	private IEnumerator OnPlayTween(){
		TweenAlpha.Begin(TargetSprite[0].transform.parent.gameObject, 0f, 0f);
		
		GameObject target1 = TargetSprite[0].transform.parent.gameObject;
		GameObject target2 = Score.transform.parent.gameObject;
		GameObject target3 = Coin.transform.parent.gameObject;
		
		// These raised orders are undone by RecoverDisplayOrder_All in OnHide.
		UIManagerHelper.ChangeDisplayOrder_2D(target1, 9);
		UIManagerHelper.ChangeDisplayOrder_2D(target2, 9);
		UIManagerHelper.ChangeDisplayOrder_2D(target3, 9);

		// Both keys must be present, or the dictionary indexer throws KeyNotFoundException.
		Dictionary<string, int> dict = RewardAssetManager.Instance.GetBalanceData();

		Score.text = dict["finalScore"].ToString();
		Coin.text = dict["goldCoin"].ToString();
		
		TaskAssetManager.TaskDataForUI data = TaskAssetManager.Instance.SetRunningMainUI();
		
		for(int i = 0; i < data.details.Count; i++){
			// Each detail is a format string whose {0} receives the max progress in red NGUI
			// colour tags. For example, "Get {0}" with max "5" becomes "[ffffff]Get
			// [fc5759]5[-][-]". TargetDetails needs at least details.Count entries.
			TargetDetails[i].text = string.Format("[ffffff]"+data.details[i]+"[-]", "[fc5759]"+data.maxProgressForMain[i]+"[-]");
			// Index 0 is skipped here and always marked complete below, so MakePerfect runs at
			// most once per sprite. That matters because each call shifts the sprite 15 units
			// again.
			if(i!=0 && int.Parse(data.curProgressForMain[i]) >= int.Parse(data.maxProgressForMain[i])){
				MakePerfect(TargetSprite[i]);	
			}
		}
		MakePerfect(TargetSprite[0]);

		yield return new WaitForSeconds(1f);

		TweenAlpha.Begin(TargetSprite[0].transform.parent.gameObject, 0f, 1f);

		TargetSprite[0].transform.parent.gameObject.AddComponent<UIScaleControl>();

		yield return new WaitForSeconds(0.2f);

		Score.transform.parent.gameObject.AddComponent<UIScaleControl>();
		Coin.transform.parent.gameObject.AddComponent<UIScaleControl>();

		TweenAlpha.Begin(Score.transform.parent.gameObject, 0f, 1f);
		TweenAlpha.Begin(Coin.transform.parent.gameObject, 0f, 1f);
	}
	
	private void MakeEffectFront(GameObject effect){
		// Render queue 3333 makes these particle materials draw after materials in lower queues.
		foreach(ParticleSystem p in effect.GetComponentsInChildren<ParticleSystem>()){
			p.renderer.sharedMaterial.renderQueue = 3333;
		}		
	}
	
	/// <summary>
	/// Swaps the sprite to "Complete", sets a fixed 428x78 size and moves it 15 local units right.
	/// </summary>
	private void MakePerfect(UISprite target){
		target.spriteName = "Complete";
		target.width = 428;
		target.height = 78;
		target.transform.localPosition += new Vector3(15f, 0, 0); 
	}
	
	protected override void OnShow(){
		
		base.OnShow();	
		AudioController.Instance.Play(SoundID.PassLevel, false);
		int currentLevel = (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).NowLevelId;
		JavaCommunication.Instance.OnTDMissionCompleted("关卡_" + currentLevel);
		
		// The timer runs whether or not the animations have finished.
		CustomerUpdateMono.Instance.SetTimer(5.5f, ()=>{
			UIManager.Instance.CloseUI("UI_LevelBalance", true);
			UIManager.Instance.ShowUI("UI_LevelReward", null);
		});
		
		// StartCoroutine runs each coroutine up to its first yield. OnPlayTween therefore reads
		// balance and task data before OnPlayAnim saves the task state.
		StartCoroutine("OnPlayTween");
		StartCoroutine("OnPlayAnim");
	}
	
	protected override void OnHide(){
		base.OnHide();
		
		UIManagerHelper.RecoverDisplayOrder_All();
	}
}
