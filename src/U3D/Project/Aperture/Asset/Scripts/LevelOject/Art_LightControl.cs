/*
 * Makes this object's light flicker as a cosine wave around `intensity` with amplitude Interval
 * and a period of `rate` seconds, starting Delay seconds after Start. A duration of -1 or 0
 * flickers without end. Otherwise, after Delay plus duration seconds, intensity drops by FadeOut
 * each frame until it reaches 0 or less.
 */
using UnityEngine;

public class Art_LightControl : MonoBehaviour
{

	public float Delay = 0;
	private float newduration = 0;
	public float duration = -1;
	public float rate = 0.5f;
	public float intensity = 2.0f;
	public float Interval = 1.0f;
	public float FadeOut = 0.1f;
	private float timer = 0;

	// Use this for initialization
	void Start ()
	{
		timer = Time.time;
		newduration = duration + Delay;
		// Keeps the light dark during the Delay period.
		light.intensity = 0.0f;
		if (Interval <= 0.0f) {
			Interval = 0.1f;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		float phase = Time.time / rate * 2 * Mathf.PI;
		// With the defaults, intensity swings between 1.0 and 3.0 twice each second.
		float num = Mathf.Cos (phase) * Interval + intensity;
		if (Time.time - timer > Delay) {
			// made it infinite as designed
			if (duration == -1 || duration == 0) {
				light.intensity = num;
			}
			if ((Time.time - timer) < newduration) {
				light.intensity = num;
			}
			if ((Time.time - timer) > newduration && light.intensity > 0) {
				light.intensity -= FadeOut;
			}
		}
	}
	
}
