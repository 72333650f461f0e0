/*
 * Idle state that does nothing on entry and switches the owner to Run on the first frame the pawn
 * controller reports it is grounded.
 */
using UnityEngine;
using GameCommon;

public class P_IdleState : P_BaseState
{
	public P_IdleState(long id) : base(id) { }
	
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
    }
    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);

        if (owner.PawnContorl.isGrounded)
        {
            owner.SetState((long)StateMachine.StateType.Run);
        }
    }
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
    }
}
