/*
 * Pet first jump: gravity is turned off, and after 0.05 s a coroutine lifts the pet at 5 units per
 * second for 0.2 s, about 1 unit. It sets no next state, so gravity stays off until another state,
 * such as Pet_FallState, turns it on.
 */
using UnityEngine;
using System.Collections;

public class Pet_JumpState : Pet_BaseState
{
    public Pet_JumpState(long id) : base(id)
    {
    }

    public override void Enter(PetBehaviour owner)
    {
        base.Enter(owner);
        owner.rigidbody.useGravity = false;
        owner.CrossAnimation(PetBehaviour.JumpAnimationName1, WrapMode.Once, 1, 1, .0f);
        owner.StartCoroutine(OnEnter(owner));
    }

    IEnumerator OnEnter(PetBehaviour owner)
    {
        yield return new WaitForSeconds(0.05f);
        float existTime = 0.2f;
        while (existTime > 0)
        {
            existTime -= Time.deltaTime;
            owner.transform.Translate(Vector3.up * 5 * Time.deltaTime);
            yield return null;
        }
    }

    public override void Run(PetBehaviour owner)
    {
        base.Run(owner);
    }
}
