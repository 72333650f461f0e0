/*
 * Pet fall: Enter crossfades the fall animation and turns gravity back on. A coroutine then moves
 * the pet to the Run state 0.3 seconds later, whether or not it has landed.
 */
using UnityEngine;
using System.Collections;

public class Pet_FallState : Pet_BaseState
{
    public Pet_FallState(long id) : base(id)
    {
    }

    public override void Enter(PetBehaviour owner)
    {
        base.Enter(owner);
        owner.CrossAnimation(PetBehaviour.FallAnimationName, WrapMode.Once, 1, 1f, 0.12f);
        owner.rigidbody.useGravity = true;
        owner.StartCoroutine(OnEnter(owner));
    }

    IEnumerator OnEnter(PetBehaviour owner)
    {

        yield return new WaitForSeconds(0.3f);
        owner.SetState((long)EPetState.PET_Run);
    }

    public override void Run(PetBehaviour owner)
    {
        base.Run(owner);
    }

    public override void Exit(PetBehaviour owner)
    {
        base.Exit(owner);
    }
}
