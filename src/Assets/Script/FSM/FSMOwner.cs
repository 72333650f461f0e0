/*
 * MonoBehaviour base that owns an FSMManager typed on its own subclass and exposes the machine's
 * API, mostly guarded against a missing machine. Awake builds the machine through SetUpFSM, which
 * subclasses can override to register states and transitions. Update runs the current state once
 * per frame.
 */
using UnityEngine;
public class FSMOwner<T> : MonoBehaviour
{
    protected FSMManager<T> _FSM;

    public virtual void Awake()
    {
        SetUpFSM();
    }

    public virtual void Update()
    {
        if (_FSM != null)
            _FSM.Run();
    }

    protected virtual void SetUpFSM()
    {
        if (_FSM == null)
            _FSM = new FSMManager<T>((T)(object)this);
    }

    public void PerformTransition(long eventId)
    {
        if (_FSM != null)
            _FSM.PerformTransition(eventId);
    }

    public void AddTransition(long fromStateID, long toStateID)
    {
        if (_FSM != null)
            _FSM.AddTransition(fromStateID, toStateID);
    }

    public void RemoveTransition(long eventID, long fromStateID)
    {
        if (_FSM != null)
            _FSM.RemoveTransition(eventID, fromStateID);
    }

    public void AddState(FSMState<T> state)
    {
        if (_FSM != null)
            _FSM.AddState(state);
    }
    public void RemoveState(long stateID)
    {
        if (_FSM != null)
            _FSM.RemoveState(stateID);
    }

    public void SetState(long stateID)
    {
        if (_FSM != null)
            _FSM.SetCurrentState(stateID);
    }

    public FSMState<T> GetState(long stateID)
    {
        FSMState<T> state = null;
        if (_FSM != null)
            state = _FSM.TryGetState(stateID);
        return state;
    }

    public long GetLastState()
    {
        // Unlike most wrappers this does not check _FSM, so it needs Awake to have run.
        return _FSM.GetLastState();
    }

    public long CurrentState
    {
        get
        {
            if (_FSM != null)
                return _FSM.CurrentState;
            return -1;
        }
    }

    public void ForEachState(System.Action<FSMState<T>> action)
    {
        // Iterates a copy of the state list, so the action may add or remove states without
        // disturbing the loop; like GetLastState it assumes _FSM exists.
        _FSM.GetAllStates().ForEach(o =>
            {
                action(o);
            }
        );
    }


    /// <summary>
    /// 禁用状态列表
    /// </summary>
    /// <param name="ids"></param>
    public void DisableState(params long[] ids)
    {
        if (_FSM != null)
            _FSM.DisableState(ids);
    }

    /// <summary>
    /// 启用状态列表
    /// </summary>
    /// <param name="ids"></param>
    public void EnableState(params long[] ids)
    {
        if (_FSM != null)
            _FSM.EnableState(ids);
    }
}
