/*
 * Shakes a camera through CameraShake.SetShake, passing useBlur with fixed values 2, true and 0.1.
 * The short overload shakes this object, and the other shakes a camera given by the caller.
 */
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Camera Shake")]
[CutsceneEventOverrideName("Camera Shake")]
public class Event_CameraShake : CutsceneEvent{
	
	[CutsceneEventExclude]
	public void CameraShakes (float time,bool useBlur)
	{
		CameraShake.SetShake(this.gameObject, 2, true, 0.1f, useBlur);
	}
	
	public void CameraShakes (GameObject targer_camera,float time,bool useBlur)
	{
		CameraShake.SetShake(targer_camera, 2, true, 0.1f, useBlur);
	}
	
	
}
