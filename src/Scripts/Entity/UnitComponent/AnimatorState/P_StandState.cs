/*
 * Stops the player in place: Enter zeroes moveSpeed and plays the stand animation. A zero
 * moveSpeed makes P_RunState.Enter use MoveDefault(-1).
 */
using UnityEngine;
public class P_StandState : P_BaseState
{
    public P_StandState(long id) : base(id)
    {

    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        owner.PawnContorl.moveSpeed = 0;
        owner.AnimStats.StandAnimation();
    }

    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);
    }

    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
    }
}
