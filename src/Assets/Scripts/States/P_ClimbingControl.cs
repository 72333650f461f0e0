/*
 * Wall-climbing state: Enter stops horizontal pawn movement, turns gravity off with a steady
 * fallSpeed of -2, picks a climb animation from the pitch and forces camera Y smoothing for one
 * second. Exit turns gravity back on, restores forward movement, rotates the pawn to the pitch and
 * moves the camera to the other side. If a ClimbingWallControl is attached on exit, it is removed
 * and the Jump_1 state is flagged as a climbing jump. SetParam sets the pitch and has to run
 * before Enter.
 */
using UnityEngine;
using GameCommon;

public class P_ClimbingWallState : P_BaseState
{
	private float pitch;

    public P_ClimbingWallState(long id) : base(id) { }

	public void SetParam(float p)
	{
		pitch = p;
	}
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

        owner.PawnContorl.movingDir = Vector3.zero;
        owner.PawnContorl.useGravity = false;
        owner.PawnContorl.fallSpeed = -2;
        owner.JumpingFlag = 0;
        
        // A pitch of exactly 180 plays ClimbingAnimation01; any other value, including 0, plays
        // ClimbingAnimation02.
        if (pitch == 180)
            owner.AnimStats.ClimbingAnimation01();
        else
            owner.AnimStats.ClimbingAnimation02();

		FollowCamera_Normal cam = RuntimeGlobalValue.FollowCamera as FollowCamera_Normal;
		if(cam != null)
		{
			cam.ForceSmoothY = true;
			// The timer closure holds this camera object, so it is the one reset after one second.
			CustomerUpdateMono.Instance.SetTimer(1f, () => {
				cam.ForceSmoothY = false;
			});
		}
    }

	public override void Run(UnitBehaviour owner)
	{
		base.Run(owner);

		// While grounded, the static camera action and static animation are started again on every
		// frame, because this state does not switch itself out.
		if (owner.PawnContorl.isGrounded)
		{
            CameraControl.BeginCA(CameraControl.CANames.CA_Static);
                owner.AnimStats.StaticAnimation();
		}
	}
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
		
		owner.PawnContorl.useGravity = true;
		owner.PawnContorl.movingDir = Vector3.forward;
        owner.PawnContorl.SetRotation(pitch, false);

		if(RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
			(RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).SwicthToOtherSide(pitch);

        // The Jump_1 flag is only set when the component exists, so climbs without a
        // ClimbingWallControl leave the next jump as a normal one.
        ClimbingWallControl cwc = owner.GetComponent<ClimbingWallControl>();
        if (cwc)
        {
            GameObject.Destroy(cwc);
            (owner.GetState((long)StateMachine.StateType.Jump_1) as P_Jump_1State).isClimbingJump = true;
        }
    }
}
