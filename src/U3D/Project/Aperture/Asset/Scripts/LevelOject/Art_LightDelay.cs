using UnityEngine;

public class Art_LightDelay : MonoBehaviour
{
	public float Delay = 0;
	public bool Looping;
	public float Duration;

	// Use this for initialization
	void Start ()
	{
		animation.Stop ();
		light.intensity = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		// Delay -1 marks it as finished; when Looping, the next play is Duration seconds later.
		// Time.time counts from game start.
		if (Time.time > Delay && Delay != -1) {
			animation.Play ();
			Delay = Delay + Duration;
			if (!Looping) {
				Delay = -1;
			}
		}
	}
}
