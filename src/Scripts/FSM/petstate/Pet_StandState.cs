/*
 * Pet stand state that adds no behaviour of its own; each override only calls the base state.
 */
using UnityEngine;

public class Pet_StandState : Pet_BaseState
{
	 public Pet_StandState(long id) :base(id){
	}
	public override void Enter(PetBehaviour owner)
	{
		base.Enter(owner);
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
