/*
 * Rope grab state. SetParam gives the rope node, and Enter parents the player to it, turns off
 * camera follow and pawn movement, rotates the player and plays the grab animation. Each frame the
 * player moves along its own down axis at fallSpeed until its local x on the rope is at or below
 * -1.72, then snaps to that point and loops the hang animation. Exit releases the rope node,
 * clears the rotation, turns camera follow and movement back on and unparents the player.
 */
using UnityEngine;
using GameCommon;

public class P_GraspingRopeState : P_BaseState
{
    RopeNodeControl target;
    bool posOk;
    float fallSpeed = 3.5f;

    float catOff = 10;
    float locPos = -1.72f;

    public P_GraspingRopeState(long id) : base(id) { }

    /// <summary>
    /// Runs on every Enter so each grab starts a new slide.
    /// </summary>
    void Reset()
    {
        posOk = false;
        fallSpeed = 3.5f;
        catOff = 1000;
    }

    public void SetParam(RopeNodeControl ropeNode)
    {
        target = ropeNode;
    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        Reset();

        RuntimeGlobalValue.FollowCamera.enableFollow = false;

        // SetParam must have been called with a rope node before Enter, since target is used here
        // directly.
        owner.transform.parent = target.transform;
        // Local x along the rope is kept; y is set to -0.1 and z to 0.
        owner.transform.localPosition = new Vector3(owner.transform.localPosition.x, -0.1f, 0);

        owner.transform.localEulerAngles = new Vector3(-90, -90, 0);

        owner.PawnContorl.enablePawnMove = false;
        owner.PawnContorl.fallSpeed = 0;
        owner.JumpingFlag = 0;
        owner.AnimStats.ChainingAnimation02();
    }

    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);

        if(target == null)
            return;

        if (!posOk)
        {
            // Snapping to exactly -1.72 removes any overshoot from the last frame's step.
            if (owner.transform.localPosition.x <= locPos)
            {
                Vector3 localPos = new Vector3(locPos, owner.transform.localPosition.y, owner.transform.localPosition.z);
                owner.transform.localPosition = localPos;
                owner.AnimStats.ChainingAnimation();
                posOk = true;
            }
            else
            {
                owner.transform.Translate(Vector3.down * fallSpeed * Time.deltaTime);
            }
        }
    }
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);

        // The rope node is told the player has let go before the rotation and parent are reset.
        target.OuttoRope();

        owner.PawnContorl.SetRotation(0, false);
        owner.transform.rotation = Quaternion.identity;

        RuntimeGlobalValue.FollowCamera.enableFollow = true;
        owner.PawnContorl.enablePawnMove = true;
        owner.transform.parent = null;
    }
}
