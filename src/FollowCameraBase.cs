/*
 * Camera rigs that keep the camera at a position and rotation offset from a target Transform, with
 * a shared base and a static factory that swaps the active rig. SetCamera destroys the rig held in
 * RuntimeGlobalValue.FollowCamera, adds the subclass for the requested CamType to the shared
 * camera object, passes it its offsets through FixCamera and then sets the field of view.
 * Subclasses read lookAtTarget, _initPos and _initRot in LateUpdate. After BeginSmooth,
 * _smoothPercent runs from 0 to 1 so a subclass can blend toward the offset instead of snapping.
 */
using UnityEngine;
using System.Collections.Generic;

public class FollowCameraBase : MonoBehaviour
{
	public enum CamType
	{
		Normal,
		Reward,
		Travel,
		Boss,
		RingRoad,
	}

	public Transform lookAtTarget;
	public Vector3 _initPos;
	public Vector3 _initRot;

	public static	Vector3	camPos_Normal = new Vector3( 5.41f, 1.84f, -0.1f );
	public static	Vector3	camRot_Normal = new Vector3( 10.77f, -75f, 0f );

	private bool	_enableFollow;

	/// <summary>
	/// Setting this to true restarts a 1.5 second blend through BeginSmooth, so the camera eases
	/// back to its offset instead of jumping. Setting it to false only stops subclasses from
	/// following.
	/// </summary>
	public	bool	enableFollow
	{
		get { return _enableFollow; }
		set
		{
			_enableFollow = value;

			if ( _enableFollow )
			{
				BeginSmooth( 1.5f );
			}
		}
	}

	public bool	targetTurboMode { get; set; }

	//切换Camera的平滑
	public float	_smoothTime;
	/// <summary>
	/// Starts at 1, meaning no blend is in progress. BeginSmooth drops it to 0, and subclasses then
	/// add deltaTime / _smoothTime each frame.
	/// </summary>
	public float	_smoothPercent = 1f;

	public bool		startSmooth
	{ get; set; }

	public List<Transform>	effectList = new List<Transform>();

	public virtual void Awake()
	{
		targetTurboMode = false;
		// Assigns the field rather than the property, so creating a rig does not start a blend.
		_enableFollow = true;

		// The far clip distance follows the quality level; any other level keeps the camera's
		// current value.
		if (RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.Low)
		{
			camera.farClipPlane = 30f;
		}
		else if(RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.Normal)
		{
			camera.farClipPlane = 90f;
		}
		else if (RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.High)
		{
			camera.farClipPlane = 420f;
		}
	}

	public virtual void FixCamera(Vector3 localPos, Vector3 localRot, Transform target,float smoothTime = 0)
	{
		// Without a target the rig removes itself, so the caller gets no follow behaviour.
		if (!target)
		{
			Destroy(this);
			return;
		}
		lookAtTarget = target;

		_initPos = localPos;
		_initRot = localRot;

		if (smoothTime > 0)
		{
			BeginSmooth(smoothTime);
		}
		else
		{
			// Snap case: localPos is an offset in the target's local space, and localRot turns the
			// target's forward axis, so the camera faces along that turned direction.
			transform.position = lookAtTarget.TransformPoint(localPos);
			transform.rotation = Quaternion.LookRotation(lookAtTarget.TransformDirection(Quaternion.Euler(localRot) * Vector3.forward));
		}
	}

	protected void BeginSmooth(float smoothTime)
	{
		_smoothTime = smoothTime;
		_smoothPercent = 0;
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the old and new rig components exist
	/// together until then.
	/// </summary>
	public static void SetCamera(CamType type, Transform target,float smoothTime = 0)
	{
		if (RuntimeGlobalValue.FollowCamera)
		{
			Destroy(RuntimeGlobalValue.FollowCamera);
		}

		switch (type)
		{
		case CamType.Normal:
			{
				RuntimeGlobalValue.FollowCamera = RuntimeGlobalValue.FollowCameraObj.AddComponent<FollowCamera_Normal>();
				RuntimeGlobalValue.FollowCamera.FixCamera(camPos_Normal, camRot_Normal, target, smoothTime);
				break;
			}
			
			case CamType.Reward:
			{
				RuntimeGlobalValue.FollowCamera = RuntimeGlobalValue.FollowCameraObj.AddComponent<FollowCamera_Reward>();
				RuntimeGlobalValue.FollowCamera.FixCamera(new Vector3(2.5f, 1.45f, -4.8f), new Vector3(0f, -20, 0f), target, smoothTime);
				break;
			}
			
			case CamType.Travel:
			{
				RuntimeGlobalValue.FollowCamera = RuntimeGlobalValue.FollowCameraObj.AddComponent<FollowCamera_Travel>();
				RuntimeGlobalValue.FollowCamera.FixCamera(new Vector3(0f, 1.41f, -2.69f), new Vector3(0f, 0.66f, 0f), target, smoothTime);
				break;
			}

			case CamType.Boss:
			{
				RuntimeGlobalValue.FollowCamera = RuntimeGlobalValue.FollowCameraObj.AddComponent<FollowCamera_Normal>();
				RuntimeGlobalValue.FollowCamera.FixCamera(new Vector3(10f, 2.7f, -0.5f), camRot_Normal, target, smoothTime);
				break;
			}

			case CamType.RingRoad:
			{
				RuntimeGlobalValue.FollowCamera = RuntimeGlobalValue.FollowCameraObj.AddComponent<FollowCamera_360>();
				RuntimeGlobalValue.FollowCamera.FixCamera(camPos_Normal, camRot_Normal, target, smoothTime);
				break;
			}

			default:
				return;
		}

		// Boss uses a narrower 30 degree view and every other handled type gets 45. The default
		// case returns before this point and leaves the field of view unchanged.
		if (type == CamType.Boss)
		{
            RuntimeGlobalValue.FollowCamera.camera.fieldOfView = 30f;
		}
		else
		{
            RuntimeGlobalValue.FollowCamera.camera.fieldOfView = 45f;
		}
	}
}
