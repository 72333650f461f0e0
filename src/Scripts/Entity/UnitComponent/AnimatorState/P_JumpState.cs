/*
 * Jump states share one base. Enter spawns a dust effect at the feet: the first-stage effect for
 * P_Jump_1State, otherwise a second-stage effect plus a sound. It also sometimes plays a voice
 * line. Run switches to Fall once fallSpeed is negative. Each subclass sets JumpingFlag and calls
 * PawnContorl.Jump with its own pair of values: 8/27 for the first jump, 5.34/19 for the second
 * and third, and 6.5/27 for the monster jump.
 */
using UnityEngine;
using System.Collections;
public class P_JumpState : P_BaseState
{
    public P_JumpState(long id) : base(id)
    {

    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        // The else branch also covers P_Jump_3State and P_Jump_MonsterState, so they get the
        // second-stage sound and dust too.
        if (this is P_Jump_1State)//第一段弹跳
        {
            EffectAssetManager.Instance.CreateEffect("up01_yanchen_all", owner.transform.position,
                o =>
                {
                    EffectAssetManager.Instance.DestroyEffect(o, 1);
                });
        }
        else//第二段弹跳
        {
            AudioController.Instance.Play(GameCommon.SoundID.Jump2, false, 4);
            EffectAssetManager.Instance.CreateEffect("up02_yanchen_all", owner.transform.position,
                o =>
                {
                    EffectAssetManager.Instance.DestroyEffect(o, 1);
                });
        }
        
        // Range with int arguments excludes the upper bound, so num runs from 0 to 100. Eleven of
        // the 101 values pass, about an 11% chance.
        int num = UnityEngine.Random.Range(0, 101); 
        if (num <= 10)
        {
            AudioController.Instance.Play(GameCommon.SoundID.JumpHigh, SaveDataManager.CurrentRoleID, false, 2);
        }
        
    }

    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);
        owner.PawnContorl.ShadowDepth(2);
        // As soon as fallSpeed drops below zero, the unit is handed to the Fall state.
        if (owner.PawnContorl.fallSpeed < 0)
        {
            owner.SetState((long)StateMachine.StateType.Fall);
        }
    }

    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
    }
}
public class P_Jump_1State : P_JumpState
{
    public P_Jump_1State(long id) : base(id)
    {

    }
    public bool isClimbingJump;//是否是攀爬下弹跳

    /// <summary>
    /// Gates Run: base.Run, and with it the switch to Fall, only happens after OnEnter has issued
    /// the jump.
    /// </summary>
    private bool startFall;
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        startFall = false;
        // StartCoroutine runs OnEnter up to its first yield at once. The jump, animation and
        // counters therefore happen before Enter returns, and startFall is already true on the
        // first Run.
        owner.StartCoroutine(OnEnter(owner));
    }

    IEnumerator OnEnter(UnitBehaviour owner)
    {
        // Records the take-off height and marks jump stage 1.
        owner.JumpStartlevel = owner.transform.position.y;
        owner.JumpingFlag = 1;

        if (isClimbingJump)
        {
            // The climbing flag is one-shot. It is cleared here, so the next jump uses the normal
            // animation unless the flag is set again.
            isClimbingJump = false;
            // A pawnPitch of 0 picks the right-side climbing animation; any other pitch picks the
            // left one.
            if (owner.PawnContorl.pawnPitch == 0)
            {
                owner.AnimStats.ClimbingAnimationR();
            }
            else
            {
                owner.AnimStats.ClimbingAnimationL();
            }
            owner.PawnContorl.Jump(8, 27);
            startFall = true;
        }
        else
        {
            owner.AnimStats.JumpAnimation01();
            owner.PawnContorl.Jump(8, 27);
            startFall = true;
        }
        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.JumpTimes, 1);
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.JumpTimes, 1);
        yield return null;
    }
    public override void Run(UnitBehaviour owner)
    {
        if (startFall)
        {
            base.Run(owner);
        }
    }

    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
    }
}
public class P_Jump_2State : P_JumpState
{
    public P_Jump_2State(long id) : base(id)
    {

    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

        // Marks stage 2, uses smaller Jump values than the first jump's 8/27, and counts a double
        // jump for tasks and achievements.
        owner.JumpingFlag = 2;
        owner.PawnContorl.Jump(5.34f, 19);
        owner.AnimStats.JumpAnimation02();
        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.DoubleJumpTimes, 1);
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.DoubleJumpTimes, 1);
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
public class P_Jump_3State : P_JumpState
{
    public P_Jump_3State(long id) : base(id)
    {

    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

        // Same Jump values and animation as stage 2, but it marks stage 3 and reports no task or
        // achievement.
        owner.JumpingFlag = 3;
        owner.PawnContorl.Jump(5.34f, 19);
        owner.AnimStats.JumpAnimation02();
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
public class P_Jump_MonsterState : P_JumpState
{
    private bool isMonster;

    public P_Jump_MonsterState(long id) : base(id)
    {

    }

    public void SetParam(bool b)
    {
        isMonster = b;
    }
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

        // Only the monster variant gets the extra effect; the jump itself is the same either way.
        if (isMonster)
        {
            EffectAssetManager.Instance.CreateEffect("effect_ct01_all", owner.transform.position,
                o =>
                {
                    EffectAssetManager.Instance.DestroyEffect(o, 1);
                });
        }

        owner.JumpStartlevel = owner.transform.position.y;
        owner.JumpingFlag = 1;
        owner.PawnContorl.Jump(6.5f, 27);
        owner.AnimStats.JumpAnimation01();

        // Counts toward the JumpTimes task but, unlike the first jump, not toward the achievement.
        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.JumpTimes, 1);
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
