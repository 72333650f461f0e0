/*
 * Falling state. Enter plays the fall animation only for jump flags 0 or 1, sets gravity to 19 and
 * caches the transform and camera. Each frame updates the shadow; on the first ground contact it
 * plays the landing sound, saves the jump flag, switches to Run and starts CheckExiting.
 * CheckExiting spawns landing dust and plays a heavy or light landing animation before going back
 * to the run animation. Exit sets fallSpeed to 0 and gravity back to 9.8.
 */
using UnityEngine;
using System.Collections;
using GameCommon;

public class P_FallState : P_BaseState
{
	private FollowCamera_Normal _camera;
    private Transform cachedTranform;

    //入地时跳跃标志位，用于播放不同的入地动画。
    float lastJumpFlag;
	
    /// <summary>
    /// Set on the first grounded frame so the landing branch runs once per Enter, even if Run is
    /// called again before the state change takes effect.
    /// </summary>
    bool isExiting;

    public P_FallState(long id) : base(id) { }
	
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
		
		if(owner.JumpingFlag == 0 || owner.JumpingFlag == 1)
        	owner.AnimStats.JumpAnimation05();
		
		owner.PawnContorl.gravity = 19f;
		
		//cache transform
        cachedTranform = owner.transform;

		//cache camera
		_camera = RuntimeGlobalValue.FollowCamera as FollowCamera_Normal;

        isExiting = false;
    }
	
    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);

        //Update shadow scale
		owner.PawnContorl.ShadowDepth((int)CustomLayer.ShadowDistance);

        if (!isExiting && owner.PawnContorl.isGrounded)
        {
            AudioController.Instance.Play(SoundID.Landing, false, 4);
            isExiting = true;
            // Saved before SetState because the coroutine reads it later, after other states may
            // have changed JumpingFlag.
            lastJumpFlag = owner.JumpingFlag;

            owner.SetState((long)StateMachine.StateType.Run);
            owner.PawnContorl.fallSpeed = 0.0f;
            owner.AnimStats.StopAnimation();

            owner.StartCoroutine(CheckExiting(owner));
        }
    }
	
	IEnumerator CheckExiting(UnitBehaviour owner)
    {
        //播放落地烟尘
        EffectAssetManager.Instance.CreateEffect("luodi_yanchen_all", owner.transform.position, (o) =>
        {
            EffectAssetManager.Instance.DestroyEffect(o, 1.0f);
        });

        // A flag above 1, such as the 3 set by gliding, plays JumpAnimation06 and waits 0.367 s; 0
        // or 1 plays JumpAnimation03 and waits 0.067 s.
        if (lastJumpFlag > 1)
        {
			owner.AnimStats.JumpAnimation06(1.0f);
            yield return new WaitForSeconds(0.367f);
        }
        else
        {
			owner.AnimStats.JumpAnimation03();
			yield return new WaitForSeconds(0.067f);
        }

        if (owner.CurrentState == (long)StateMachine.StateType.Run)//若落地过程中没有翻身转换状态，则恢复跑动
            owner.AnimStats.RunAnimation();
        yield return null;
    }
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);

		owner.PawnContorl.fallSpeed = 0.0f;
		owner.PawnContorl.gravity = 9.8f;
    }
}
