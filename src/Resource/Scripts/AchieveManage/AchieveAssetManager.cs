/*
 * Tracks multi-level achievements loaded from the AchieveList table and stores their state through
 * SaveDataManager. Condition reports arrive through GlobalEvent into runCondition, where
 * reach-type conditions keep their maximum and the others are summed. Progress shown to the UI
 * combines the saved fraction with these unsaved values. SetSaveAchieveData folds them into the
 * saved fraction and empties runCondition. DrawReward runs that step before it checks and grants a
 * level's reward. Achievements are addressed by their index in achieveList.
 */
using UnityEngine;
using GameCommon;
using System.Collections.Generic;

/// <summary>
/// 成就管理(挂在GameFlow上)：
/// 成就表AchieveList每行一个成就，分若干级(每级一个目标数和奖励)；
/// 存档记录每个成就的当前级(AchieveType，从1开始)和当前级的进度(AchieveProgress，达成数/目标数，全部领完为-1)。
/// 游戏中通过GlobalEvent.NotifyAchieveChanged上报条件，结算时(SetSaveAchieveData)写入存档，领奖后进入下一级。
/// </summary>
public class AchieveAssetManager : MonoBehaviour
{
    public static AchieveAssetManager Instance = null;

    /// <summary>
    /// Starts empty and stays empty if the table cannot be loaded, so the UI methods then report no
    /// achievements.
    /// </summary>
    private List<AchieveData> achieveList = new List<AchieveData>();

    //尚未写入存档的条件值
    private Dictionary<AchieveData.eAchieveConditionType, int> runCondition = new Dictionary<AchieveData.eAchieveConditionType, int>();

    private void Awake()
    {
        Instance = this;

        // Subscribed in Awake and removed in OnDestroy, so reports are only collected while this
        // component exists.
        GlobalEvent.Instance.Subscribe(GlobalEventKey.AchieveConditionChange, OnEvent);
    }

    private void Start()
    {
        List<AchieveData> list = DataFileManager.Instance.GetData<AchieveData>("AchieveList");
        if (list != null)
        {
            achieveList = list;
        }
    }

    private void OnDestroy()
    {
        GlobalEvent.Instance.Unsubscribe(GlobalEventKey.AchieveConditionChange, OnEvent);
    }

    /// <summary>
    /// 达到类条件(上报的是本局当前达到的数值，本局取最大值)，其余为累计类条件
    /// </summary>
    private bool IsReachCondition(AchieveData.eAchieveConditionType type)
    {
        return type == AchieveData.eAchieveConditionType.RunOverMeter
            || type == AchieveData.eAchieveConditionType.GetScore
            || type == AchieveData.eAchieveConditionType.GetIntimatePetByParam;
    }

    //接收条件
    private void OnEvent(string eventId, object para)
    {
        if (eventId != GlobalEventKey.AchieveConditionChange)
        {
            return;
        }
        // The event payload must be a pair of condition type and value.
        KeyValuePair<AchieveData.eAchieveConditionType, int> aimToDo = (KeyValuePair<AchieveData.eAchieveConditionType, int>)para;
        //结算时本局米数、分数已写入存档，结算界面下人物还在跑，之后的上报不再计入
        if ((aimToDo.Key == AchieveData.eAchieveConditionType.RunOverMeter || aimToDo.Key == AchieveData.eAchieveConditionType.GetScore)
            && GameFlow.Instance.CurrentState == (long)GameFlowState.E_RunEnd)
        {
            return;
        }

        if (runCondition.ContainsKey(aimToDo.Key))
        {
            if (IsReachCondition(aimToDo.Key))
            {
                // For example, reports of 3 then 5 leave 5 for a reach-type condition but 8 for a
                // cumulative one.
                runCondition[aimToDo.Key] = Mathf.Max(runCondition[aimToDo.Key], aimToDo.Value);
            }
            else
            {
                runCondition[aimToDo.Key] += aimToDo.Value;
            }
        }
        else
        {
            // The first report of a type is stored as it comes, whatever kind the condition is.
            runCondition.Add(aimToDo.Key, aimToDo.Value);
        }
    }

    #region 数据
    private AchieveData GetData(int index)
    {
        if (index < 0 || index >= achieveList.Count)
        {
            return null;
        }
        return achieveList[index];
    }

    //级数
    private int GetLevelCount(AchieveData data)
    {
        // A table row with more targets than rewards, or the reverse, only uses the levels both
        // lists cover.
        return Mathf.Min(data.TargetCounts.Count, data.RewardIDs.Count);
    }

    //当前级(1开始，全部领完后为级数+1)
    private int GetLevel(AchieveData data)
    {
        return SaveDataManager.GetAchieveType(data.ID);
    }

    //当前级的目标数(全部领完后为最后一级)
    private int GetTarget(AchieveData data)
    {
        int count = GetLevelCount(data);
        if (count == 0)
        {
            return 0;
        }
        // The level is clamped, so 0 is treated as level 1, and a level past the end, as after the
        // last reward, uses the last target.
        int level = Mathf.Clamp(GetLevel(data), 1, count);
        return data.TargetCounts[level - 1];
    }

    private bool IsAllDrawn(AchieveData data)
    {
        // Either test marks the achievement finished: a level past the last one, or a negative
        // saved progress.
        return GetLevel(data) > GetLevelCount(data) || SaveDataManager.GetAchieveProgress(data.ID) < 0;
    }

