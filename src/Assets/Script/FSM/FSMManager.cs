/*
 * Generic finite state machine that keeps one owner's states by long ID and drives the current
 * one. AddState links each state back to this machine, and each state holds its own whitelist of
 * transitions. SetCurrentState is the single switch point. It skips disabled or unknown IDs and
 * states whose Check fails, then calls Exit on the old state and Enter on the new one. Run
 * forwards each tick to the current state, and the previous ID is kept for RevertLastState.
 */
using System.Collections.Generic;
using UnityEngine;
public class FSMManager<T>
{
    private T _owner;
    private FSMState<T> _CurrrentState;
    private Dictionary<long, FSMState<T>> _States;

    //禁用状态
    private List<long> disableList = new List<long>();

    /// <summary>
    /// -1 means none; unless a state is registered under -1, RevertLastState then does nothing.
    /// </summary>
    private long lastStateId = -1;

    public FSMManager(T owner)
    {
        _owner = owner;
        _CurrrentState = null;
        _States = new Dictionary<long, FSMState<T>>();
    }

    public void Run()
    {
        if (_CurrrentState != null)
            _CurrrentState.Run(_owner);
    }

    public void AddState(FSMState<T> state)
    {
        if (state == null || _States == null)
            return ;
        // Duplicate IDs are ignored, so the first state added under an ID stays.
        if (_States.ContainsKey(state.ID))
            return ;

        state.Machine = this;
        _States.Add(state.ID, state);


    }
    public void RemoveState(long stateID)
    {
        if (_States == null)
            return ;
        if (!_States.ContainsKey(stateID))
            return ;
        // Only the dictionary entry goes; the current state and other states' transition lists are
        // left as they are.
        _States.Remove(stateID);
    }

    public void AddTransition(long fromStateID, long toStateID)
    {
        if (_States == null)
            return ;
       FSMState<T> fromState = TryGetState(fromStateID);
       FSMState<T> toState = TryGetState(toStateID);
       if (fromState == null || toState == null)
           return ;
       fromState.AddTransition(toStateID);
    }
    public void RemoveTransition(long eventID, long fromStateID)
    {
        if (_States == null)
            return ;
       FSMState<T> fromState = TryGetState(fromStateID);
       if (fromState == null)
           return ;
       fromState.RemoveTransition(eventID);
    }

    public FSMState<T> TryGetState(long StateId)
    {
        if (_States == null)
            return null;
        return _States.ContainsKey(StateId) ?  _States[StateId] : null;
    }

    public long CurrentState
    {
        get
        {
            return _CurrrentState == null ? -1 : _CurrrentState.ID;
        }
    }

    public void SetCurrentState(long stateId)
    {
        if (disableList.Contains(stateId))
            return;
        if (_States == null || !_States.ContainsKey(stateId))
            return;
        if (!_States[stateId].Check(_owner))
            return;
        // Recorded before Exit so RevertLastState returns to the state that was active, or -1 if
        // none was.
        lastStateId = CurrentState;
        if (_CurrrentState != null)
            _CurrrentState.Exit(_owner);
        _CurrrentState = _States[stateId];
        if (_CurrrentState != null)
            _CurrrentState.Enter(_owner);

        Debuger.Log("State Change To " + ((StateMachine.StateType)stateId).ToString());
    }

    public void SetCurrentState(FSMState<T> state)
    {
        if (state == null)
            return;

        // If the switch goes through, the long overload replaces this with the previous current
        // ID; if it is refused, the state's own ID stays recorded.
        this.lastStateId = state.ID;
        SetCurrentState(state.ID);
    }

    public void RevertLastState()
    {
        SetCurrentState(lastStateId);
    }
    public long GetLastState()
    {
        return lastStateId;
    }
    public void PerformTransition(long stateId)
    {
        // GetTransition yields null for targets the current state has not whitelisted, and the
        // null overload then does nothing.
        if (_CurrrentState != null)
            SetCurrentState(_CurrrentState.GetTransition(stateId));
    }

    public List<FSMState<T>> GetAllStates()
    {
        return new List<FSMState<T>>(_States.Values);
    }

    #region 状态控制

    /// <summary>
    /// 禁用状态列表
    /// </summary>
    /// <param name="ids"></param>
    public void DisableState(params long[] ids)
    {
        for (int i = 0; i < ids.Length; i++)
        {
            if (!disableList.Contains(ids[i]))
                disableList.Add(ids[i]);
        }
    }

    /// <summary>
    /// 启用状态列表
    /// </summary>
    /// <param name="ids"></param>
    public void EnableState(params long[] ids)
    {
        for (int i = 0; i < ids.Length; i++)
        {
            disableList.Remove(ids[i]);
        }
    }

    #endregion
}
