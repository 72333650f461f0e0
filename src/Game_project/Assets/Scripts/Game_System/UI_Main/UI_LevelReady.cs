/*
 * Shows the detail panel for the level point passed as the show parameter. It slides in from the
 * right, centers the map camera on the point, attaches an effect to it, chooses between the Go and
 * claim buttons, and fills in the task title, targets, description and rewards. Clicks are routed
 * by object name and ignored unless RuntimeGlobalValue.IsGo is set. Claiming completes the main
 * task and opens a reward popup that reopens the map in OpenNext mode. Go checks stamina, logs
 * events, then after a 1.5 s timer hands the level id to the level state and switches the flow to
 * E_RunReady.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCommon;

public class UI_LevelReady : UIBase
{


	public List<UnityEngine.GameObject> starList;//关卡星星父物体
	public UILabel taskTitle; //任务标题
	public List<UILabel> taskTarget; //任务目标
	public UILabel taskDesc; //任务描述
	public List<UI_RewardItem> rewards = new List<UI_RewardItem>(); //奖励物体
	public UI_LevelCamera mapCamera;
	public UnityEngine.GameObject goBtn;
	public UnityEngine.GameObject getBtn;
	public UIGrid uiGrid;
	/// <summary>
	/// Slide targets: ChangePos tweens from rightpos to Leftpos and then settles at zero; Moveto
	/// slides back out to rightpos.
	/// </summary>
	private Vector3 Leftpos = new Vector3(-40f, 0, 0); 
	private Vector3 rightpos = new Vector3(770f, 0, 0);
	private UI_LevelPoint levelPoint;
	private int taskId;
	private GameObject pointEffect;

	/// <summary>
	/// 显示
	/// </summary>
	protected override void OnShow()
	{
		// A second show while open changes nothing. A parameter that is not a UI_LevelPoint
		// returns before base.OnShow.
		if (IsShowing)
			return;

		levelPoint = _parameterExtend as UI_LevelPoint;
		if (levelPoint == null)
			return;

		base.OnShow ();
		UIManager.Instance.ShowUI(typeof(UI_Coin).Name,null,UIManager.UIRootType.Normal);

		RuntimeGlobalValue.IsGo = true;
		StopCoroutine ("ChangePos");
		StartCoroutine ("ChangePos");
      
		mapCamera = GameObject.FindObjectOfType<UI_LevelCamera>();
		if (mapCamera)
		{
			mapCamera.MoveToCenter (levelPoint.transform.position, 1f);
		}

		// Removes the previous effect before creating one parented to the new point, so switching
		// points leaves only one effect.
		EffectAssetManager.Instance.DestroyEffect (pointEffect);
		EffectAssetManager.Instance.CreateEffect ("changjing_xuanguan_2",levelPoint.transform,delegate(GameObject o) {
			pointEffect = o;
		});

        // The claim button appears only when the main task state is set and this point directly
        // follows saved progress. Example: progress 3 and levelId 4.
        if (TaskAssetManager.Instance.GetMainTaskState&&SaveDataManager.LevelProgress==levelPoint.levelId-1)
        {
            goBtn.SetActive(false);
            getBtn.SetActive(true);
        }
        else
        {
            goBtn.SetActive(true);
            getBtn.SetActive(false);
        }
		// Level id 0 gets no task info, stars or rewards filled in.
		if (levelPoint.levelId != 0)
		{
			InitTaskInfo(levelPoint.levelId);
		}
	}

    private void ChangePos()
    {
       // Slides in over 0.2 s, then eases to the origin over 0.1 s.
       TweenPosition temp = UITweener.Begin<TweenPosition>(gameObject, 0.2f);
       temp.from = rightpos;
       temp.to = Leftpos;
       temp.SetOnFinished(delegate()
       {
           TweenPosition.Begin(gameObject, 0.1f, Vector3.zero);
         
       });
    }

	/// <summary>
	/// 初始化关卡任务
	/// </summary>
	/// <param name="levelId">关卡ID</param>
	private void InitTaskInfo(int levelId)
	{
		bool isPassedMission = false;
		// Any level other than the one right after the current main ID counts as passed.
		if (SaveDataManager.CurrentMainID != levelId - 1) 
		{
			isPassedMission = true;
		}
		// Turns on one star object per star earned, so starList needs at least that many entries.
		for(int i = 0;i < TaskAssetManager.Instance.GetTargetLevelStar(levelId);++i)
		{
			starList[i].SetActive(true);
		}
		TaskAssetManager.TaskDataForUI taskData = TaskAssetManager.Instance.SetRunningMainUI (levelId);
		// With no task data it shows placeholder text, hides both buttons and all rewards, and
		// sets progress back to levelId - 1.
		if (taskData == null)
		{
			taskTitle.text = "未开放关卡";
			taskTarget[0].text = "过一会儿告诉你";
			taskTarget[1].text = "过一会儿告诉你";
			taskTarget[2].text = "过一会儿告诉你";
			taskDesc.text = "敬请期待";


			goBtn.SetActive(false);
			getBtn.SetActive(false);
			foreach(UI_RewardItem item in rewards)
			{
				item.gameObject.SetActive(false);
			}
			//关卡地图上暂无对应任务,提高容错率
			SaveDataManager.LevelProgress = levelId - 1;
			return;
		}
		taskTitle.text = taskData.name + (isPassedMission ? "(已完成)" : string.Empty);

		//标题
		for (int i = 0; i < taskTarget.Count; ++i) {
			// Row 0 is marked complete from the saved main task state. The other rows compare
			// parsed current and max progress strings, and int.Parse throws on text that is not a
			// number.
			if (i == 0) {
				if (SaveDataManager.GetMainTaskState (levelId - 1)) {
					taskTarget[i].transform.parent.GetComponent<UISprite>().spriteName = "level_complete";				
				}
			} else {
				
				if(int.Parse(taskData.curProgressForMain[i]) >= int.Parse(taskData.maxProgressForMain[i]))
				{
					taskTarget[i].transform.parent.GetComponent<UISprite>().spriteName = "level_complete";
				}
			}

			// Each detail string is a format with max progress as {0}. The task arrays must be at
			// least as long as taskTarget.
			taskTarget [i].text = string.Format (taskData.details [i], taskData.maxProgressForMain[i]);
		}
		
		string text = taskData.description;
		// A passed mission shows the one-random-reward text and the level's reward list; otherwise
		// it shows the task's own rewards.
		taskDesc.text = isPassedMission ? "随机获得以下奖励中的一个" : text;
		taskId = taskData.id;

		//奖励
		Dictionary<RewardData.eRewardType, int> result = isPassedMission ? RewardAssetManager.Instance.GetLevelRewardList(levelId): RewardAssetManager.Instance.GetRewardList (taskData.rewardId);
		// Slot i shows the i-th dictionary key. Slots beyond the reward count are hidden, and
		// rewards beyond the slot count are not shown.
		List<RewardData.eRewardType> sortRewardTypes = new List<RewardData.eRewardType> (result.Keys);

		for (int i = 0; i < rewards.Count; ++i)
		{
			if (i < result.Count)
			{
				rewards[i].gameObject.SetActive(true);
				RewardData.eRewardType type = sortRewardTypes[i];
				rewards[i].SetData(result[type],type.ToString());
				
			}
			else
			{
				rewards[i].gameObject.SetActive(false);
			}
		}

		if (uiGrid) 
		{
			uiGrid.Reposition ();
		}
	}
	/// <summary>
	/// 击中事件 
	/// </summary>
	/// <param name="clickedObj">Clicked object.</param>
	public override void OnClickEventEntry (GameObject clickedObj)
	{
		base.OnClickEventEntry (clickedObj);
		// While IsGo is false, clicks reach only the base handler.
		if (RuntimeGlobalValue.IsGo)
		{
			if (clickedObj.name == "DescriptionBtn")
			{
				ChangePanel();
			}
			if(clickedObj.name=="ReturnButton")
			{
				AudioController.Instance.Play(SoundID.ReturnKey, false, 6);
				Moveto();
			}
			else if (clickedObj.name == "_Background2")
			{
			Moveto();
			}
			else if(clickedObj.name=="Get")
			{
				Moveto();
				// Claiming closes the panel, completes the main task, opens the reward popup and
				// refreshes coins.
				TaskAssetManager.Instance.OnCompleteData(TaskData.eTaskType.Main,taskId);
				ShowRewards();
				UIManager.UIEventNotify(UIEventType.UpdataCoinData,true);

				JavaCommunication.Instance.OnTDEvent(string.Format("第{0}关领取奖励",levelPoint.levelId),string.Empty);
			}
			else if(clickedObj.name=="Go")
			{
                if (levelPoint.levelId != 0)
                {
                    // With zero stamina it only shows a tip and logs an event; the level does not
                    // start.
                    if (SaveDataManager.BloodCount == 0)
                    {
                        UI_TipFrame.ShowTip("体力", "没有体力了,快去商店购买吧", 1);
						JavaCommunication.Instance.OnTDEvent(string.Format("第{0}关点GO体力不足统计",levelPoint.levelId),string.Empty);
                    }
                    else
                    {
                        (GameFlow.Instance.GetState((long)GameFlowState.E_GuideMode) as G_GuideMode).SetParam(G_GuideMode.EnterMode.BeforeLevel,false);
                        GlobalEvent.NotifyLevelMode(levelPoint.levelId);
                        UIManager.UIEventNotify(UIEventType.PlayTilieffect, clickedObj);
                        // Blocks input for the 1.5 s effect. The events below are logged right
                        // away, before the timer fires and switches state.
                        RuntimeGlobalValue.DisableInputEvent(true);
                        CustomerUpdateMono.Instance.SetTimer(1.5f, delegate
                        {
                            RuntimeGlobalValue.DisableInputEvent(false);
                            (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).SetLevelId(levelPoint.levelId);
                            UIManager.Instance.CloseAllUI();
                            GameFlow.Instance.SetState((long)GameFlowState.E_RunReady);
                        });
						//记录关卡帧率
						JavaCommunication.Instance.RecordLevel(levelPoint.levelId.ToString(),FramesPerSecond.mInstance.fps.ToString());
						//关卡开始统计
						JavaCommunication.Instance.OnTDMissionBegin(string.Format("关卡_{0}",levelPoint.levelId));
						//首次进入关卡统计
						if(levelPoint.levelId > SaveDataManager.FirstEnterLevel)
						{
							SaveDataManager.FirstEnterLevel = levelPoint.levelId;
							JavaCommunication.Instance.OnTDEvent(string.Format("第{0}关首次进入",levelPoint.levelId),string.Empty);
						}
                    }
                }
            }

		}
	}

	private void ChangePanel()
	{
		// Uses the first target row's parent as the toggle state and swaps between the target rows
		// and the description.
		if (taskTarget [0].transform.parent.active)
		{
			foreach(UILabel label in taskTarget)
			{
				label.transform.parent.gameObject.SetActive(false);
			}

			taskDesc.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			foreach(UILabel label in taskTarget)
			{
				label.transform.parent.gameObject.SetActive(true);
			}

			taskDesc.transform.parent.gameObject.SetActive(false);
		}
	}

	private void ShowRewards()
	{
		// Three popup slots, each filled from the active reward at the same index. With exactly
		// one active reward, rewards[0] goes into the middle slot. Example: only rewards[0] active
		// gives icons "", icon, "".
		string[] Icons = new string[3] { string.Empty, string.Empty, string.Empty };
		string[] Numbers = new string[3] { string.Empty, string.Empty, string.Empty };
		int n = 0;
		if (rewards != null) {
			for (int i = 0; i < rewards.Count; i++)
			{
				if (rewards[i].active) {
					n++;
					Icons[i] = rewards[i].rewardIcon.spriteName;
					Numbers[i] = rewards[i].rewardCount.text;
				}
			}
			if (n == 1)
			{
				Icons = new string[3] { string.Empty, string.Empty, string.Empty };
				Numbers = new string[3] { string.Empty, string.Empty, string.Empty };
				Icons[1] = rewards[0].rewardIcon.spriteName;
				Numbers[1] = rewards[0].rewardCount.text;
			}
			UI_BuysuccessToget.ShowMsg(Icons,Numbers, delegate
			{
				// Closing the popup reopens the map in OpenNext mode, which plays the unlock of
				// the next point.
				UIManager.Instance.ShowUI("UI_LevelMode",UI_LevelMode.EnterMode.OpenNext,UIManager.UIRootType.Normal);
			}, "UI_GetRewardFont");
		}
	}

	private void Moveto(){
		// Slides out over 0.1 s and closes the panel only when the tween ends.
		TweenPosition temp =TweenPosition.Begin (this.gameObject, 0.1f, rightpos);
		temp.SetOnFinished (delegate()
		{
			UIManager.Instance.CloseUI("UI_LevelReady",true);
		});
    }

	/// <summary>
	/// 隐藏
	/// </summary>
	protected override void OnHide ()
	{
		base.OnHide ();
		EffectAssetManager.Instance.DestroyEffect(pointEffect);
	}
}
