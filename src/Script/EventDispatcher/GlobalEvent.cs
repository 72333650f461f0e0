/*
 * String-keyed event bus in which SingleEvent keeps one multicast delegate per event ID.
 * GlobalEvent is its process-wide instance, with helpers that publish task, level-mode and
 * achievement progress. Publishers call Notify with an event key and an untyped payload. Each
 * subscriber casts the payload back to the type its key uses, such as a KeyValuePair of condition
 * type and amount.
 */
using System;
using System.Collections.Generic;
using GameCommon;

public class GlobalEvent : SingleEvent<string>
{
    private static GlobalEvent _Instance;
    /// <summary>
    /// The static constructor creates the single instance before the class is first used.
    /// </summary>
    static GlobalEvent()
    {
        _Instance = new GlobalEvent();
    }

    public static GlobalEvent Instance
    {
        get { return _Instance; }
    }

    public static void NotifyTaskChanged(TaskData.eTaskConditionType key, int param)
    {
        //两个任务类型共用，添加中间层解决上报
        if (key == TaskData.eTaskConditionType.RunOverMeter)
        {
            // For roles 2 and 4 the same distance also counts toward RunOverMeterByBoy, which is
            // sent before the general RunOverMeter notification.
            if (SaveDataManager.CurrentRoleID == 2 || SaveDataManager.CurrentRoleID == 4)
            {
                _Instance.Notify(GlobalEventKey.TaskConditionChange, new KeyValuePair<TaskData.eTaskConditionType, int>(TaskData.eTaskConditionType.RunOverMeterByBoy, param));
            }
        }
        _Instance.Notify(GlobalEventKey.TaskConditionChange, new KeyValuePair<TaskData.eTaskConditionType, int>(key, param));
    }

    public static void NotifyLevelMode(int levelID)
    {

        _Instance.Notify(GlobalEventKey.TaskLevelMode, levelID);
    }

    

    /// <summary>
    /// 新增新任务条件，不关联已有，区域新增物体支持按钮
    /// </summary>
    /// <param name="key"></param>
    /// <param name="param"></param>
    public static void NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other key, int param)
    {
        _Instance.Notify(GlobalEventKey.TaskConditionChangeOther, new KeyValuePair<TaskData.eTaskConditionType_Other, int >(key, param));
    }

    public static void NotifyAchieveChanged(AchieveData.eAchieveConditionType key, int param)
    {
        _Instance.Notify(GlobalEventKey.AchieveConditionChange, new KeyValuePair<AchieveData.eAchieveConditionType, int>(key, param));
    }
}

public class SingleEvent<T>
{
    public delegate void EventHandler(T eventId, object para);
    private Dictionary<T, EventHandler> _EventHandlers;

    public SingleEvent()
    {
        _EventHandlers = new Dictionary<T, EventHandler>();
    }

    public void Subscribe(T eventId, EventHandler handler)
    {
        if (_EventHandlers == null)
            return;
        if (_EventHandlers.ContainsKey(eventId))
        {
            // Delegate.Combine keeps duplicates, so a handler subscribed twice runs twice per
            // Notify.
            _EventHandlers[eventId] = (EventHandler)Delegate.Combine(_EventHandlers[eventId], handler);
        }
        else
        {
            _EventHandlers.Add(eventId, handler);
        }
    }

    public void Unsubscribe(T eventId, EventHandler handler)
    {
        if (_EventHandlers == null)
            return;
        if (_EventHandlers.ContainsKey(eventId))
        {
            // Removing the last handler leaves a null value under the key, which Notify checks
            // for.
            _EventHandlers[eventId] = (EventHandler)Delegate.Remove(_EventHandlers[eventId], handler);
        }
    }

    public void Notify(T eventId, object para)
    {
        if (_EventHandlers == null)
            return;
        if (!_EventHandlers.ContainsKey(eventId))
            return;

        EventHandler handler = _EventHandlers[eventId];
        // Handlers run synchronously in subscription order, and one that throws stops those after
        // it.
        if (handler != null)
            handler(eventId, para);
    }
}
