/*
 * Drives the ParticleSystem on this object. Start stops it so it waits for a cutscene trigger.
 * PlayEffect restarts it from the beginning. PlayEffectLoop restarts it every `time` seconds and
 * ends that loop after `time` seconds.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Play Effect")]
[CutsceneEventOverrideName("Play Effect")]
public class Event_PlayEffect : CutsceneEvent
{
	[CutsceneEventExclude]
	void Start ()
	{
		gameObject.GetComponent<ParticleSystem> ().Stop ();
	}

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect()
    {
        ParticleSystem particle = gameObject.GetComponent<ParticleSystem>();
        particle.Stop();
        particle.Play();
    }
	
    /// <summary>
   /// 不断地新播放特效,一定的间隔，播放对应的时间
   /// </summary>
	public void PlayEffectLoop(float time)
	{
        // Started by name, because StopCoroutine with a string in OnTime can only stop coroutines
        // started with the string form.
        StartCoroutine("OnPlayEffectLoop", time);
		StartCoroutine (OnTime (time));
	}

    IEnumerator OnPlayEffectLoop(float animTime)
    {
        ParticleSystem particle = gameObject.GetComponent<ParticleSystem>();
        while (true)
		{
            particle.Stop();
			particle.Play ();
            yield return new WaitForSeconds(animTime);
		}
    }
    
    IEnumerator OnTime(float time)
	{
		yield return new WaitForSeconds(time);
        // Ends only the restart loop; particles already playing are not stopped.
        StopCoroutine("OnPlayEffectLoop");
	}
}
