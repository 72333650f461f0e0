/*
 * Tracks the game's main, daily and timed tasks and turns gameplay events into task progress,
 * rewards and level stars. At start it splits the task table by type and, once per second, counts
 * online time, which unlocks timed tasks and runs their countdown. Condition events arrive through
 * OnEvent, which keeps per-run values and accumulated values. NormalCondition and OtherCondition
 * then write progress ratios into TmpSaveData, where -1 marks a claimed task and 1 a finished one.
 * SaveData closes a run, GetData seeds the accumulated totals before one, and the UI reads results
 * through SetUIParams, SetRunningMainUI and the star members.
 */
using UnityEngine;
using GameCommon;
using System.Collections.Generic;
using System;

public class TaskAssetManager : MonoBehaviour 
{
	public static TaskAssetManager Instance = null;
	
	//用来存放当前任务信息
	private TaskData mainTask;//任务类型为Main
	/// <summary>
	/// Cached timed task, resolved lazily by TimeTask from TmpSaveData.currentTimeNum and cleared
	/// when the task expires or is claimed.
	/// </summary>
	private TaskData timeTask;//任务类型为Time
	/// <summary>
	/// Cached daily tasks for the four daily slots, rebuilt by DailyTask after a claim sets it to
	/// null.
	/// </summary>
	private List<TaskData> dailyTask;
	/// <summary>
	/// Zero means not yet known; LoadedLevelId then asks the level game state for it.
	/// </summary>
	private int loadedLevelId;
	private int expendMainID = -1;
	/// <summary>
	/// Filled from the "TaskList" data file in Start, then split by type into the three lists
	/// below, which keep the file order.
	/// </summary>
	private List<TaskData> AllTaskList = new List<TaskData>();
	private List<TaskData> _MainTaskList = new List<TaskData>();
	private List<TaskData> _DailyTaskList = new List<TaskData>();
	private List<TaskData> _TimeTaskList = new List<TaskData>();

	private int LoadedLevelId
	{
		get
		{
			// A level id of 0 counts as unset, so the value is fetched again on every access until
			// a nonzero id is stored.
			if ( loadedLevelId == 0 )
			{
				loadedLevelId = ((GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).NowLevelId);
			}
			
			return loadedLevelId;
		}
		set
		{
			loadedLevelId = value;
		}
	}
	private TaskData MainTask
	{
		get
		{
			if ( mainTask == null )
			{
				// The next main task is the one whose ID is one above the saved CurrentMainID; for
				// example, CurrentMainID 4 selects ID 5.
				mainTask = _MainTaskList.Find(c=>c.ID == SaveDataManager.CurrentMainID + 1);
				if ( mainTask == null )
				{
					// When no task has that ID, the last main task in the list stays selected.
					mainTask = _MainTaskList[_MainTaskList.Count - 1];
				}
			}
			return mainTask;
		}
		set
		{
			mainTask = value;
		}
	}
	private TaskData TimeTask
	{
		get
		{
			if( timeTask == null )
			{
				// The slot number currentTimeNum (0 or 1) gives a stored index, and the task whose
				// ID is one above that index is picked. TaskReceive depends on currentTimeNum
				// being set before this getter runs.
				timeTask = _TimeTaskList.Find(c=>c.ID == TmpSaveData.getTimeID(TmpSaveData.currentTimeNum) + 1);
			}
			return timeTask;
		}
		set
		{
			timeTask = value;
		}
	}
	private List<TaskData> DailyTask
	{
		get
		{
			if ( dailyTask == null )
			{
				dailyTask = new List<TaskData>();
				for (int i = 0; i < 4; i++)
				{
					// getDailyID returns a position in _DailyTaskList, as stored by
					// RestartCondition, and not a task ID.
					dailyTask.Add(_DailyTaskList[TmpSaveData.getDailyID(i)]);
				}
			}
			return dailyTask;
		}
		set
		{
			dailyTask = value;
		}
	}
	private TaskData CurrentDaily(int ID)
	{
		// Searches the cached daily tasks for ID one above the given value, so value 2 finds the
		// task with ID 3. The same value is the key for getDailyProgress.
		return DailyTask.Find(c=>c.ID == ID + 1);
	}
	
	private void Awake()
	{
		Instance = this;
		
		// Each of the three event names feeds OnEvent, and OnDestroy removes the same three
		// handlers.
		GlobalEvent.Instance.Subscribe("Task_Condition_Change", OnEvent);
		GlobalEvent.Instance.Subscribe("Task_Condition_Change_Other",OnEvent);
		GlobalEvent.Instance.Subscribe("Task_Level_Mode",OnEvent);
	}
	
