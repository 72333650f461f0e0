/*
 * Base for player states: each Enter stores the owning unit, then starts a coroutine that copies
 * the player's current state onto a following mount pet. The coroutine looks through the player's
 * FollowPets for a pet of type Mount, maps the player state to a pet state, waits 0.15 seconds and
 * applies it. Subclasses call base.Enter before their own setup, so this sync is queued first on
 * every state change.
 */
using UnityEngine;
using System.Collections;
using GameCommon;

public class P_BaseState : FSMState<UnitBehaviour>
{
    /// <summary>
    /// Owner cached on each Enter for subclasses to use; if the cast yields null, the local
    /// player's PlayerBehaviour is used instead.
    /// </summary>
    protected UnitBehaviour _pb;
    public P_BaseState(long id) : base(id) { }
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

        _pb = (UnitBehaviour)owner;
        if(_pb == null)
        {
            _pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        }
        // OnEnter reads FollowPets, so it needs the owner as a PlayerBehaviour; the coroutine runs
        // on the owner and stops with it.
        owner.StartCoroutine(OnEnter(_pb as PlayerBehaviour));
    }
    IEnumerator OnEnter(PlayerBehaviour pb)
    {
        PetBehaviour peb = null;
        // If more than one mount is following, the last one in list order is used.
        foreach (PetBehaviour p in pb.FollowPets)
        {
            if (p != null && p.PType == PetType.Mount)
                peb = p;
        }
        if (peb != null)
        {
            // Player states not listed below, such as Chaining or Dead, leave the default
            // PET_Stand.
            EPetState petState = EPetState.PET_Stand;
            switch ((StateMachine.StateType)pb.CurrentState)
            {
                case StateMachine.StateType.Run:
                    petState = EPetState.PET_Run;
                    break;
                case StateMachine.StateType.Jump_1:
                    petState = EPetState.PET_Jump1;
                    break;
                case StateMachine.StateType.Jump_2:
                    petState = EPetState.PET_Jump2;
                    break;
                case StateMachine.StateType.Stand:
                    petState = EPetState.PET_Stand;
                    break;
                case StateMachine.StateType.Fall:
                    // A pet already in PET_Slew keeps petState at PET_Stand, so after the wait it
                    // is set to Stand rather than Fall.
                    if (peb.CurrentState != (long)EPetState.PET_Slew)
                    {
                        petState = EPetState.PET_Fall;
                    }
                    break;
            }
            // The pet state is chosen before the wait and applied after it, so the player state at
            // entry decides it even if the player has changed state since.
            yield return new WaitForSeconds(0.15f);
            // A colliding pet is left alone unless the player entered Jump_2.
            if (peb.CurrentState == (long)EPetState.PET_Collide && petState != EPetState.PET_Jump2)
                yield break;
            peb.SetState((int)petState);
        }
    }
}
