/*
 * Chase rig that sits at the target-relative offset and looks at a child point of the target. For
 * as long as the component lives it also applies white fog, per-layer cull distances, a sphere
 * collider and repeating effects. Awake saves the previous fog and field of view, OnDestroy
 * restores them and removes what Awake and FixCamera created, and LateUpdate widens or narrows the
 * view depending on targetTurboMode.
 */
using UnityEngine;
using System.Collections;

public class FollowCamera_Travel : FollowCameraBase
{
	public Transform lookAtPoint;

	Vector3 _curPos;
	Quaternion _curRot;

	public float intervalMin = 1f;
	public float intervalMax = 3f;

	GameObject effectOj;

	SphereCollider _collider;

	bool fog = false;
	Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
	FogMode fogMode = FogMode.Linear;
	float fogDensity = 0.01f;
	float fogStartDistance = 0f;
	float fogEndDistance = 300f;
	float fieldOfView = 45;
	float _appliedFov = 45;
	float factor = 1f;

	public override void Awake()
	{
		base.Awake();

		effectList.ForEach( e =>
		{
			e.gameObject.SetActive( false );
		} );

		camera.farClipPlane = 150f;
		camera.backgroundColor = Color.white;

		// Saved here so OnDestroy can restore the scene's fog when this rig is replaced.
		fog = RenderSettings.fog;
		fogColor = RenderSettings.fogColor;
		fogMode = RenderSettings.fogMode;
		fogDensity = RenderSettings.fogDensity;
		fogStartDistance = RenderSettings.fogStartDistance;
		fogEndDistance = RenderSettings.fogEndDistance;
		fieldOfView = camera.fieldOfView;
		_appliedFov = fieldOfView;

		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.white;
		RenderSettings.fogMode = FogMode.ExponentialSquared;
		RenderSettings.fogDensity = 0.025f;
		RenderSettings.fogStartDistance = 0f;
		RenderSettings.fogEndDistance = 300f;

		_collider = gameObject.AddComponent<SphereCollider>();

		//五彩岛 如果是SP角度拍照间距为20 ,普通角度为30
		float[] far = new float[32];
		// Only layers 10 and 15 get their own distances; a 0 entry leaves that layer culled at the
		// far clip plane.
		far[15] = 20;
		far[10] = 30;
		camera.layerCullDistances = far;

		StartCoroutine("EffectChecking");
	}

	void OnDestroy()
	{
		StopCoroutine("EffectChecking");

		Destroy(effectOj);

		// The saved view is restored only if nothing changed the field of view since LateUpdate
		// last recorded it.
		if (Mathf.Approximately(camera.fieldOfView, _appliedFov))
		{
			camera.fieldOfView = fieldOfView;
		}

		if (lookAtPoint)
		{
			Destroy(lookAtPoint.gameObject);
		}
		Destroy(_collider);

		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.fogEndDistance = fogEndDistance;
	}

	IEnumerator EffectChecking()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(intervalMin, intervalMax));

			// The float Random.Range includes both ends, while the int overload excludes its
			// maximum, so id is 1, 2 or 3.
			int id = Random.Range(1, 4);

			EffectAssetManager.Instance.CreateEffect("jingtoushuidi_" + id, transform, (go) =>
			{
				EffectAssetManager.Instance.DestroyEffect(go, 1.5f);
			});
			// Each effect is destroyed 1.5 s after it is created, and the loop waits that long
			// before the next random pause.
			yield return new WaitForSeconds(1.5f);
		}
	}

	public override void FixCamera(Vector3 localPos, Vector3 localRot, Transform target,float smoothTime = 0)
	{
		base.FixCamera(localPos, localRot, target, smoothTime);

		if (target == null)
		{
			return;
		}

		transform.position = lookAtTarget.TransformPoint(localPos);

		lookAtPoint = new GameObject("lookAt").transform;
		lookAtPoint.parent = target;
		// Here localRot is used as a position: the look-at point sits at that offset in the
		// target's local space and moves with the target.
		lookAtPoint.localPosition = localRot;
		lookAtPoint.rotation = Quaternion.identity;
	}

	void SpeedUp()
	{
		// The shake is added only when the camera has none.
		if (gameObject.GetComponent<CameraShake>() == null)
		{
			CameraShake.SetShake(gameObject, 0.6f, true, 0.2f, true);
		}

		if (camera.fieldOfView < 80)
		{
			camera.fieldOfView += (Time.deltaTime * 60f);
		}
		else
		{
			camera.fieldOfView = 80;
		}
	}

	/// <summary>
	/// At 60 frames per second, the view widens by 1 degree a frame up to 80 and narrows by 0.5
	/// down to 60. Starting from 45 outside turbo, SpeedDown sets 60 on its first frame.
	/// </summary>
	void SpeedDown()
	{
		if (camera.fieldOfView > 60)
		{
			camera.fieldOfView -= (Time.deltaTime * 30f);
		}
		else
		{
			camera.fieldOfView = 60;
		}
	}

	void LateUpdate()
	{
		if (enableFollow)
		{
			if (lookAtTarget)
			{
				if (targetTurboMode)
				{
					SpeedUp();
				}
				else
				{
					SpeedDown();
				}
				_appliedFov = camera.fieldOfView;

				transform.position = lookAtTarget.TransformPoint(_initPos);
				transform.LookAt(lookAtPoint);
			}
		}
	}
}
