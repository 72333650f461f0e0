/*
 * Enters running: starts pawn movement at either the default or the current speed, plays the run
 * animation, clears JumpingFlag, and turns pawn and camera back to pitch 0 when needed.
 */
using UnityEngine;
public class P_RunState : P_BaseState
{
    public bool useDefaultSpeedFlag = false;
    public P_RunState(long id) : base(id)
    {

    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        // useDefaultSpeedFlag is one-shot. A zero moveSpeed, as P_StandState leaves it, also
        // forces MoveDefault(-1) instead of Move().
        if (owner.PawnContorl.moveSpeed == 0 || useDefaultSpeedFlag)
        {
            useDefaultSpeedFlag = false;
            owner.PawnContorl.MoveDefault(-1);
        }
        else
        {
            owner.PawnContorl.Move();
        }
        owner.AnimStats.RunAnimation();

        owner.JumpingFlag = 0;

        //跑动方向与相机方向一致
        if (owner.PawnContorl.pawnPitch != 0)
        {
            owner.PawnContorl.SetRotation(0);
            if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
            {
                (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).SwicthToOtherSide(0);
            }
        }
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
