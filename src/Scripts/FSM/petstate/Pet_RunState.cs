/*
 * Pet run state: on entering it cross-fades to the looping run animation before the base entry,
 * and running and exiting defer to the base state.
 */
using UnityEngine;

public class Pet_RunState : Pet_BaseState
{
	 public Pet_RunState(long id) : base(id){
	}
	public override void Enter(PetBehaviour owner)
	{
		owner.CrossAnimation(PetBehaviour.RunAnimationName, WrapMode.Loop, 1, 1f, 0.3f);
		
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
