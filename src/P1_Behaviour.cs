/*
 * Touch-driven player that splits the screen in two. A touch on the left half asks the state
 * machine for Slide. A touch on the right half asks for the next jump stage, or for Gliding when
 * past the second jump with no release since the last touch. It also builds the state machine its
 * subclasses extend, registering the common states and the transitions allowed between them.
 */
using UnityEngine;

public class P1_Behaviour : PlayerBehaviour
{
    /// <summary>
    /// True until a touch-down arrives and again after a touch-up. A touch-down with no release in
    /// between takes the gliding branch instead of jumping.
    /// </summary>
    bool isUp = true;
    public bool canJump = true;

    public override void Awake()
    {
        base.Awake();

        // The events are static and keep a reference to these handlers, so OnDestroy must remove
        // both subscriptions.
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    void OnResetJump()
    {
        canJump = true;
    }

    void On_TouchDown(Gesture gesture)
    {
        if (gesture.position.x < Screen.width * 0.5f)
        {
            PerformTransition((long)StateMachine.StateType.Slide);
        }
        else
        {
            if (isUp)
            {
                if (canJump)
                {
                    // A jump locks further jumps for 0.05 s. CancelInvoke clears any pending
                    // unlock first, so the timer restarts.
                    canJump = false;
                    CancelInvoke();
                    Invoke("OnResetJump", 0.05f);

                    // JumpingFlag 0, 1 or 2 picks Jump_1, Jump_2 or Jump_3; any other value starts
                    // no jump.
                    if (JumpingFlag == 0)
                    {
                        PerformTransition((long)StateMachine.StateType.Jump_1);
                    }
                    else if (JumpingFlag == 1)
                    {
                        PerformTransition((long)StateMachine.StateType.Jump_2);
                    }
                    else if (JumpingFlag == 2)
                    {
                        PerformTransition((long)StateMachine.StateType.Jump_3);
                    }
                    SlideFlag = 1;
                }
            }
            else
            {
                // Gliding is requested only when JumpingFlag is above 1.
                if (JumpingFlag > 1)
                {
                    PerformTransition((long)StateMachine.StateType.Gliding);
                }
            }
        }

        isUp = false;
    }

    void On_TouchUp(Gesture gesture)
    {
        isUp = true;

        if (CurrentState == (long)StateMachine.StateType.Slide)//如果第二次起跳前滑动是打断技能
        {
            SlideFlag = 1;
        }
        else if (CurrentState == (long)StateMachine.StateType.Gliding)
        {
            // Releasing while gliding forces Fall through SetState instead of PerformTransition.
            SetState((long)StateMachine.StateType.Fall);
        }
    }

    protected override void SetUpFSM()
    {
        base.SetUpFSM();

        // Eighteen states are registered here; Gliding and Jump_3 are added only by subclasses.
        AddState(new P_IdleState((long)StateMachine.StateType.Idle1));
        AddState(new P_StandState((long)StateMachine.StateType.Stand));
        AddState(new P_RunState((long)StateMachine.StateType.Run));
        AddState(new P_Jump_1State((long)StateMachine.StateType.Jump_1));
        AddState(new P_Jump_2State((long)StateMachine.StateType.Jump_2));
        AddState(new P_Jump_MonsterState((long)StateMachine.StateType.JumpOnMonster));
        AddState(new P_SlideState((long)StateMachine.StateType.Slide));
        AddState(new P_SlideRoadState((long)StateMachine.StateType.SlideRoad));
        AddState(new P_DeadState((long)StateMachine.StateType.DeadFall));
        AddState(new P_FallState((long)StateMachine.StateType.Fall));
        AddState(new P_FallForceState((long)StateMachine.StateType.FallForce));
        AddState(new P_FlyState((long)StateMachine.StateType.Fly));
        AddState(new P_JumpFlyState((long)StateMachine.StateType.JumpFly));
        AddState(new P_TravelTimeState((long)StateMachine.StateType.TravelTime));
        AddState(new P_RewardTimeState((long)StateMachine.StateType.RewardTime));
        AddState(new P_ChainingState((long)StateMachine.StateType.Chaining));
        AddState(new P_ClimbingWallState((long)StateMachine.StateType.ClimbingWall));
        AddState(new P_GraspingRopeState((long)StateMachine.StateType.GraspingRope));

        // Jump_1 can start from Run, SlideRoad, Slide, Chaining, Fall, ClimbingWall and
        // GraspingRope. Jump_2 can start from Jump_1, JumpOnMonster and Fall.
        AddTransition((long)StateMachine.StateType.Run, (long)StateMachine.StateType.Jump_1);
        AddTransition((long)StateMachine.StateType.SlideRoad, (long)StateMachine.StateType.Jump_1);
        AddTransition((long)StateMachine.StateType.Slide, (long)StateMachine.StateType.Jump_1);

        // Slide is entered only from Run, and SlideRoad only from Slide.
        AddTransition((long)StateMachine.StateType.Run, (long)StateMachine.StateType.Slide);

        AddTransition((long)StateMachine.StateType.Chaining, (long)StateMachine.StateType.Jump_1);

        AddTransition((long)StateMachine.StateType.Jump_1, (long)StateMachine.StateType.Jump_2);
        AddTransition((long)StateMachine.StateType.JumpOnMonster, (long)StateMachine.StateType.Jump_2);

        AddTransition((long)StateMachine.StateType.Fall, (long)StateMachine.StateType.Jump_1);
        AddTransition((long)StateMachine.StateType.Fall, (long)StateMachine.StateType.Jump_2);

        AddTransition((long)StateMachine.StateType.ClimbingWall, (long)StateMachine.StateType.Jump_1);
        AddTransition((long)StateMachine.StateType.GraspingRope, (long)StateMachine.StateType.Jump_1);

        AddTransition((long)StateMachine.StateType.Slide, (long)StateMachine.StateType.SlideRoad);
    }
}
