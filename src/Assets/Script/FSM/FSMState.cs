/*
 * Base state for FSMManager, with overridable Check, Enter, Run and Exit hooks that take the
 * owner, plus a list of state IDs it may move to. Machine is set when the state is added to a
 * manager. Transitions can only point at states in that same machine.
 */
using System.Collections.Generic;
using UnityEngine;

public class FSMState<T>
{
    public FSMManager<T> Machine = null;
    protected long _ID;
    private List<long> _Translates;

    /// <summary>
    /// Leaves _Translates null, so transition calls on such a state do nothing and GetTransition
    /// returns null.
    /// </summary>
    protected FSMState()
    {
    }

    public FSMState(long id)
    {
        _ID = id;
        _Translates = new List<long>();
    }

    public virtual bool Check(T owner)
    {
        return true;
    }
    public virtual void Enter(T owner)
    {
    }
    public virtual void Run(T owner)
    {
    }
    public virtual void Exit(T owner)
    {
    }


    public long ID
    {
        get
        {
            return _ID;
        }
    }

    public void AddTransition(long stateId)
    {
        if (_Translates == null || Machine == null)
            return ;
        if (_Translates.Contains(stateId))
        {
            Debuger.LogWarning("has exist the stateId:" + stateId);
            return ;
        }
        FSMState<T> state = Machine.TryGetState(stateId);
        // Both this state and the target must already be registered in the same machine.
        if (state == null || state.Machine != Machine)
        {
            Debuger.LogWarning("toState not exist or the machine is not same!");
            return ;
        }
        _Translates.Add(stateId);
    }

    public void RemoveTransition(long stateId)
    {
        if (_Translates == null)
            return ;
        if (!_Translates.Contains(stateId))
        {
            Debuger.LogWarning("not exist the eventID:" + stateId);
            return ;
        }
        _Translates.Remove(stateId);
    }

    public FSMState<T> GetTransition(long stateId)
    {
        if (_Translates == null || !_Translates.Contains(stateId))
            return null;
        return Machine.TryGetState(stateId);
    }
}
