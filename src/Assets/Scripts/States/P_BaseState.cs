using UnityEngine;
using System.Collections;
using GameCommon;

public class P_BaseState : FSMState<UnitBehaviour>
{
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
        owner.StartCoroutine(OnEnter(_pb as PlayerBehaviour));
    }
    IEnumerator OnEnter(PlayerBehaviour pb)
    {
        PetBehaviour peb = null;
        foreach (PetBehaviour p in pb.FollowPets)
        {
            if (p != null && p.PType == PetType.Mount)
                peb = p;
        }
        if (peb != null)
        {
            PetState petState = PetState.eStand;
            switch ((PlayerState)pb.CurrentState)
            {
                case PlayerState.eRun:
                    petState = PetState.eRun;
                    break;
                case PlayerState.eJump_1:
                    petState = PetState.eJump;
                    break;
                case PlayerState.eJump_2:
                    petState = PetState.eJump2;
                    break;
                case PlayerState.eStand:
                    petState = PetState.eStand;
                    break;
                case PlayerState.eFall:
                    if (peb.CurrentState != (long)PetState.eSlew)
                    {
                        petState = PetState.eFall;
                    }
                    break;
            }
            yield return new WaitForSeconds(0.15f);
            if (peb.CurrentState == (long)PetState.eCollide && petState != PetState.eJump2)
                yield break;
            peb.SetState((int)petState);
        }
    }
}
