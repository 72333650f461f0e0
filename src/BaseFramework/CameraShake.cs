/*
 * Shakes the object it is attached to by adding random offsets to position and rotation in each
 * LateUpdate. The strength falls linearly to zero, and then the component removes itself. SetShake
 * is the entry point: it replaces any running shake with a fresh one set up for duration, mode and
 * rotation scale. Removing the component also disables a MotionBlur on the same object.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	public float duration = 1.0f;
	Vector3  originPosition;
	Quaternion originRotation;
	public float shake_decay;

	public float shake_intensity;
    public float shake_value;
    bool enableCurTrans = false;
	void Start ()
	{
		// Start captures the resting pose. shake_intensity is overwritten here, so any value set
		// before Start is lost.
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = 0.1f;
		// The decay per frame is sized from the first frame's deltaTime, so the shake lasts about
		// duration only at a steady frame rate. Example: duration 1 with deltaTime 0.02 gives
		// 0.002 per frame, about 50 frames.
		shake_decay = shake_intensity * Time.deltaTime / duration;
	}

    public static void SetShake(GameObject obj, float time, bool enable = false, float shakeValue = 0.2f, bool useBlur = true)
    {
        CameraShake c = obj.GetComponent<CameraShake>();
        if (c != null)
        {
            // Destroy takes effect at the end of the frame, so the old and new components can both
            // exist until then.
            Destroy(c);
        }
        CameraShake newShake = obj.AddComponent<CameraShake>();
        newShake.duration = time;
        newShake.enableCurTrans = enable;
        newShake.shake_value = shakeValue;
	}


	void LateUpdate()
    {
        // With enableCurTrans the jitter is added to the current pose, so it builds on any
        // movement of the object. Otherwise it is centred on the pose captured in Start.
        if (enableCurTrans)
        {
            transform.position = transform.position + Random.insideUnitSphere * shake_intensity;
            transform.rotation = new Quaternion(
                transform.rotation.x + Random.Range(-shake_intensity, shake_intensity) * shake_value,
                transform.rotation.y + Random.Range(-shake_intensity, shake_intensity) * shake_value,
                transform.rotation.z + Random.Range(-shake_intensity, shake_intensity) * shake_value,
                transform.rotation.w + Random.Range(-shake_intensity, shake_intensity) * shake_value);
        }
        else
        {
            transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
            transform.rotation = new Quaternion(
                originRotation.x + Random.Range(-shake_intensity, shake_intensity) * shake_value,
                originRotation.y + Random.Range(-shake_intensity, shake_intensity) * shake_value,
                originRotation.z + Random.Range(-shake_intensity, shake_intensity) * shake_value,
                originRotation.w + Random.Range(-shake_intensity, shake_intensity) * shake_value);
        }
		shake_intensity -= shake_decay;
		// Only the origin-based mode snaps back to the captured pose; the current-pose mode leaves
		// the last jittered pose in place.
		if (shake_intensity < 0.0f)
		{
			if (!enableCurTrans)
			{
				transform.position = originPosition;
				transform.rotation = originRotation;
			}
            Destroy(this);
		}	
	}

    void OnDestroy()
    {
        if (GetComponent<MotionBlur>())
        {
            GetComponent<MotionBlur>().enabled = false;
        }
    }


    
}