    //当前达成数：存档进度加上未存档的条件值
    private int GetCurrentCount(AchieveData data)
    {
        // The saved progress is a fraction of the current target, so it is turned back into a
        // count. For example, 0.4 of a 50 target gives 20; with 15 unsaved that makes 35, or 20
        // for the intimacy condition.
        int saved = Mathf.RoundToInt(SaveDataManager.GetAchieveProgress(data.ID) * GetTarget(data));
        int run = 0;
        if (runCondition.ContainsKey(data.ConditionType))
        {
            run = runCondition[data.ConditionType];
        }
        //米数、分数与任务(TaskAssetManager的addUpCondition)一样各局累计，亲密度取最大值
        if (data.ConditionType == AchieveData.eAchieveConditionType.GetIntimatePetByParam)
        {
            return Mathf.Max(saved, run);
        }
        return saved + run;
    }

    private float CalcProgress(AchieveData data)
    {
        if (IsAllDrawn(data))
        {
            return -1;
        }
        int target = GetTarget(data);
        if (target <= 0)
        {
            // A level with no positive target counts as ready to claim.
            return 1;
        }
        return GetCurrentCount(data) / (float)target;
    }
    #endregion

    #region UI
    public int GetListCount()
    {
        return achieveList.Count;
    }

    public string GetName(int index)
    {
        AchieveData data = GetData(index);
        return data != null ? data.Name : string.Empty;
    }

    /// <summary>
    /// 成就说明，{0}为当前级的目标数
    /// </summary>
    public string GetDetails(int index)
    {
        AchieveData data = GetData(index);
        if (data == null)
        {
            return string.Empty;
        }
        // The details text is a format string whose {0} receives the current target.
        return string.Format(data.Details, GetTarget(data));
    }

    /// <summary>
    /// 当前级，1开始
    /// </summary>
    public int GetType(int index)
    {
        AchieveData data = GetData(index);
        // Out-of-range indexes report level 1 here, and GetProgress reports 0 for them.
        return data != null ? GetLevel(data) : 1;
    }

    /// <summary>
    /// 当前级的进度：[0,1)进行中，>=1可领奖，-1已全部领完
    /// </summary>
    public float GetProgress(int index)
    {
        AchieveData data = GetData(index);
        return data != null ? CalcProgress(data) : 0;
    }

    /// <summary>
    /// 当前级的奖励
    /// </summary>
    public int GetRewardID(int index)
    {
        AchieveData data = GetData(index);
        if (data == null || GetLevelCount(data) == 0)
        {
            return 0;
        }
        int level = Mathf.Clamp(GetLevel(data), 1, GetLevelCount(data));
        return data.RewardIDs[level - 1];
    }

    /// <summary>
    /// 有可领取的成就奖励
    /// </summary>
    public bool HasRewardAllItem
    {
        get
        {
            for (int i = 0; i < achieveList.Count; i++)
            {
                // Finished achievements return -1 and never count.
                if (CalcProgress(achieveList[i]) >= 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion

    /// <summary>
    /// 领取当前级的奖励，进入下一级
    /// </summary>
    public void DrawReward(int index)
    {
        AchieveData data = GetData(index);
        if (data == null)
        {
            return;
        }
        // Saving first moves the unsaved values into the stored progress, so the check below and
        // the count after the reward include them; runCondition is empty afterwards.
        SetSaveAchieveData();
        if (CalcProgress(data) < 1)
        {
            return;
        }

        // GetRewardID still reads the level before it is raised, so the reward of the level just
        // completed is given.
        RewardAssetManager.Instance.DrawRewardItem(GetRewardID(index));

        // The count is taken before the level changes, while it is still measured against the
        // completed level's target.
        int count = GetCurrentCount(data);
        int level = GetLevel(data) + 1;
        SaveDataManager.SetAchieveType(data.ID, level);
        if (level > GetLevelCount(data))
        {
            SaveDataManager.SetAchieveProgress(data.ID, -1);
        }
        else
        {
            // GetTarget is read after the new level has been saved, so the surplus carries over.
            // With targets 10 and 50 and a count of 12, level 2 starts at 12/50 = 0.24.
            SaveDataManager.SetAchieveProgress(data.ID, count / (float)GetTarget(data));
        }
    }

    /// <summary>
    /// 把本局的条件值写入存档
    /// </summary>
    public void SetSaveAchieveData()
    {
        for (int i = 0; i < achieveList.Count; i++)
        {
            AchieveData data = achieveList[i];
            // Achievements that are already finished, or have no report for their condition, keep
            // their stored progress.
            if (IsAllDrawn(data) || !runCondition.ContainsKey(data.ConditionType))
            {
                continue;
            }
            int target = GetTarget(data);
            if (target <= 0)
            {
                continue;
            }
            // The stored fraction may exceed 1 when the count passes the target, which keeps the
            // reward claimable.
            SaveDataManager.SetAchieveProgress(data.ID, GetCurrentCount(data) / (float)target);
        }
        // Cleared only after the loop, so every achievement sharing a condition type receives the
        // same unsaved value; values for skipped achievements are dropped.
        runCondition.Clear();
    }
}
