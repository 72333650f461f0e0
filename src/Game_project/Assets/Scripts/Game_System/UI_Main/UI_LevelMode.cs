/*
 * Runs the level map screen. When it is shown, a coroutine first loads the map scenes if needed:
 * it shows a loading screen and loads each map-type scene in order. It then gathers the level
 * points in the scene, sorts them by levelId and sets each point's look from the saved progress.
 * Next it acts on the enter mode, which is forced to OpenNext when the current main ID differs
 * from the saved progress: it either focuses the camera and opens the ready panel, or plays the
 * fog fade and unlock animations that advance progress. Input stays disabled from the start of
 * that setup until the chosen sequence ends. OnHide clears the point list, so the next show
 * rebuilds every point's state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;
using System;


/// <summary>
/// 关卡地图界面
/// </summary>
public class UI_LevelMode : UIBase
{
	/// <summary>
	/// 进度
	/// </summary>
	private int currentProgress;
	/// <summary>
	/// 进入模式
	/// </summary>
	private EnterMode mode;
	

	/// <summary>
	/// 进入方式
	/// </summary>
	public enum EnterMode
	{
		OpenCurrent,	// 打开当前关卡
		OpenLast,		// 打开最后一个解锁的关卡
		OpenNext,		// 打开下一个关卡（假）
	}
	/// <summary>
	/// 关卡点坐标排序
	/// </summary>
	public class PointOrderComparer : IComparer<UI_LevelPoint>
	{
		/// <summary>
		/// Sorts points by ascending levelId, so a list index lines up with the zero-based progress
		/// value. List.Sort is unstable, so points with equal ids end up in no fixed order.
		/// </summary>
		public int Compare (UI_LevelPoint x, UI_LevelPoint y)
		{
			if (x.levelId > y.levelId) return 1;
			else if (x.levelId < y.levelId) return -1;
			return 0;
		}
	}


	/// <summary>
	/// 关卡点
	/// </summary>
	private List<UI_LevelPoint> points = new List<UI_LevelPoint>();
	/// <summary>
	/// Holds the points that have a fog object and a nonzero endZ, in levelId order.
	/// SetFogAndCameraZ walks this list to find the first fog beyond a given progress.
	/// </summary>
	private List<UI_LevelPoint> fogList = new List<UI_LevelPoint>();
	/// <summary>
	/// 特效物体
	/// </summary>
	private GameObject effectObj_Now;
	/// <summary>
	/// Created during loading, parked at z -1000 and kept across the scene loads. SetEffect later
	/// moves it onto the highlighted point and toggles it.
	/// </summary>
	private GameObject effectObj_Now2;
	/// <summary>
	/// Looked up in the scene each time the load coroutine runs, after the map scenes exist.
	/// </summary>
	private UI_LevelCamera mapCamera;
	/// <summary>
	/// 显示
	/// </summary>
	protected override void OnShow ()
	{
		base.OnShow ();

		// Runs the whole sequence as a coroutine, so each step can wait on scene loads, camera
		// moves and animations.
		StartCoroutine ("OnLoadLevel");
	}
	/// <summary>
	/// 获取世界地图列表
	/// </summary>
	/// <returns></returns>
	private List<SceneData> GetMapScenes()
	{
		// Keeps only Map-type entries, in table order, so index 0 is the scene loaded first.
		List<SceneData> scenes = DataFileManager.Instance.GetData<SceneData> ("SceneList");

		return scenes.FindAll (delegate(SceneData f) {
			return f.type == SceneData.SceneType.Map;
		});
	}

	/// <summary>
	/// 加载关卡
	/// </summary>
	/// <returns>加载协程</returns>
	private IEnumerator OnLoadLevel()
	{
		// Skips loading when the active scene name already contains the checked substring, so
		// reopening the map after its scenes are loaded goes straight to point setup.
		if(!Application.loadedLevelName.Contains("xuantu"))
		{
			yield return CustomerUpdateMono.Instance.StartCoroutine( UI_Loading.Show());
            EffectAssetManager.Instance.CreateEffect("changjing_xuanguan", Vector3.zero, delegate(GameObject o)
            {
                effectObj_Now2 = o;
                effectObj_Now2.transform.position = Vector3.back* 1000;
				// Without DontDestroyOnLoad, the effect could be removed by the scene loads that
				// follow.
				DontDestroyOnLoad(effectObj_Now2);
            });
			UIManager.Instance.CloseUI("UI_Menu",false);
			
			List<SceneData> maps = GetMapScenes ();
			
			for (int i = 0; i < maps.Count; i++) {
				// Loads the map scenes one after another. The flag passed is false only for index
				// 0 and true for every later scene.
				yield return StartCoroutine (AssetLoader.Instance.LoadScene (maps [i].resName, i != 0));
			}
			yield return null;
			UIManager.Instance.ShowUI("UI_Coin",null,UIManager.UIRootType.Normal);

			UIManager.Instance.CloseUI("UI_Loading",false);
		}

		RuntimeGlobalValue.DisableInputEvent (true);
		mapCamera = GameObject.FindObjectOfType<UI_LevelCamera> ();
		// A zero-based index compared directly with the sorted list index below.
		currentProgress = SaveDataManager.LevelProgress;

		// Points are gathered only when the list is empty. After OnHide clears it, the next show
		// rebuilds all point states; a show without a hide in between reuses them.
		if (points.Count == 0) 
		{
			points = new List<UI_LevelPoint> (GameObject.FindObjectsOfType<UI_LevelPoint>());
			points.Sort (new PointOrderComparer ());

			fogList.Clear ();
			for (int i = 0; i < points.Count; i++) {
				// Example: with progress 2, points 0 and 1 take the passed branch, point 2 is
				// current, and points 3 and up loop the locked animation.
				if (i == currentProgress) {
					// A cleared current level shows its live star count. An uncleared one plays
					// its waiting animation and gets the highlight effect.
					if (SaveDataManager.LevelIsClear) {
						int currentStar = TaskAssetManager.Instance.GetTargetLevelStar (points [i].levelId, false);
						points [i].KeepStarState (currentStar);
					} else {
						points [i].PlayAnim ("daikaiqi", WrapMode.Once);
						SetEffect (points [i].transform.position, true);
					}
				} else if (i > currentProgress) {
					points [i].PlayAnim ("weikaiqi", WrapMode.Loop);
				} else if (i < currentProgress) {
					int currentStar = TaskAssetManager.Instance.GetTargetLevelStar (points [i].levelId, false);
					// Shows the stored star count first. If the live count differs, it animates
					// the change and saves the new count, so the change plays only once. Example:
					// stored 1, live 3 shows 1, animates to 3 and stores 3.
					int lastStar = TaskAssetManager.Instance.GetTargetLevelStar (points [i].levelId, true);
					points [i].KeepStarState (lastStar);

					if (currentStar != lastStar) {
						StartCoroutine (points [i].OnChangeLevelStar (currentStar, lastStar));
						SaveDataManager.SetLevelModeLastStar (points [i].levelId, currentStar);
					}
				}



				if (IsFogPoint (points [i])) 
				{
					fogList.Add (points [i]);
				}
			}

			// Sets the camera's endZ from the first fog beyond progress and destroys the fog
			// objects already passed.
			SetFogAndCameraZ (currentProgress);
		}


		// The show parameter is cast straight to EnterMode, so callers pass an EnterMode value to
		// ShowUI.
		mode = (EnterMode)_parameterExtend;

		if (SaveDataManager.CurrentMainID != SaveDataManager.LevelProgress) 
		{
			mode = EnterMode.OpenNext;
		}

		if (mode == EnterMode.OpenLast) 
		{
			// Turns NowLevelId into a list index. The bounds check means an out-of-range id
			// focuses nothing and opens no panel.
			int lastLevel = (GameFlow.Instance.GetState ((long)GameFlowState.E_Level) as G_LevelMode).NowLevelId - 1;
			if(lastLevel >= 0 && lastLevel < points.Count)
			{
				yield return StartCoroutine (OnFocusPoint (lastLevel, true));
			}
		} 
		else if (mode == EnterMode.OpenCurrent) 
		{
			if (currentProgress >= 0 && currentProgress < points.Count) 
			{
				// After a clear on any point but the last, it focuses without the panel, fades the
				// fog, unlocks the next point and resets the flag so this plays once. Otherwise it
				// only focuses and opens the ready panel.
				if (SaveDataManager.LevelIsClear && !currentProgress.Equals(points.Count - 1)) 
				{
					yield return StartCoroutine (OnFocusPoint (currentProgress, false));
					yield return StartCoroutine (OnDissipateFog (currentProgress));
					yield return StartCoroutine (OnActivePoint (currentProgress + 1));

					SaveDataManager.LevelIsClear = false;
				} 
				else 
				{
					yield return StartCoroutine (OnFocusPoint (currentProgress, true));
				}
			}
		}
		else if (mode == EnterMode.OpenNext) 
		{
			yield return StartCoroutine ("OnOpenNext");
		}
		RuntimeGlobalValue.DisableInputEvent (false);
	}

	/// <summary>
	/// 聚焦
	/// </summary>
	/// <param name="idx">序号</param>
	/// <param name="showUI">显示</param>
	private IEnumerator OnFocusPoint(int idx, bool showUI = true) 
	{
		// Waits for the camera move to finish before the ready panel appears.
		yield return StartCoroutine (mapCamera.CameraStartAnim (points [idx].transform.position));

		if (showUI) 
		{
			// Passes the point itself as the parameter; UI_LevelReady reads it back as a
			// UI_LevelPoint.
			UIManager.Instance.ShowUI("UI_LevelReady",points[idx],UIManager.UIRootType.Normal);
		}

	}
	/// <summary>
	/// 点特效
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	private void SetEffect(Vector3 pos, bool visible)
	{
		// Each effect is moved only if it exists, and the sound plays only together with
		// effectObj_Now.
		if (effectObj_Now) {
			effectObj_Now.transform.position = pos;
			effectObj_Now.gameObject.SetActive(visible);
			AudioController.Instance.Play(SoundID.Lightpillar, false, 2);
		}

		if (effectObj_Now2) {
			effectObj_Now2.transform.position = pos;
			effectObj_Now2.gameObject.SetActive(visible);
		}
	}
	/// <summary>
	/// 将镜头移动到遮挡点
	/// </summary>
	/// <param name="progress">Progress.</param>
	private void SetFogAndCameraZ(int progress,bool includeFog = true)
	{
		// Stops at the first fog whose levelId exceeds progress and uses its endZ. When includeFog
		// is true, it destroys the fog objects before that one. Example: fogs 3 and 7 with
		// progress 5 destroy fog 3 and take endZ from fog 7. If no fog lies beyond, endZ is left
		// unchanged.
		for (int i = 0; i < fogList.Count; i++) {
			if (progress < fogList [i].levelId) {
				mapCamera.endZ = fogList [i].endZ;
				break;
			} else if(includeFog) {
				Destroy(fogList[i].openEffect);
			}
		}
	}
	/// <summary>
	/// 是否为开启状态点 是否存在遮挡
	/// </summary>
	/// <param name="p">P.</param>
	private bool IsFogPoint(UI_LevelPoint p)
	{
		return !p.endZ.Equals (0) && !p.openEffect.Equals(null);
	}
	/// <summary>
	/// 消除遮挡
	/// </summary>
	/// <param name="idx">The index.</param>
	private IEnumerator OnDissipateFog(int idx)
	{

		if (IsFogPoint (points [idx])) 
		{
			// Passing idx + 1 moves the camera limit past the point being unlocked. False keeps
			// the fog object, which fades below.
			SetFogAndCameraZ (idx + 1,false);

			// Centers the camera between this point and the next. The callers reach this only when
			// idx is below the last index.
			float z = 0.5f * (points [idx].transform.position.z + points[idx + 1].transform.position.z);
			mapCamera.MoveTo (z);	// Z轴摄像位置


			float percent = 0.0f;
			Color tmpColor = Color.white;
			// Fades over about two seconds: percent grows by deltaTime/2, and the tint alpha of
			// every material under the fog object drops from 1 to 0.
			while (percent < 1.0f) {
				percent += Time.deltaTime / 2.0f;
				tmpColor.a = Mathf.Lerp (1.0f, 0.0f, Mathf.Clamp01 (percent));

				Helper.ForEachMaterial (points [idx].openEffect,delegate(Material m) {
					m.SetColor("_TintColor",tmpColor);
				});
				yield return null;
			}
		}		
	}
	/// <summary>
	/// 激活关卡点
	/// </summary>
	/// <param name="idx">The index.</param>
	private IEnumerator OnActivePoint(int idx)
	{
		// Drops the gray value from 1 to 0 over about half a second before the unlock animation.
		float t = 1f;

		while (t > 0f) 
		{
			t -= Time.deltaTime * 2f;
			points[idx].SetGrayValue (Mathf.Clamp01 (t));
			yield return null;
		}

		points [idx].PlayAnim ("weikaiqi-daikaiqi",WrapMode.ClampForever, 1f);
		
		// Waits 0.6 s into the unlock animation before placing the effect and opening the panel.
		yield return new WaitForSeconds (0.6f);
		SetEffect(points[idx].transform.position,true);
		yield return null;
		
		UIManager.Instance.ShowUI("UI_LevelReady",points[idx],UIManager.UIRootType.Normal);
	}
	/// <summary>
	/// 开下一关
	/// </summary>
	/// <returns>协程</returns>
	private IEnumerator OnOpenNext()
	{
		// 更新当前关卡星级为最新取值
		int currentStar = TaskAssetManager.Instance.GetTargetLevelStar (currentProgress + 1, false);
		// Saves the star count read above as the last shown value for id currentProgress + 1.
		SaveDataManager.SetLevelModeLastStar (currentProgress + 1, currentStar);
		
		// Hides the highlight on the finished point, waits for its star reveal, then fixes its
		// star display.
		SetEffect (points [currentProgress].transform.position, false);
		AudioController.Instance.Play(SoundID.Pillar, false, 2);
		yield return StartCoroutine (points [currentProgress].OnOpenLevelStar (currentStar));
		points [currentProgress].KeepStarState (currentStar);

		// If more points remain, it fades the fog and unlocks the next point; on the last point it
		// sets the clear flag instead.
		if (currentProgress < points.Count - 1) 
		{
			yield return StartCoroutine (OnDissipateFog (currentProgress));
			yield return StartCoroutine (OnActivePoint (currentProgress + 1));
		}
		else
		{
			SaveDataManager.LevelIsClear = true;
		}
		// Advances progress by one but never past the last index. Example: with 5 points, progress
		// 4 stays 4.
		SaveDataManager.LevelProgress = currentProgress < points.Count - 1 ? currentProgress + 1 : currentProgress;
	}
	/// <summary>
	/// 隐藏
	/// </summary>
	protected override void OnHide() 
	{
		base.OnHide ();
		//遗留物体删除
		points.Clear ();
		// Both effects go through the manager, and every open UI is closed with the map.
		EffectAssetManager.Instance.DestroyEffect (effectObj_Now);
		EffectAssetManager.Instance.DestroyEffect (effectObj_Now2);
		UIManager.Instance.CloseAllUI ();
	}
	/// <summary>
	/// Raises the click event entry event.
	/// </summary>
	/// <param name="clickedObj">Clicked object.</param>
	public override void OnClickEventEntry (GameObject clickedObj)
	{
		base.OnClickEventEntry (clickedObj);

		if (clickedObj.name == "ReturnButton") 
		{
			// Sets the flag on the first return only; the event is logged only if progress is 1 at
			// that time.
			if(SaveDataManager.FirstQuitLevel == 0)
			{
				SaveDataManager.FirstQuitLevel = 1;
				if(SaveDataManager.LevelProgress == 1)
				{
					JavaCommunication.Instance.OnTDEvent("第一次退出关卡地图",string.Empty);
				}
			}
			AudioController.Instance.Play(SoundID.ReturnKey, false, 6);
			UIManager.Instance.CloseUI("UI_LevelMode",true);
			UIManager.Instance.ShowUI("UI_Menu",null,UIManager.UIRootType.Normal);
		}
	}
}
