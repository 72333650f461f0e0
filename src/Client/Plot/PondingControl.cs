/*
 * Puddle handling for the local player. OnStepWater forces Slide, disables PlayerBehaviour and
 * plays a splash, and OutStepWater re-enables the player and moves it to Run. Start must have
 * cached pb first.
 */
using UnityEngine;

public class PondingControl : MonoBehaviour {
	
	PlayerBehaviour pb;
	
	void Start()
	{
		pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
	}
	
	public void OnStepWater()
	{
		pb.JumpingFlag = -1;
		pb.SlideFlag = 0;
		// The transition is performed before the behaviour is disabled.
		pb.PerformTransition((long)StateMachine.StateType.Slide);
		pb.enabled = false;
		EffectAssetManager.Instance.CreateEffect("organ_17_jishui_jianshui",pb.gameObject.transform.position,delegate(GameObject o) {
			EffectAssetManager.Instance.DestroyEffect(o,0.1f);
		});
	}
	
	public void OutStepWater()
	{
		pb.enabled = true;
		pb.JumpingFlag = 0;
		pb.SlideFlag = 1;
		// A Slide→Run transition is added and performed, and afterwards Run→Slide is removed.
		pb.AddTransition((long)StateMachine.StateType.Slide,(long)StateMachine.StateType.Run);
		pb.PerformTransition((long)StateMachine.StateType.Run);
		pb.RemoveTransition((long)StateMachine.StateType.Run,(long)StateMachine.StateType.Slide);
	}

}
