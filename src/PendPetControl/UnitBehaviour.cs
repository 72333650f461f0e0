/*
 * A state-machine owner that, after base.Awake, caches its Pawn, PathFinding and
 * PlayerAnimationController siblings in Awake for its states and other controls to use.
 */
using UnityEngine;


public class UnitBehaviour : FSMOwner<UnitBehaviour> 
{
	
	public Pawn PawnContorl;
	public PlayerAnimationController AnimStats;
	
	public int JumpingFlag;
	
	

	public int SlideFlag = 1;

	public float JumpStartlevel;

	public PathFinding PathContorl;
	
	public bool ringRoadState;
	public UnitBehaviour()
	{
	}
	
	public  override void Awake()
	{
		base.Awake();
		PawnContorl = this.GetComponent<Pawn>();
		PathContorl = this.GetComponent<PathFinding>();
	   	AnimStats = this.GetComponent<PlayerAnimationController>();
	}
}
