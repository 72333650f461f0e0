/*
 * Pet second jump: Enter turns gravity off and plays the second jump animation. A coroutine lifts
 * the pet along its own up axis at 3 units per second for 0.3 s, about 0.9 units, then hands over
 * to Fall, which turns gravity back on.
 */
using UnityEngine;
using System.Collections;

public class Pet_Jump2State : Pet_BaseState
{
    public Pet_Jump2State(long id) : base(id)
    {
    }

    public override void Enter(PetBehaviour owner)
    {
        base.Enter(owner);
        owner.rigidbody.useGravity = false;
        owner.CrossAnimation(PetBehaviour.JumpAnimationName2, WrapMode.Once, 10, 1, .3f);
        owner.StartCoroutine(OnEnter(owner));
    }

    IEnumerator OnEnter(PetBehaviour owner)
    {
        float existTime = 0.3f;
        while (existTime > 0)
        {
            existTime -= Time.deltaTime;
            owner.transform.Translate(Vector3.up * 3 * Time.deltaTime);
            yield return null;
        }

        owner.SetState((long)EPetState.PET_Fall);
    }

    public override void Run(PetBehaviour owner)
    {
        base.Run(owner);
    }
}
