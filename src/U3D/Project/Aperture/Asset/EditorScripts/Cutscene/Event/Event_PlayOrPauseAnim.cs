/*
 * Pauses or resumes a named clip on every Animation in the array by setting that clip's state
 * speed to 0 or 1. Every entry must contain the clip.
 */
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Play&Pause Anim")]
[CutsceneEventOverrideName("Play&Pause Anim")]
public class Event_PlayOrPauseAnim : CutsceneEvent
{
    public Animation[] animations;

	[CutsceneEventExclude]
	void Start ()
	{
		
	}
	
	public void AnimPause (string animName, bool play)
	{
		if (play == true) {
            foreach (Animation anim in animations)
            {
                anim[animName].speed = 1;
            }
		} else {
            foreach (Animation anim in animations)
            {
                anim[animName].speed = 0;
            } 
		}
	}
}
