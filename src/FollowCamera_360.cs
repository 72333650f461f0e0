/*
 * Follow rig that moves the camera to the target-relative offset each LateUpdate and re-aims it
 * along the target's turned forward axis, so it turns with the target; unlike the base, a null
 * target is ignored rather than destroying the rig.
 */
using UnityEngine;

public class FollowCamera_360 : FollowCameraBase
{
	public override void FixCamera(Vector3 localPos, Vector3 localRot, Transform target,float smoothTime = 0)
	{
		if (target == null)
		{
			return;
		}
		base.FixCamera(localPos, localRot, target, smoothTime);
	}

	void LateUpdate()
	{
		if (!enableFollow)
		{
			return;
		}

		if (!lookAtTarget)
		{
			return;
		}

		if (startSmooth)
		{
			_smoothPercent += Time.deltaTime / _smoothTime;
			transform.position = Vector3.Lerp(transform.position, lookAtTarget.TransformPoint(_initPos), Mathf.Clamp01(_smoothPercent));
		}
		else
		{
			transform.position = lookAtTarget.TransformPoint(_initPos);
		}

		//又一次的turn to new direction
		transform.rotation = Quaternion.LookRotation(lookAtTarget.TransformDirection(Quaternion.Euler(_initRot) * Vector3.forward));
	}
}
