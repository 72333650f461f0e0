/*
 * Player state that turns off normal pawn movement and slides the player in a fixed direction at a
 * fixed speed every frame, playing an intro chaining animation and then a looping one. SetParam
 * has to run before Enter, because Enter copies moveSpeed into the pawn controller.
 */
using UnityEngine;
using System.Collections;
using GameCommon;
using System;

public class P_ChainingState : P_BaseState
{
    private float moveSpeed = 4;
    private Vector3 moveDir = Vector3.zero; 
    public P_ChainingState(long id) : base(id) { }

    /// <summary>
    /// speed arrives as text; null or empty keeps the previous value (4 at first), and text that is
    /// not a number makes Convert.ToSingle throw.
    /// </summary>
    public void SetParam(Vector3 dir, string speed)
    {
        if (!string.IsNullOrEmpty(speed))
        {
            moveSpeed = Convert.ToSingle(speed);
        }
        moveDir = dir;
    }
    
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

        owner.PawnContorl.enablePawnMove = false;
        owner.PawnContorl.fallSpeed = 0;
        owner.PawnContorl.moveSpeed = moveSpeed;
        owner.JumpingFlag = 0;

        // After 1.067 seconds the looping animation replaces the intro, but only if the unit is
        // still in Chaining.
        owner.StartCoroutine(OnEnter(owner));
    }
    IEnumerator OnEnter(UnitBehaviour owner)
    {
        owner.AnimStats.ChainingAnimation02();
        yield return new WaitForSeconds(1.067f);
        if (owner.CurrentState == (long)StateMachine.StateType.Chaining)
            owner.AnimStats.ChainingAnimation();
    }
    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);
        // Translate works in the unit's local space, so a dir of (0,0,1) at speed 4 moves the
        // player 4 units per second along its own forward.
        owner.transform.Translate(moveDir * moveSpeed * Time.deltaTime);
    }
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
        // Only pawn movement is restored; fallSpeed and moveSpeed keep the values Enter set until
        // another state changes them.
        owner.PawnContorl.enablePawnMove = true;
    }
}
