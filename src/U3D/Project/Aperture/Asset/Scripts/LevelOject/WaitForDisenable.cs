/*
 * Stops the legacy ParticleEmitter on this object from emitting DisenableTime seconds after Start.
 * Particles already emitted live out their lifetime. Start always replaces the Particles field
 * with this object's own emitter.
 */
using System.Collections;
using UnityEngine;

public class WaitForDisenable : MonoBehaviour
{
	public ParticleEmitter Particles;
	public float DisenableTime = 2.0f;
	
	void Start ()
	{
		Particles = gameObject.GetComponent<ParticleEmitter> ();
		if (Particles != null) {
			StartCoroutine ("OnStart");
		}
	}
		
	IEnumerator OnStart ()
	{
		yield return new WaitForSeconds (DisenableTime);
		Particles.emit = false;
	}
}
