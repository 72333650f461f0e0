/*
 * Base for pet states; Enter stores the pet in _peb so subclasses can reach it outside Enter.
 */
using UnityEngine;

public class Pet_BaseState : FSMState<PetBehaviour>
{
    protected PetBehaviour _peb;
    public Pet_BaseState(long id) : base(id)
    {
    }

    public override void Enter(PetBehaviour owner)
    {
        base.Enter(owner);
        _peb = owner;
    }
}