	private void Start() 
	{
		// The task lists must be filled before any lazy property such as MainTask or TimeTask is
		// read, and before the condition type lists are used by SaveData, GetData or ClearTmp.
		InitialAllItems();
		InitialConditionTypes();
		
		// Calls TimeOnline once per second, starting at once, so onlineTime counts seconds.
		InvokeRepeating("TimeOnline", 0, 1);
		// Starts with no timed task active, which lets TimeOnline hand out one when the time marks
		// are reached.
		TmpSaveData.currentTimeNum = -1;
		TmpSaveData.setTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum),-1);
	}

	private void TimeOnline()
	{
		TmpSaveData.onlineTime++;
		// After 600 seconds online, timed slot 0 starts, but only if no timed task is running. At
		// 1805 seconds slot 1 starts under the same condition. Each mark is an exact match, so it
		// is checked on one tick only.
		if ( TmpSaveData.onlineTime == 600 && TmpSaveData.currentTimeNum == -1)
		{
			TmpSaveData.currentTimeNum = 0;
			TaskReceive();
		}
		if ( TmpSaveData.onlineTime == 1805 && TmpSaveData.currentTimeNum == -1)
		{
			TmpSaveData.currentTimeNum = 1;
			TaskReceive();
		}

		if ( startControl )
		{
			// Countdown of the active timed task. For example, with a FailTime of 300, the UI
			// shows 299 after the first tick, and the task expires on the 300th tick.
			timeGetting ++;
			UIManager.UIEventNotify(UIEventType.ShowTaskTimeout, timeFailing - timeGetting);
			if( timeGetting >= timeFailing )
			{
				// On expiry the slot is freed, and the cache and flags are reset so
				// NormalCondition stops updating the timed task.
				TmpSaveData.currentTimeNum = -1;
				UIManager.UIEventNotify(UIEventType.NotifyTimeTaskChanged,false);
				startControl = false;
				hasTimeTaskInfo = false;
				TimeTask = null;
			}
		}
	}
	/// <summary>
	/// Length of the current timed task in seconds, parsed from its FailTime.
	/// </summary>
	float timeFailing = 0;
	/// <summary>
	/// Seconds elapsed since the timed task was received.
	/// </summary>
	float timeGetting = 0;
	/// <summary>
	/// Enables the per-second countdown in TimeOnline.
	/// </summary>
	bool startControl = false;
	/// <summary>
	/// Guards NormalCondition, so it reads TimeTask only while a timed task is running.
	/// </summary>
	bool hasTimeTaskInfo = false;
	private void TaskReceive()
	{
		// FailTime is stored as text and read as whole seconds.
		timeFailing = int.Parse(TimeTask.FailTime);
		timeGetting = 0;
		
		hasTimeTaskInfo = true;
		startControl = true;
		UIManager.UIEventNotify(UIEventType.NotifyTimeTaskChanged,true);
	}
	
	private void OnDestroy()
	{
		GlobalEvent.Instance.Unsubscribe("Task_Condition_Change", OnEvent);
		GlobalEvent.Instance.Unsubscribe("Task_Condition_Change_Other",OnEvent);
		GlobalEvent.Instance.Unsubscribe("Task_Level_Mode",OnEvent);
	}
	
	private void InitialAllItems()
	{
		AllTaskList = GameCommon.DataFileManager.Instance.GetData<TaskData>("TaskList");
		foreach (var item in AllTaskList)
		{
			// Tasks of any other type are not placed in these lists.
			if( item.TaskType == TaskData.eTaskType.Main )
			{
				_MainTaskList.Add(item);
			}
			else if( item.TaskType == TaskData.eTaskType.Daily )
			{
				_DailyTaskList.Add(item);
			}
			else if( item.TaskType == TaskData.eTaskType.Time )
			{
				_TimeTaskList.Add(item);
			}
		}
	}
	
	private void InitialConditionTypes()
	{
		// Collects every value of both condition enums. SaveData, GetData and ClearTmp loop over
		// these lists so that no condition key is missed.
		foreach (TaskData.eTaskConditionType item in Enum.GetValues(typeof(TaskData.eTaskConditionType)))
		{
			typesOfRunning.Add(item);
		}
		foreach (TaskData.eTaskConditionType_Other item in Enum.GetValues(typeof(TaskData.eTaskConditionType_Other)))
		{
			typesOfOther.Add(item);
		}
	}
	
	//临时记录数据
	private Dictionary<TaskData.eTaskConditionType_Other, int> tmpOtherCondition = new Dictionary<TaskData.eTaskConditionType_Other, int> ();
	
	//OneShotCondition：一次课达成的条件 AddUpCondition：累计达成的条件 给UI的主线任务用的Data
	private Dictionary<TaskData.eTaskConditionType, int> oneShotCondition = new Dictionary<TaskData.eTaskConditionType, int>();
	/// <summary>
	/// Per-run values combined with previously saved totals. GetData seeds this from temp save data
	/// before a run.
	/// </summary>
	private Dictionary<TaskData.eTaskConditionType, int> addUpCondition = new Dictionary<TaskData.eTaskConditionType, int>();
	/// <summary>
	/// This run's values for the loaded level's conditions. It is read by GetCurrentLevelStar and
	/// SetRunningMainUI.
	/// </summary>
	private Dictionary<TaskData.eTaskConditionType, int> dataForMain = new Dictionary<TaskData.eTaskConditionType, int> ();
	
	private List<TaskData.eTaskConditionType> typesOfRunning = new List<TaskData.eTaskConditionType>();
	private List<TaskData.eTaskConditionType_Other> typesOfOther = new List<TaskData.eTaskConditionType_Other>();
	
	//接受数值信息
	private void OnEvent(string eventId, object para)
	{
		//在Run界面或爆炸界面
		if (eventId == "Task_Condition_Change") 
		{
			// para must be a boxed KeyValuePair of exactly this type, or the cast throws.
			KeyValuePair<TaskData.eTaskConditionType, int> aimToDo = (KeyValuePair<TaskData.eTaskConditionType, int>)para;
			
			//设置OneShotCondition
			if ( oneShotCondition.ContainsKey(aimToDo.Key) )
			{
				// RunOverMeter and GetPoints arrive as running totals, so the newest value
				// replaces the old one. Other keys arrive as increments and are added. For
				// example, GetPoints 100 then 250 leaves 250, while another key sent 3 then 2
				// leaves 5.
				if ( aimToDo.Key == TaskData.eTaskConditionType.RunOverMeter || aimToDo.Key == TaskData.eTaskConditionType.GetPoints )
				{
					oneShotCondition[aimToDo.Key] = aimToDo.Value;
				}
				else
				{
					oneShotCondition[aimToDo.Key] += aimToDo.Value;
				}
			}	
			else
			{
				oneShotCondition.Add(aimToDo.Key, aimToDo.Value);
			}
			
			//设置AddUpCondition
			if ( addUpCondition.ContainsKey(aimToDo.Key) )
			{
				if (aimToDo.Key == TaskData.eTaskConditionType.RunOverMeter || aimToDo.Key == TaskData.eTaskConditionType.GetPoints)
				{
					// The run's current value is added to the saved total. For example, 1000 saved
					// metres plus 250 in this run gives 1250.
					addUpCondition[aimToDo.Key] = TmpSaveData.getSavaData(aimToDo.Key.ToString()) + aimToDo.Value;
				}
				else
				{
					addUpCondition[aimToDo.Key] += aimToDo.Value;	
				}
			}
			else
			{
				// This path runs only for keys that GetData did not seed; it stores the raw value
				// without a saved total.
				addUpCondition.Add(aimToDo.Key, aimToDo.Value);
			}
			
			NormalCondition();
		}
		else if ( eventId == "Task_Level_Mode" )
		{
			// A level id sent by this event replaces the lazily fetched one.
			LoadedLevelId = (int)para;
		}
		else if ( eventId == "Task_Condition_Change_Other")
		{
			KeyValuePair<TaskData.eTaskConditionType_Other ,int> aimToDo = (KeyValuePair<TaskData.eTaskConditionType_Other, int>)para;

			if( tmpOtherCondition.ContainsKey(aimToDo.Key) )
			{
				//已经Run过一次的
				if ( aimToDo.Key == TaskData.eTaskConditionType_Other.SettlementPoint
				    || aimToDo.Key == TaskData.eTaskConditionType_Other.RunOverHighmeter
				    || aimToDo.Key == TaskData.eTaskConditionType_Other.RunOverHighscore
				    || aimToDo.Key == TaskData.eTaskConditionType_Other.ReachPointwithSpecViceTool
				    || aimToDo.Key == TaskData.eTaskConditionType_Other.PetSelected )
				{
					// These keys keep only their latest value. All other keys are summed.
					tmpOtherCondition[aimToDo.Key] = aimToDo.Value;
				}
				else
				{
					tmpOtherCondition[aimToDo.Key] += aimToDo.Value;
				}
			}
			else
			{
				tmpOtherCondition.Add(aimToDo.Key, aimToDo.Value);
			}
			
			// OtherCondition is evaluated again after each change.
			OtherCondition();
		}
	}
	
	TaskData loadedTaskData;
	
	TaskData LoadedTaskData
	{
		get
		{
			// The task is looked up again on every access, so it follows any change to
			// LoadedLevelId. It is null when no main task has that LevelModeID.
			loadedTaskData = GetMainTaskByLevelId(LoadedLevelId);
			
			return loadedTaskData;
		}
		set
		{
			loadedTaskData = value;
		}
	}
	
	//输入数值判断状态
	private void NormalCondition()
	{
		//普通关卡
		if ( LoadedTaskData != null )
		{
			foreach ( var item in oneShotCondition )
			{
				// Only the conditions the loaded level asks for are sent to the level target UI.
				if ( LoadedTaskData.Condition.ContainsKey(item.Key) )
				{
					UIManager.UIEventNotify(UIEventType.LevelTargetUpdate, item);
				}
			}
		}
		
		//时间任务
		if ( hasTimeTaskInfo )
		{
			//单次达成任务
			if ( TimeTask.Condition.ContainsKey(TaskData.eTaskConditionType.GameOneShot) )
			{
				foreach (var item in oneShotCondition)
				{
					if ( TimeTask.Condition.ContainsKey(item.Key) )
					{
						// Progress is stored as a ratio. For example, 30 out of a target of 50
						// gives 0.6.
						TmpSaveData.setTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum), ((float)oneShotCondition[item.Key]) / TimeTask.Condition[item.Key]);
						OnCheckingShowProgress(TimeTask.Name, oneShotCondition[item.Key], TimeTask.Condition[item.Key], TaskData.eTaskType.Time);
					}
				}					
			}
			//累计达成任务
			else
			{
				foreach (var item in addUpCondition)
				{
					if (TimeTask.Condition.ContainsKey(item.Key) )
					{
						TmpSaveData.setTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum),((float)addUpCondition[item.Key])/TimeTask.Condition[item.Key]);
						OnCheckingShowProgress(TimeTask.Name, addUpCondition[item.Key], TimeTask.Condition[item.Key], TaskData.eTaskType.Time);
					}
				}
			}
		}
		
		//每日任务
		if (SaveDataManager.GetUnlockStatus("Key_Daily") >= 1)
		{
			for (int i = 0; i < 4; i++)
			{
				//未完成
				if (TmpSaveData.getDailyProgress(TmpSaveData.getDailyID(i)) >= 0 && TmpSaveData.getDailyProgress(TmpSaveData.getDailyID(i)) < 1)
				{
					TaskData cDaily = CurrentDaily(TmpSaveData.getDailyID(i));
					//单次达成任务
					if ( cDaily.Condition.ContainsKey(TaskData.eTaskConditionType.GameOneShot) )
					{
						foreach (var item in oneShotCondition)
						{
							if ( cDaily.Condition.ContainsKey(item.Key) )
							{
								TmpSaveData.setDailyProgress(TmpSaveData.getDailyID(i), ((float)oneShotCondition[item.Key]) / cDaily.Condition[item.Key]);	
								OnCheckingShowProgress(cDaily.Name, oneShotCondition[item.Key], cDaily.Condition[item.Key], TaskData.eTaskType.Daily);
							}
						}										
					}
					//累计达成任务
					else 
					{
						foreach (var item in addUpCondition)
						{
							if ( cDaily.Condition.ContainsKey(item.Key) )
							{
								TmpSaveData.setDailyProgress(TmpSaveData.getDailyID(i), ((float)addUpCondition[item.Key]) / cDaily.Condition[item.Key]);	
								OnCheckingShowProgress(cDaily.Name, addUpCondition[item.Key], cDaily.Condition[item.Key], TaskData.eTaskType.Daily);
							}
						}
					}
					// An analytics event is sent each time a pass leaves the slot at 1 or above.
					if ( TmpSaveData.getDailyProgress(TmpSaveData.getDailyID(i)) >= 1 )
					{
						JavaCommunication.Instance.OnTDEvent("完成每日任务次数",string.Empty);
					}
				}
			}
		}
	}
	
	private void OtherCondition()
	{
		//限时任务
		if ( TimeTask != null )
		{
			if( TimeTask.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.SettlementPoint) 
			   && tmpOtherCondition.ContainsKey(TaskData.eTaskConditionType_Other.SettlementPoint))
			{
				int cAiming = TimeTask.Condition_Other[TaskData.eTaskConditionType_Other.SettlementPoint];
				
				// The settlement point must equal the target exactly, and then the task is marked
				// complete.
				if ( tmpOtherCondition[TaskData.eTaskConditionType_Other.SettlementPoint] == cAiming)
				{
					TmpSaveData.setTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum),1);
				}
			}
			
			if ( TimeTask.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.RunOverHighscore) 
					&& tmpOtherCondition.ContainsKey(TaskData.eTaskConditionType_Other.RunOverHighscore))
			{
				// The target is 85% of the saved high score. For example, a high score of 10000
				// gives 8500, and a run value of 4250 stores 0.5.
				float cAiming = SaveDataManager.HighScore * 0.85f;
	
				TmpSaveData.setTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum), tmpOtherCondition[TaskData.eTaskConditionType_Other.RunOverHighscore]/cAiming);
			}
		}
		
		//每日任务
		if (SaveDataManager.GetUnlockStatus("Key_Daily") >= 1)
		{
			for (int i = 0; i < 4; i++)
			{
				int curDailyID = TmpSaveData.getDailyID(i);
				TaskData cDaily = CurrentDaily(curDailyID);
				// A claimed slot is skipped.
				if (TmpSaveData.getDailyProgress(curDailyID) == -1)
				{
					continue;
				}
				
				//购买随机物品
				if ( cDaily.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.BuyRandomItem))
				{
					int cAiming = cDaily.Condition_Other[TaskData.eTaskConditionType_Other.BuyRandomItem];
					// The ratio is taken from the global random-purchase counter, not from
					// tmpOtherCondition.
					TmpSaveData.setDailyProgress(curDailyID, ((float)TmpSaveData.buyRandomProp)/cAiming);
				}
				
				//关卡模式中达成
				if ( cDaily.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.PlayInLevelMode)
						&& tmpOtherCondition.ContainsKey(TaskData.eTaskConditionType_Other.PlayInLevelMode) )
				{
					// The task is complete only when the loaded level matches the level id stored
					// in the condition.
					if ( LoadedLevelId == cDaily.Condition_Other[TaskData.eTaskConditionType_Other.PlayInLevelMode] )
					{
						TmpSaveData.setDailyProgress(curDailyID, 1);
					}
				}
				
				//升级宠物或装备
				if ( cDaily.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.LevelUp) )
				{
					//宠物升级
					if ( cDaily.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.RoleSelected) 
					&& tmpOtherCondition.ContainsKey(TaskData.eTaskConditionType_Other.RoleSelected) )
					{
						int cAiming = cDaily.Condition_Other[TaskData.eTaskConditionType_Other.RoleSelected];
						
						// A target of 0 accepts any selection. Any other target must equal the
						// selected value.
						if ( cAiming == 0 )
						{
							TmpSaveData.setDailyProgress(curDailyID, 1);
						}
						else if ( cAiming == tmpOtherCondition[TaskData.eTaskConditionType_Other.RoleSelected])
						{
							TmpSaveData.setDailyProgress(curDailyID, 1);
						}
					}
					//装备升级
					if ( cDaily.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.PetSelected) 
					    && tmpOtherCondition.ContainsKey(TaskData.eTaskConditionType_Other.PetSelected) )
					{
						int cAiming = cDaily.Condition_Other[TaskData.eTaskConditionType_Other.PetSelected];
						
						if ( cAiming == 0 )
						{
							TmpSaveData.setDailyProgress(curDailyID, 1);
						}
						else if ( cAiming == tmpOtherCondition[TaskData.eTaskConditionType_Other.PetSelected])
						{
							TmpSaveData.setDailyProgress(curDailyID, 1);
						}
					}
				}
				
				//宠物喂养
				if ( cDaily.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.PetFeed) 
						&& tmpOtherCondition.ContainsKey(TaskData.eTaskConditionType_Other.PetFeed) )
				{
					// For these keys, any recorded event completes the task.
					TmpSaveData.setDailyProgress(curDailyID, 1);
				}
				
				//抽奖
				if ( cDaily.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.LuckyDraw) 
						&& tmpOtherCondition.ContainsKey(TaskData.eTaskConditionType_Other.LuckyDraw) )
				{
					TmpSaveData.setDailyProgress(curDailyID, 1);
				}
				
				//游戏次数
				if ( cDaily.Condition_Other.ContainsKey(TaskData.eTaskConditionType_Other.PlayGameTimes) 
						&& tmpOtherCondition.ContainsKey(TaskData.eTaskConditionType_Other.PlayGameTimes) )
				{
					// For example, 3 games played against a target of 5 stores 0.6.
					TmpSaveData.setDailyProgress(curDailyID, ((float)TmpSaveData.playGameTimes) / cDaily.Condition_Other[TaskData.eTaskConditionType_Other.PlayGameTimes]);
				}
			}
		}
	}

	/// <summary>
	/// Flags for the 25%, 50% and 100% tips. They are shared by every task and reset only in
	/// SaveData.
	/// </summary>
	bool[] showedTip = new bool[3]; 
	private void OnCheckingShowProgress(string text,int currentCount, int maxCount,TaskData.eTaskType taskType)
	{
		// Because of the else-if chain, one call shows at most one tip, always the lowest one not
		// yet shown. For example, with a maximum of 40 and a count of 25, the first call shows the
		// 25% tip, and the next call with 25 shows the 50% tip.
		if ( currentCount >= maxCount * 0.25f && !showedTip[0] )
		{
			showedTip[0] = true;
			UI_RunningTask.ShowImmediately(text, currentCount, maxCount, taskType);
		}
		else if ( currentCount >= maxCount * 0.5f && !showedTip[1] )
		{
			UI_RunningTask.ShowImmediately(text, currentCount, maxCount, taskType);
			showedTip[1] = true;
		}
		else if ( currentCount >= maxCount && !showedTip[2] )
		{
			UI_RunningTask.ShowImmediately(text, currentCount, maxCount, taskType);	
			showedTip[2] = true;
		}
	}
	
	public void SaveData(bool isEnd = false)
	{
		// Both the temp game counter and the temp totals are updated only after the guide step
		// passes 5. The persistent values below are written every time.
		if (SaveDataManager.GuideProgress > 5)
		{
			TmpSaveData.playGameTimes++;
		}
		
		SaveDataManager.PlayGameTimes++;
		
		//单次任务
		foreach (var item in typesOfRunning)
		{
			if(oneShotCondition.ContainsKey(item))
			{
				//记录（累计）之前的数据（以下情况不记）
				if (SaveDataManager.GuideProgress > 5)
				{
					TmpSaveData.setSaveData(item.ToString(), oneShotCondition[item]);
				}
				// Persistent copy under a "TASK:" prefix, written whatever the guide progress.
				SaveDataManager.SetSaveData("TASK:" + item.ToString(), oneShotCondition[item]);
				
				//取这局游戏数据供UI判断指定任务状态
				if (LoadedTaskData != null && LoadedTaskData.Condition.ContainsKey(item))
				{
					//任务结束 存储关卡信息
					if ( GameFlow.Instance.mode == GameFlow.GameMode.Level 
							&& isEnd )
					{
						SaveDataManager.SetMainTaskProgress(LoadedLevelId ,
						                                    (int)item ,
						                                    oneShotCondition[item]);
					}
					
					// Remove followed by Add overwrites the value from the previous run.
					if ( dataForMain.ContainsKey(item) )
					{
						dataForMain.Remove(item);
					}
					
					dataForMain.Add(item, oneShotCondition[item]);
				}
			}
		}
		
		// Clearing this and the tip flags makes the next run start from zero.
		oneShotCondition.Clear();
		showedTip = new bool[3];
	}
	
	public void GetData()
	{
		// Resets this run's level values and reloads the accumulated totals from temp save data.
		// Call it before a run's events, because OnEvent adds to these entries.
		dataForMain.Clear();
		addUpCondition.Clear();
		foreach (var item in typesOfRunning)
		{
			addUpCondition.Add(item, TmpSaveData.getSavaData(item.ToString()));
		}
	}
	
	public void RestartCondition()
	{
		ClearTmp();

		// Picks four positions in the daily list and two in the timed list, and sets their
		// progress to 0. Timed slot i uses the index stored at setTimeID(i).
		int[] randomID_daily = UtilsScript.Array_RandomNoRepeatElement(_DailyTaskList.Count, 4);
		int[] randomID_time = UtilsScript.Array_RandomNoRepeatElement(_TimeTaskList.Count, 2);
		
		for (int i = 0; i < 4; i++)
		{
			TmpSaveData.setDailyID(i, randomID_daily[i]);
		}
		for (int i = 0; i < 2; i ++)
		{
			TmpSaveData.setTimeID(i,randomID_time[i]);
		}
		for (int i = 0; i < 4; i ++)
		{
			TmpSaveData.setDailyProgress(TmpSaveData.getDailyID(i),0);
		}
		for ( int i = 0; i < 2; i ++)
		{
			TmpSaveData.setTimeProgress(TmpSaveData.getTimeID(i),0);
		}
	}
	
	private void ClearTmp()
	{
		// Clears the per-type temp totals and counters. Resetting onlineTime to 0 makes the 600
		// and 1805 second marks reachable again.
		foreach (var item in typesOfRunning)
		{
			TmpSaveData.clearData(item.ToString());
		}
		
		TmpSaveData.playGameTimes = 0;		
		TmpSaveData.onlineTime = 0;
		TmpSaveData.currentTimeNum = -1;
	}
	
	private string GetDirectionUI(GameCommon.TaskData td)
	{
		string UIName = string.Empty;
		// Maps a task's direction to the name of a UI screen. None, and any value not listed here,
		// give an empty string.
		switch (td.Direction)
		{
			case GameCommon.TaskData.eDirection.Level:
				UIName = "UI_LevelMode";
				break;
			case GameCommon.TaskData.eDirection.None:
				break;
			case GameCommon.TaskData.eDirection.Normal:
				UIName = "UI_Ready";
				break;
			case GameCommon.TaskData.eDirection.Pet:
				UIName = "UI_SelPet";
				break;
			case GameCommon.TaskData.eDirection.Role:
				UIName = "UI_SelRole";
				break;
			default:
				break;
		}
		return UIName;
	}
	
	public void OnCompleteData(TaskData.eTaskType type, int id = -1)
	{
		TaskData taskData = null;
		switch (type)
		{
			case TaskData.eTaskType.Main:
				taskData = MainTask;
			break;
			case TaskData.eTaskType.Daily:
				// For daily tasks, id is the task ID, so subtracting 1 gives the key that
				// CurrentDaily and the progress store use. For example, ID 3 becomes 2.
				taskData = CurrentDaily(id - 1);
			break;
			case TaskData.eTaskType.Time:
				// This reads the field directly, not the lazy TimeTask property.
				taskData = timeTask;
			break;
			default:
				taskData = MainTask;
			break;
		}
		//给奖励
		int rewardPackID = taskData.RewardID;
		
		RewardAssetManager.Instance.DrawRewardItem(rewardPackID);
		
		if ( type == TaskData.eTaskType.Main )
		{
			// Moves to the next main ID and drops the cache, so the next read of MainTask selects
			// ID CurrentMainID + 1.
			SaveDataManager.CurrentMainID++;
			MainTask = null;
			
			GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.FinishMainCount,1);
		}
		else if ( type == TaskData.eTaskType.Daily )
		{
			DailyTask = null;
			// -1 marks the slot as claimed. NormalCondition and OtherCondition then skip it, and
			// the UI receives -1 as its buttonState.
			TmpSaveData.setDailyProgress(id - 1,-1);
			
			GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.FinishDailyCount,1);
		}
		else if ( type == TaskData.eTaskType.Time )
		{
			TimeTask = null;
			startControl = false;
			hasTimeTaskInfo = false;
			TmpSaveData.currentTimeNum = -1;
			// After currentTimeNum is set to -1, the progress is written under the index that
			// getTimeID returns for -1.
			TmpSaveData.setTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum),-1);
			GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.FinishTimeCount,1);
			
			JavaCommunication.Instance.OnTDEvent("限时任务达成次数",string.Empty);
		}
	}
	
	public int GetCurrentLevelStar
	{
		get
		{
			int star = 0;   
			// One star comes from the main task state stored for LoadedLevelId - 1. One more star
			// comes for each condition of the loaded level that this run met. For example, a true
			// state plus one of two conditions met gives 2 stars.
			if ( SaveDataManager.GetMainTaskState(LoadedLevelId - 1) )
			{
				star++;
			}
			foreach( var item in LoadedTaskData.Condition )
			{
				// The dataForMain indexer needs every condition key to be present. SaveData or
				// SetRunningMainUI(0) fills these keys.
				if ( dataForMain[item.Key] >= item.Value )
				{
					star ++;
				}
			}
			return star;
		}
	}
	
	public int GetTargetLevelStar( int levelId, bool last = false )
	{
		if(last)
		{
			return SaveDataManager.GetLevelModeLastStar( levelId );	
		}
		return SaveDataManager.GetLevelModeStar( levelId );
	}
		
	public void UpdateCurrentStar()
	{
		// The star count is stored only when it improves, and the old count is kept as the level's
		// last star value.
		if ( GetCurrentLevelStar > SaveDataManager.GetLevelModeStar( LoadedLevelId ) )	
		{
			SaveDataManager.SetLevelModeLastStar( LoadedLevelId , SaveDataManager.GetLevelModeStar( LoadedLevelId ) );
			SaveDataManager.SetLevelModeStar( LoadedLevelId, GetCurrentLevelStar );
		}
	}
	
	public bool GetMainTaskState
	{
		get{
			if ( SaveDataManager.GetMainTaskState(SaveDataManager.CurrentMainID) ) 
			{
				return true;
			}
			return false;
		}
	}
	
	public bool HasRewardAllItem
	{
		get	
		{		
			if (GetMainTaskState)
			{
				return true;
			}
			
			// The result is true as soon as anything can be claimed: the current main task, any
			// daily slot at 1 or more, or the current timed task at 1 or more.
			for (int i = 0; i < 4; i++)
			{
				if (TmpSaveData.getDailyProgress(TmpSaveData.getDailyID(i)) >= 1)
				{
					return true;
				}
			}
			
			if (TmpSaveData.getTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum)) >= 1)
			{
				return true;
			}
			
			return false;
		}

	}
	
	public GameCommon.TaskData GetMainTaskByLevelId( int levelId )
	{
		// Returns the first main task whose LevelModeID matches, or null when none does.
		return _MainTaskList.Find( f => f.LevelModeID == levelId );
	}
		
	/// <summary>
	/// Display data built for task panels. buttonState holds a progress ratio for daily and timed
	/// tasks, and 0 or 1 for the main task.
	/// </summary>
	public class TaskDataForUI
	{
		public int id;
		public GameCommon.TaskData.eTaskType type;
		public string name;
		public List<string> details = new List<string>();
		public string description;
		public string direction;
		public int maxProgress;
		public int curProgress;
		public int rewardId;
		public float buttonState;
		public List<GameCommon.TaskData.eTaskConditionType> conditionList = new List<GameCommon.TaskData.eTaskConditionType>();
		public List<string> maxProgressForMain = new List<string>();
		public List<string> curProgressForMain = new List<string>();
	}
	
	public TaskAssetManager.TaskDataForUI SetUIParams(GameCommon.TaskData.eTaskType type, int id = -1)
	{
		TaskData taskData = null;
		switch (type)
		{
			case TaskData.eTaskType.Main:
				taskData = MainTask;
				break;
			case TaskData.eTaskType.Daily:
				// For daily tasks, id here is the progress key itself, unlike OnCompleteData,
				// which receives the task ID and subtracts 1.
				taskData = CurrentDaily(id);
				break;
			case TaskData.eTaskType.Time:
				taskData = TimeTask;
				break;
			default:
				taskData = MainTask;
				break;
		}
		
		TaskDataForUI tdUI = new TaskDataForUI();
			
		tdUI.id = taskData.ID;
		tdUI.type = taskData.TaskType;
		tdUI.name = taskData.Name;
		tdUI.details = taskData.Details;
		tdUI.description = taskData.Description;
		tdUI.direction = GetDirectionUI(taskData);
		tdUI.rewardId = taskData.RewardID;
		
		if( type == TaskData.eTaskType.Main )
		{
		}
		else if( type == TaskData.eTaskType.Daily)
		{
			// Turns the stored ratio back into a count, truncated toward zero. For example, a
			// TargetCount of 10 with a ratio of 0.67 gives 6.
			tdUI.curProgress = (int)(taskData.TargetCount * TmpSaveData.getDailyProgress(id));
			tdUI.maxProgress = taskData.TargetCount;
		}
		else if( type == TaskData.eTaskType.Time )
		{
			tdUI.curProgress = (int)(taskData.TargetCount * TmpSaveData.getTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum)));;
			tdUI.maxProgress = taskData.TargetCount;
		}
		
		if( type == TaskData.eTaskType.Main )
		{
			tdUI.buttonState = GetMainTaskState ? 1 : 0;
		}
		else if( type == TaskData.eTaskType.Daily )
		{
			tdUI.buttonState = TmpSaveData.getDailyProgress(id);
		}
		else if( type == TaskData.eTaskType.Time )
		{
			tdUI.buttonState = TmpSaveData.getTimeProgress(TmpSaveData.getTimeID(TmpSaveData.currentTimeNum));
		}

		return tdUI;
	}
	
	//设置主线UI
	public TaskAssetManager.TaskDataForUI  SetRunningMainUI( int levelId = 0 )
	{
		TaskData taskData = null;
		// A levelId of 0 uses the loaded level and this run's live values. Any other levelId uses
		// the progress saved for that level.
		if ( levelId == 0 )
		{
			taskData = LoadedTaskData;
		}
		else
		{
			taskData = GetMainTaskByLevelId( levelId );
		}
		
		TaskDataForUI tdUI = new TaskDataForUI();
		
		if ( taskData != null )
		{
			tdUI.id = taskData.ID;
			tdUI.rewardId = taskData.RewardID;
			tdUI.description = taskData.Description;
			tdUI.name = taskData.Name;
			//判断是否是显示需要动态改变数值的文字
			tdUI.details = UtilsScript.ReplaceIntForFormat(taskData.Details);
			// With two or more detail lines, an empty first entry is added, so entry k+1 of each
			// progress list lines up with the k-th condition.
			if( tdUI.details.Count >= 2 )
			{
				tdUI.maxProgressForMain.Add(string.Empty);
				tdUI.curProgressForMain.Add(string.Empty);
			}
			
			foreach (var item in taskData.Condition)
			{
				tdUI.conditionList.Add(item.Key);
				tdUI.maxProgressForMain.Add(item.Value.ToString());
				if ( levelId != 0 )
				{
					tdUI.curProgressForMain.Add( SaveDataManager.GetMainTaskProgress(levelId,(int)item.Key).ToString() );
				}
				else
				{
					if ( !dataForMain.ContainsKey(item.Key) )
					{
						// Missing condition keys are seeded with 0, which also lets
						// GetCurrentLevelStar read every key of the loaded level.
						dataForMain.Add(item.Key,0);
					}
					tdUI.curProgressForMain.Add(dataForMain[item.Key].ToString());
				}
			}
		}
		return tdUI;
	}
}
