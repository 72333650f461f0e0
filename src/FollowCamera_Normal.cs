/*
 * Side-view follow rig that keeps the target-relative X and Z offset every frame but eases the
 * height, and applies _initRot as fixed world angles instead of turning with the target. Height
 * handling depends on the target's PlayerBehaviour state, and a blend started by BeginSmooth eases
 * the whole position.
 */
using UnityEngine;

public class FollowCamera_Normal : FollowCameraBase
{
	PlayerBehaviour pb;
	bool yLerping;

	Vector3 _tarPos;
	Vector3 _curPos;

	public bool useAnimControl;

	public bool ForceSmoothY;

	public override void Awake()
	{
		base.Awake();

		// Effect objects are shown only at High quality.
		effectList.ForEach( e =>
		{
			if (RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.High)
			{
				e.gameObject.SetActive( true );
			}
			else
			{
				e.gameObject.SetActive( false );
			}
		} );
	}

	public override void FixCamera(Vector3 localPos, Vector3 localRot, Transform target,float smoothTime = 0)
	{
		base.FixCamera(localPos, localRot, target, smoothTime);

		if (target == null)
		{
			return;
		}
	}

	public void SwicthToOtherSide(float picth)
	{
		// Only an exact 180 puts the camera at negative X and positive Z from the target; any
		// other value mirrors it back.
		if (picth == 180f)
		{
			_initPos.x = - Mathf.Abs(_initPos.x);
			_initPos.z= Mathf.Abs(_initPos.z);
		}
		else
		{
			_initPos.x = Mathf.Abs(_initPos.x);
			_initPos.z= - Mathf.Abs(_initPos.z);
		}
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

		_tarPos = lookAtTarget.TransformPoint(_initPos);
		_curPos = transform.position;

		diffY = _tarPos.y - _curPos.y;

		yLerping = false;

		// The PlayerBehaviour is cached once found. Without one, the camera is not moved at all.
		if (pb == null)
		{
			pb = lookAtTarget.GetComponent<PlayerBehaviour>();
		}
		if(pb == null)
		{
			return;
		}

		if( (pb.CurrentState == (long)StateMachine.StateType.Run ||
			pb.CurrentState == (long)StateMachine.StateType.Slide) )
		{
			if (diffY > 0)
			{
				yLerping = true;
			}
		}

		if (diffY < 0)
		{
			yLerping = true;
		}

		// Drops are followed at a factor of 0.3 per frame. Rises are followed at 0.08 only while
		// running or sliding; otherwise the height is held. Example: camera at y 2 and target at 1
		// gives 2 + (1 - 2) * 0.3 = 1.7.
		if (yLerping || ForceSmoothY)
		{
			_tarPos.y = Mathf.Lerp(_curPos.y, _tarPos.y, diffY < 0 ? 0.3f : 0.08f);

			if (Mathf.Abs(_tarPos.y - _curPos.y) < 0.001f)
			{
				yLerping = false;
			}
		}
		else
		{
			_tarPos.y = _curPos.y;
		}

		if( _smoothPercent < 1 )
		{
			// Lerping from the current position with a growing factor converges faster than
			// linear. With _smoothTime 1.5, the factor reaches 1 after 1.5 s.
			_smoothPercent = Mathf.Clamp01( _smoothPercent + Time.deltaTime / _smoothTime );

			transform.position = Vector3.Lerp( transform.position, _tarPos, _smoothPercent );
		}
		else
		{
			transform.position = _tarPos;
		}
		transform.eulerAngles = _initRot;
	}

	float diffY;
}
