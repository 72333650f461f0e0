/*
 * Drives the task window, which shows one main (story) task, a timed task and a list of daily
 * tasks, each bound to a UI_Task_Items view. On show it picks the active tab, fills every view
 * from TaskAssetManager and RewardAssetManager through the setParam_* methods, and plays the daily
 * unlock animation once. Clicks on a view's child buttons are routed by object name: GO opens the
 * view's DirectionUI, and GetReward completes the task and rebuilds the views. Timer and
 * timed-task events arrive through UIManager handlers added in Init and removed in Dispose, and
 * the return button plays a scale-and-fade tween before hiding.
 */
using UnityEngine;
using GameCommon;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class UI_TaskAndAchieve : UIBase
{
    private GameObject mainItem;

    public GameObject listGrid;

    private List<GameObject> dailyItem = new List<GameObject>();

    private GameObject go;

    private GameObject goAch;

    #region TaskPanelObjcet
    public GameObject TaskPanel;

    public UIButton TaskButton;

    public UI_Task_Items storyItem;
    public UI_Task_Items timeItem;
    public List<UI_Task_Items> dailyItems;

    public UIButton mainTaskButton;

    public UIButton dailyTaskButton;

    public UIButton timeTaskButton;

    public GameObject dailyLockedObj;

    #endregion          
    /// <summary>
    /// Target scales for the closing tween in Changescale: the window first grows to Maxscale, then
    /// shrinks to Minscale while fading out.
    /// </summary>
    public Vector3 Minscale = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 Maxscale = new Vector3(1.1f, 1.1f, 1.1f);
    protected override void Init()
    {
        base.Init();

        // Both events route to OnEvent; Dispose removes the same pair, so adding an event here
        // needs a matching unregister there.
        UIManager.RegisterUIEventHander(UIEventType.ShowTaskTimeout, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.NotifyTimeTaskChanged, OnEvent);

        go = AssetLoader.Instance.LoadPreAsset("TaskItems");
        goAch = AssetLoader.Instance.LoadPreAsset("AchieveItems");
    }
    #region Timedtask
    protected override  void  Dispose ()
    {
        base.Dispose();

        UIManager.UnregisterUIEventHander(UIEventType.ShowTaskTimeout, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.NotifyTimeTaskChanged, OnEvent);
        
    }

    /// <summary>
    /// For ShowTaskTimeout, param is a count of seconds read through its string form; for example
    /// 125 gives min 2 and sec 5 in the timer label. NotifyTimeTaskChanged only re-runs SetTimebtn.
    /// </summary>
    private void OnEvent(UIEventType eventType, object param)
    {
        if (eventType == UIEventType.ShowTaskTimeout)
        {
            string str = "{0}分{1}秒以后任务结束";
            int min = int.Parse(param.ToString()) / 60;
            int sec = int.Parse(param.ToString()) % 60;
            timeItem.Timeout.text = string.Format(str, min, sec);
        }
        if (eventType == UIEventType.NotifyTimeTaskChanged)
        {
            SetTimebtn();
        }
    }
    #endregion

    /// <summary>
    /// Syncs the timed-task tab with TmpSaveData.currentTimeNum, where -1 means there is no timed
    /// task; it does nothing unless this window is showing, so an event received while hidden
    /// changes nothing until the next OnShow.
    /// </summary>
    void SetTimebtn()
    {
        if (TmpSaveData.currentTimeNum != -1)
        {
            if (UIManager.Instance.IsShowing(typeof(UI_TaskAndAchieve).Name))
            {
                timeTaskButton.gameObject.SetActive(true);
                setParam_Times();
            }
        }
        else
        {
            if (UIManager.Instance.IsShowing(typeof(UI_TaskAndAchieve).Name))
            {
                timeTaskButton.gameObject.SetActive(false);
                timeItem.gameObject.SetActive(false);
                // With the timed task gone, moving the toggle to the main tab keeps a visible tab
                // selected.
                mainTaskButton.gameObject.GetComponent<UIToggle>().value = true;
            }
        }
    }

    #region Click
    /// <summary>
    /// Buttons are told apart by GameObject name; the GO and GetReward branches expect the clicked
    /// object's parent to carry UI_Task_Items.
    /// </summary>
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "ReturnButton")
        {
            AudioController.Instance.Play(GameCommon.SoundID.ReturnKey,false,6);
            // Stopping the named coroutine first makes a second press restart the close animation
            // instead of running two at once; StopCoroutine by string only reaches coroutines
            // started by string, as here.
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");
        }
        else if (clickedObj.name == "GO")
        {
            string ui= clickedObj.transform.parent.GetComponent<UI_Task_Items>().DirectionUI;
            // All UI is closed before the target opens; UI_LevelMode is opened with
            // EnterMode.OpenCurrent as its parameter.
            UIManager.Instance.CloseAllUI();
			if(ui.Equals("UI_LevelMode"))
				UIManager.Instance.ShowUI (ui,(UI_LevelMode.EnterMode.OpenCurrent));
			else UIManager.Instance.ShowUI(ui);
        }
        else if (clickedObj.name == "GetReward")
        {         
            int id = clickedObj.transform.parent.GetComponent<UI_Task_Items>().ID;
            GameCommon.TaskData.eTaskType type = clickedObj.transform.parent.GetComponent<UI_Task_Items>().Type;
            // Completion is recorded first, but the popup and reporting below read the reward
            // sprites and counts still on the view, which the refresh further down overwrites, so
            // these steps must stay in this order.
            TaskAssetManager.Instance.OnCompleteData(type,id);
            ShowRewards(clickedObj);

            UI_Task_Items claimedItem = clickedObj.transform.parent.GetComponent<UI_Task_Items>();
            for (int i = 0, total = claimedItem.Rewards.Length; i < total; i++)
            {
                if (NGUITools.GetActive(claimedItem.Rewards[i]))
                {
                    string name = claimedItem.Rewards[i].spriteName;
                    // The amount is parsed back from the label text on screen, so it equals what
                    // the player saw.
                    int amount = Convert.ToInt32(claimedItem.RewardsCount[i].text);
               
                    JavaCommunication.Instance.OnTDReward(amount, name);
                }
            }
            if (type == GameCommon.TaskData.eTaskType.Daily)
            {
                // 每日任务达成领取次数
                JavaCommunication.Instance.OnTDEvent("每日任务达成领取次数", string.Empty);
            }

            // Asks listeners to refresh coin displays, then rebuilds the views for the new task
            // state; for a timed task SetTimebtn also updates or hides the timed tab.
            UIManager.UIEventNotify(UIEventType.UpdataCoinData,true);
            OnInitTaskInfo();
            if (type == GameCommon.TaskData.eTaskType.Time)
            {
                SetTimebtn();
            }
        }
        else if (clickedObj.name == "LockCollider")
        {
            // Shows the locked-daily tip on the top root, then refreshes the views.
            UIManager.Instance.ShowUI(typeof(UI_LockTip).Name, "UI_LockTip_font4", UIManager.UIRootType.Top);
            OnInitTaskInfo();
        }
    }

    /// <summary>
    /// Builds the three-slot arrays that UI_BuysuccessToget.ShowMsg shows, copying each active
    /// reward into the same slot index; unused slots stay string.Empty.
    /// </summary>
    void ShowRewards(GameObject clickedObj)
    {
        UI_Task_Items item = clickedObj.transform.parent.GetComponent<UI_Task_Items>();
        string[] spirteList = new string[3] { string.Empty, string.Empty, string.Empty };
        string[] countList = new string[3] { string.Empty, string.Empty, string.Empty };
        int count = 0;
        for (int i = 0; i < item.Rewards.Length; i++)
        {
            if (item.Rewards[i].active)
            {                            
				count++;
            	spirteList[i] = item.Rewards[i].spriteName;           
                countList[i] = item.RewardsCount[i].text;
            }
        }

		// With a single active reward the arrays are reset and slot 0's sprite and count are
		// written to index 1, the middle entry of the three.
		if(count==1)
		{
			spirteList = new string[3] { string.Empty, string.Empty, string.Empty };
			countList = new string[3] { string.Empty, string.Empty, string.Empty };
            spirteList [1] = item.Rewards[0].spriteName;
			countList[1] = item.RewardsCount[0].text;
		}
        UI_BuysuccessToget.ShowMsg(spirteList, countList, null, "UI_GetRewardFont");
    }

    /// <summary>
    /// Scales up to Maxscale over 0.07 s, then shrinks to Minscale over 0.1 s while alpha fades to
    /// 0 over 0.15 s; after another 0.1 s the window hides and UI_Menu, UI_Set and UI_Coin are
    /// shown, so hiding happens before the fade ends.
    /// </summary>
    IEnumerator Changescale()
    {
        AudioController.Instance.Play(GameCommon.SoundID.UI_Back,false,2);
        TweenScale.Begin(this.gameObject, 0.07f, Maxscale);   
		yield return new WaitForSeconds (0.07f);  
        TweenScale.Begin(this.gameObject, 0.1f, Minscale); 
		
        TweenAlpha.Begin(this.gameObject,0.15f,0);
        yield return new WaitForSeconds(0.1f);  
        Hide();
        UIManager.Instance.ShowUI(typeof(UI_Menu).Name);    
        UIManager.Instance.ShowUI(typeof(UI_Set).Name);
        UIManager.Instance.ShowUI(typeof(UI_Coin).Name);
    }

    #endregion

    /// <summary>
    /// Story param set.
    /// </summary>
    void setParam_story()
    {
        // Every state button is hidden first so that at most one of GO, GetReward or Complete is
        // active after the checks at the end.
        foreach (UIButton button in storyItem.States)
        {
            button.gameObject.SetActive(false);
        }
        //根据任务进度 获取任务条目
        TaskAssetManager.TaskDataForUI data =
            TaskAssetManager.Instance.SetUIParams(TaskData.eTaskType.Main, SaveDataManager.CurrentMainID);

        // The task row comes from SaveDataManager.CurrentMainID, and its reward id selects the
        // reward list below.
        storyItem.RewardID = data.rewardId;

        //获取奖励标识字典
        Dictionary<RewardData.eRewardType, int> rewardDictionary =
            RewardAssetManager.Instance.GetRewardList(storyItem.RewardID);
        // Keys are copied into a list so reward slot i can be paired with the i-th key.
        List<RewardData.eRewardType> rewardType = new List<RewardData.eRewardType>(rewardDictionary.Keys);

        storyItem.Name.text = data.name;
        storyItem.Description.text = data.description;
        // One details string per Details label; data.details must hold at least as many entries as
        // there are labels.
        for (int i = 0; i < storyItem.Details.Count; i++)
        {
            storyItem.Details[i].text = data.details[i];
        }
        // The main task shows no partial progress: the label reads 100 and the slider is full when
        // GetMainTaskState is true, otherwise 0.
        if (TaskAssetManager.Instance.GetMainTaskState)
        {
            storyItem.Progress_Current.text = "100";
            storyItem.Progress_Slider.value = 1;
        }
        else
        {
            storyItem.Progress_Current.text = "0";
            storyItem.Progress_Slider.value = 0;
        }
        // The first rewardDictionary.Count slots show a reward and the rest are hidden; with 2
        // rewards and 3 slots, slots 0 and 1 are filled and slot 2 is hidden. The sprite name is
        // the reward type's enum name.
        for (int i = 0; i < storyItem.Rewards.Length; i++)
        {
            if (i < rewardDictionary.Count)
            {
                storyItem.Rewards[i].gameObject.SetActive(true);

                RewardData.eRewardType reawrd = rewardType[i];
                storyItem.RewardsCount[i].text = rewardDictionary[reawrd].ToString();
                storyItem.Rewards[i].spriteName = reawrd.ToString();
				// Resizes the sprite to the native size of its new image.
				storyItem.Rewards[i].MakePixelPerfect();
            }
            else
            {
                storyItem.Rewards[i].gameObject.SetActive(false);
            }
        }
        storyItem.ID = data.id;
        storyItem.Type = data.type;

        storyItem.DirectionUI = data.direction;

        // buttonState selects the button: from 0 up to below 1 shows GO, 1 or more shows
        // GetReward, -1 shows Complete; any other negative value leaves all three hidden. First
        // throws if no state button has the expected name.
        if (data.buttonState < 1 && data.buttonState >= 0)
        {
            storyItem.States.First<UIButton>(c => c.gameObject.name == "GO")
                    .gameObject.SetActive(true);
        }
        if (data.buttonState >= 1)
        {
            storyItem.States.First<UIButton>(c => c.gameObject.name == "GetReward")
                    .gameObject.SetActive(true);
        }
        if (data.buttonState == -1)
        {
            storyItem.States.First<UIButton>(c => c.gameObject.name == "Complete")
                    .gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// set daily panel param;
    /// </summary>
    void setParam_daily()
    {
        // Daily view i shows the task whose id TmpSaveData.getDailyID(i) returns.
        for (int i = 0; i < dailyItems.Count; i++)
        {
            UI_Task_Items dailyItem = dailyItems[i];

            foreach (UIButton button in dailyItem.States)
            {
                button.gameObject.SetActive(false);
            }
            int taskId = TmpSaveData.getDailyID(i);
            //获取任务条目
            TaskAssetManager.TaskDataForUI data =
                TaskAssetManager.Instance.SetUIParams(TaskData.eTaskType.Daily, taskId);
            //获取奖励标识字典
            var rewardDictionary =
                RewardAssetManager.Instance.GetRewardList(data.rewardId);


            dailyItem.RewardID = data.rewardId;
            //Name
            dailyItem.Name.text = data.name;
            dailyItem.Details[0].text = data.details[0];
            //Progress
            dailyItem.Progress_Current.text = data.curProgress.ToString();
            dailyItem.Progress_Max.text = data.maxProgress.ToString();
            // Fill ratio, e.g. 3 of 5 gives 0.6.
            dailyItem.Progress_Slider.value = (float)data.curProgress / (float)data.maxProgress;
            // Once progress meets or passes the goal, the current label copies the max, so 7 of 5
            // reads 5.
            if (data.curProgress >= data.maxProgress)
            {
                dailyItem.Progress_Current.text = dailyItem.Progress_Max.text;
            }
            //Rewards 
            foreach (var reward in rewardDictionary)
            {
                // Daily views use only reward slot 0; every entry writes it, so with several
                // rewards the last one enumerated remains.
                dailyItem.RewardsCount[0].text = reward.Value.ToString();
                dailyItem.Rewards[0].spriteName = reward.Key.ToString();
				dailyItem.Rewards[0].MakePixelPerfect();
            }
            dailyItem.ID = data.id;
            dailyItem.Type = data.type;

            dailyItem.DirectionUI = data.direction;

            // The slider is switched back on at each refresh because the Complete case below hides
            // it.
            dailyItem.Progress_Slider.gameObject.SetActive(true);
            if (data.buttonState < 1 && data.buttonState >= 0)
            {
                dailyItem.States.First<UIButton>(c => c.gameObject.name == "GO")
                        .gameObject.SetActive(true);
            }
            if (data.buttonState >= 1)
            {
                dailyItem.States.First<UIButton>(c => c.gameObject.name == "GetReward")
                        .gameObject.SetActive(true);
            }
            if (data.buttonState == -1)
            {
                dailyItem.Progress_Slider.gameObject.SetActive(false);
                dailyItem.States.First<UIButton>(c => c.gameObject.name == "Complete")
                        .gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// ch timedtask param 
    /// </summary>
    void setParam_Times()
    {
        // Same steps as setParam_story, for the timed task selected by TmpSaveData.currentTimeNum.
        foreach (UIButton button in timeItem.States)
        {
            button.gameObject.SetActive(false);
        }
        //根据任务进度 获取任务条目
        TaskAssetManager.TaskDataForUI data =
           TaskAssetManager.Instance.SetUIParams(TaskData.eTaskType.Time, TmpSaveData.currentTimeNum);

        timeItem.RewardID = data.rewardId;

        //获取奖励标识字典
        Dictionary<RewardData.eRewardType, int> rewardDictionary =
            RewardAssetManager.Instance.GetRewardList(timeItem.RewardID);
        List<RewardData.eRewardType> rewardType = new List<RewardData.eRewardType>(rewardDictionary.Keys);

        timeItem.Details[0].text = data.details[0];
        timeItem.Progress_Current.text = data.curProgress.ToString();
        timeItem.Progress_Max.text = data.maxProgress.ToString();
        // e.g. 2 of 4 gives 0.5; only above the goal is the current label replaced by the max.
        timeItem.Progress_Slider.value = ((float)data.curProgress / (float)data.maxProgress);
        if (data.curProgress > data.maxProgress)
        {
            timeItem.Progress_Current.text = timeItem.Progress_Max.text;
        }
        // Reward slots are filled as in setParam_story, without MakePixelPerfect.
        for (int i = 0; i < timeItem.Rewards.Length; i++)
        {
            if (i < rewardDictionary.Count)
            {
                timeItem.Rewards[i].gameObject.SetActive(true);

                RewardData.eRewardType reawrd = rewardType[i];
                timeItem.RewardsCount[i].text = rewardDictionary[reawrd].ToString();
                timeItem.Rewards[i].spriteName = reawrd.ToString();
            }
            else
            {
                timeItem.Rewards[i].gameObject.SetActive(false);
            }
        }
        timeItem.ID = data.id;
        timeItem.Type = data.type;

        timeItem.DirectionUI = data.direction;

        if (data.buttonState < 1 && data.buttonState >= 0)
        {
            timeItem.States.First<UIButton>(c => c.gameObject.name == "GO")
                    .gameObject.SetActive(true);
        }
        if (data.buttonState >= 1)
        {
            timeItem.States.First<UIButton>(c => c.gameObject.name == "GetReward")
                    .gameObject.SetActive(true);
        }
        if (data.buttonState == -1)
        {
            timeItem.States.First<UIButton>(c => c.gameObject.name == "Complete")
                    .gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The tab toggles set here are overridden by ChangeDefaultPanel at the end, which picks the
    /// visible panel from the show parameter.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        // UIScaleControl is added only on the first show.
        if(this.gameObject.GetComponent<UIScaleControl>() == null)
        {
            this.gameObject.AddComponent<UIScaleControl>();
        }
        if (TmpSaveData.currentTimeNum != -1)
        {
            SetTimebtn();
            timeTaskButton.GetComponent<UIToggle>().value = true;
        }
        else
        {
            mainTaskButton.GetComponent<UIToggle>().value = true;
            timeTaskButton.gameObject.SetActive(false);
            SetTimebtn();
        }
        // Tells listeners to hide the menu part while this window is open; OnHide sends true to
        // restore it.
        UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
        OnInitTaskInfo();
        // Status 1 marks a freshly unlocked daily tab: OnInitTaskInfo above left it locked, and
        // the animation sets the status to 2 and rebuilds.
        if (SaveDataManager.GetUnlockStatus("Key_Daily") == 1)  //new unlock
        {            
            OnShowUnlockAnimation();
        }
        ChangeDefaultPanel();
    }

    /// <summary>
    /// Daily tasks are filled and clickable only once guide progress passes 4 and the unlock status
    /// is 2; otherwise the daily tab's collider is off. The story view is refreshed in both cases.
    /// </summary>
    void OnInitTaskInfo()
    {
        if ((SaveDataManager.GuideProgress) > 4 && SaveDataManager.GetUnlockStatus("Key_Daily")== 2) //already unlock
        {
            dailyLockedObj.SetActive(false);
            dailyTaskButton.collider.enabled = true;
            setParam_daily();
        }
        else
        {
            dailyTaskButton.collider.enabled = false;
        }
        setParam_story();
    }
	
    public void OnShowUnlockAnimation()
    {
        StartCoroutine(OnPlayingAnimation());
    }

    /// <summary>
    /// Status is saved as 2 before the clip plays, so a later show does not replay the unlock; the
    /// lock object hides and the views rebuild once the clip "sui" stops, or at once when that clip
    /// is absent.
    /// </summary>
    public IEnumerator OnPlayingAnimation()
    {
        SaveDataManager.SetUnlockStatus("Key_Daily",2);
        Animation anim1 = dailyLockedObj.GetComponentInChildren<Animation>();
        if (anim1["sui"] != null)
        {
            anim1.Play("sui");
        }
        while (anim1.isPlaying)
        {
            yield return null;
        }
        dailyLockedObj.SetActive(false);
        OnInitTaskInfo();
    }


    protected override void OnHide()
    {
        base.OnHide();
        UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
    }



    private void ChangeDefaultPanel()
    {
        // The show parameter, when given, is the task type; with none, default(TaskData.eTaskType)
        // is used. Only Time opens the timed panel, and any other type shows the story panel.
        TaskData.eTaskType tasktype = _parameterExtend == null? default(TaskData.eTaskType): (TaskData.eTaskType)_parameterExtend;
        if (tasktype == TaskData.eTaskType.Time)
        {
	     	storyItem.gameObject.SetActive(false);
           	timeItem.gameObject.SetActive(true);

            mainTaskButton.GetComponent<UIToggle>().value = false;
            timeTaskButton.GetComponent<UIToggle>().value = true;
        }
        else
        {
            storyItem.gameObject.SetActive(true);
            timeItem.gameObject.SetActive(false);

            mainTaskButton.GetComponent<UIToggle>().value = true;
            timeTaskButton.GetComponent<UIToggle>().value = false;
           
        }        
    }
}
