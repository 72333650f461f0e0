/*
 * Forced fall: switches the owner to Fall, then sets doubled gravity (19.6) and a starting
 * fallSpeed of -5 on the pawn controller.
 */
using UnityEngine;
using GameCommon;

public class P_FallForceState : P_BaseState
{
    public P_FallForceState(long id) : base(id) { }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        
        owner.SetState((long)StateMachine.StateType.Fall);
        owner.PawnContorl.gravity = 9.8f * 2;
        owner.PawnContorl.fallSpeed = -5f;
    }
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
    }
}
