/*
 * Reward rig that follows the target's offset point horizontally while keeping its own height and
 * rotation, with all effect objects hidden.
 */
using UnityEngine;

public class FollowCamera_Reward : FollowCameraBase
{
	public override void Awake()
	{
		base.Awake();

		effectList.ForEach( e =>
		{
			e.gameObject.SetActive( false );
		} );
	}

	void LateUpdate()
	{
		if (enableFollow && lookAtTarget)
		{
			Vector3 pointVec = lookAtTarget.TransformPoint(_initPos);
			pointVec.y = transform.position.y;
			transform.position = pointVec;
		}
	}
}
