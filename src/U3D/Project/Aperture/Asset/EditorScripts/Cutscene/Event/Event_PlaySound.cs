/*
 * Plays one AudioClip on this object. Start reuses an existing AudioSource or adds one, and adds
 * an AudioListener when the scene has none so the sound can be heard. PlaySound resets volume to
 * 1, assigns the clip and loop flag, and plays it. A nonzero duration schedules WaitForStop to
 * stop playback after that many seconds.
 */
using System.Collections;
using UnityEngine;

[CutsceneEventOverrideName("Play Sound")]
[AddComponentMenu("Cutscene/Events/Play Sound")]
public class Event_PlaySound : CutsceneEvent
{
    AudioSource AS;
    float durtion;

    [CutsceneEventExclude]
    void Start()
    {
        if (gameObject.GetComponent<AudioSource>() == null)
        {
            AS = gameObject.AddComponent<AudioSource>();
        }
        else
        {
            AS = gameObject.GetComponent<AudioSource>();          
        }
        if (GameObject.FindObjectOfType(typeof(AudioListener)) == null)
        {
            gameObject.AddComponent<AudioListener>();
        }
    }

    public void PlaySound(AudioClip audio, bool loop, float durtion)
    {
        if (AS)
        {
            this.durtion = durtion;
            AS.volume = 1;
            AS.clip = audio;
            AS.loop = loop;
            AS.Play();
            if (durtion != 0)
            {
                // WaitForStop reads durtion when it starts, during this call, so it waits for
                // exactly this call's duration.
                StartCoroutine("WaitForStop");
            }
        }
    }

    //设置声音大小
    public void SetSound(float value)
    {
        // Volume changes are ignored when nothing is playing, and the next PlaySound resets volume
        // to 1 in any case.
        if (AS && AS.isPlaying)
        {
            AS.volume = value;
        }
    }

    IEnumerator WaitForStop()
    {
        yield return new WaitForSeconds(durtion);
        AS.Stop();
    }
}
