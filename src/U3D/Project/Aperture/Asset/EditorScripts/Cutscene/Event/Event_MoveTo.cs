/*
 * Hands movement over to iTween.MoveTo, using the target's position at call time, so later motion
 * of the target is not followed.
 */
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Move To")]
[CutsceneEventOverrideName("Move To")]
public class Event_MoveTo : CutsceneEvent
{
	[CutsceneEventExclude]
	public void MoveTo (GameObject target, float time)
	{
		MoveTo (gameObject, target, time);
	}

    public void MoveTo(GameObject origon, GameObject target, float time)
    {
        iTween.MoveTo(origon, target.transform.position, time);
    }

}
