/*
 * Gliding state: sets JumpingFlag to 3, clears fallSpeed, drops gravity to 0.8, plays the glide
 * animation and forces camera Y smoothing. Each frame the camera offset moves from the normal
 * position toward a point 1.5 units further along x, and touching ground switches the state to
 * Run. Exit restores gravity to 9.8 and starts a coroutine that moves the camera offset back to
 * normal.
 */
using UnityEngine;
using System.Collections;
using GameCommon;

public class P_GlidingState : P_BaseState
{
	public P_GlidingState(long id) : base(id) { }

	/// <summary>
	/// The camera offset moves between these two; currentV3 is not reset on Enter, so a new glide
	/// goes on from wherever the offset was left.
	/// </summary>
	private Vector3 targetV3 = FollowCameraBase.camPos_Normal + new Vector3(1.5f,0,0);
    private Vector3 currentV3 = FollowCameraBase.camPos_Normal;

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        // P_FallState treats any flag above 1 as a heavy landing.
        owner.JumpingFlag = 3;
        owner.PawnContorl.fallSpeed = 0;
        owner.PawnContorl.gravity = 0.8f;
        owner.AnimStats.GlidingAnimation();

        if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
            (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = true;
        AudioController.Instance.Play(SoundID.StartGliding, false, 3);
        
    }
    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);
        if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
        {
            (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).FixCamera(currentV3, FollowCameraBase.camRot_Normal, owner.transform, 0.06f);
            // At 2 units per second the 1.5-unit shift takes 0.75 s; the return in OnExit at 5
            // units per second takes 0.3 s.
            currentV3 = Vector3.MoveTowards(currentV3, targetV3, Time.deltaTime * 2f);
        }

        if(owner.PawnContorl.isGrounded)
        {
            owner.SetState((long)StateMachine.StateType.Run);
        }
    }
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);

        if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
        {
            (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;
            // The return coroutine only runs when the camera is a FollowCamera_Normal, the same
            // check Run uses.
            owner.StartCoroutine(OnExit(owner));
        }
        owner.PawnContorl.gravity = 9.8f;
    }
    IEnumerator OnExit(UnitBehaviour owner)
    {
        // MoveTowards lands exactly on its target once within one step, so this equality test ends
        // the loop.
        while (currentV3 != FollowCameraBase.camPos_Normal)
        {
            (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).FixCamera(currentV3, FollowCameraBase.camRot_Normal, owner.transform, 0.03f);
            currentV3 = Vector3.MoveTowards(currentV3, FollowCameraBase.camPos_Normal, Time.deltaTime * 5);
            yield return null;
        }
    }
}
