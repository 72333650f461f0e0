/*
 * Base state with empty virtual hooks that PetEmotionController calls on enter, on exit and in
 * each frame phase.
 */
using UnityEngine;

public class PetEmotionState  {

	[System.NonSerialized]
	public PetEmotionController mMonoBehaviour;

	public virtual void OnEnter() { }
	
	public virtual void OnEnter(object userData)
	{
	}

	public virtual void OnExit() { }

	public virtual void OnUpdate() { }
	
	public virtual void OnFixedUpdate() { }
	
	public virtual void OnLateUpdate() { }


}
