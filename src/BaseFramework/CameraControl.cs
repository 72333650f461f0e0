/*
 * Drives a timed camera move on the shared FollowCamera_Normal by rewriting its _initPos or
 * _initRot each frame. One of the Begin overloads must run first to store the camera and the
 * parameters, because Start uses both. Start is a coroutine that only moves the shared state
 * through Delay, StartFade, StartDuration and StartRevert on timers. Update then picks a handler
 * by cameraMode, and that handler turns each Start* state into its running state, captures the
 * endpoints and eases between them. While the coroutine runs, useAnimControl is set on the camera,
 * and it is cleared as the component is removed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[CustomAttribute.CustomBehave(GameCommon.InteractItemType.Camera)]
public class CameraControl : MonoBehaviour
{
	FollowCamera_Normal _followCam;

	GameCommon.IIParam_Camera _paramCam;
	GameCommon.IIParam_Move _paramMov;
	
	/// <summary>
	/// Start and end of the current ease. They are positions for the zoom, position and path modes
	/// and Euler angles for ChangeAngle. In Revert the two are swapped so the ease runs back.
	/// </summary>
	private Vector3 fromV;
	private Vector3 toV;
	private CameraMoveState state = CameraMoveState.Delay;
	/// <summary>
	/// Progress of the current ease. Each frame it grows by deltaTime divided by fadeTime or
	/// revertTime, and it is clamped to 0..1 only where it is used, so the stored value may exceed
	/// 1.
	/// </summary>
	private float percent;
	/// <summary>
	/// Path waypoints built on StartFade in PathMove mode, then reversed for the revert.
	/// </summary>
	private Vector3[] points;

	public enum CameraMoveState
	{
		Delay,
		StartFade, Fade,
		StartDuration, Duration,
		StartRevert, Revert
	}

	/// <summary>
	/// Only a FollowCamera_Normal can be driven. Without one, or without a camera parameter, the
	/// component removes itself. AlwaysFollow mode needs no animation: it only turns on
	/// ForceSmoothY and removes the component. The move parameter is optional and only PathMove
	/// uses it.
	/// </summary>
	public void Begin(ScenceInteractItem item)
	{
		if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
		{
			_followCam = RuntimeGlobalValue.FollowCamera as FollowCamera_Normal;

			_paramCam = item.InnerData.GetParam<GameCommon.IIParam_Camera>();
			_paramMov = item.InnerData.GetParam<GameCommon.IIParam_Move>();
			if (_followCam == null || _paramCam == null)
			{
				Destroy(this);
				return;
			}
			if (_paramCam.cameraMode == GameCommon.IIParam_Camera.CameraMode.AlwaysFollow)
			{
				_followCam.ForceSmoothY = true;
				Destroy(this);
				return;
			}
		}
		else
		{
			Destroy(this);
		}
	}
	/// <summary>
	/// Same setup from a bare camera parameter. No move parameter is stored, so PathMove does
	/// nothing when started this way.
	/// </summary>
	public void Begin(GameCommon.IIParam_Camera param)
	{
		if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
		{
			_followCam = RuntimeGlobalValue.FollowCamera as FollowCamera_Normal;

			_paramCam = param;
			if (_followCam == null || _paramCam == null)
			{
				Destroy(this);
			}
		}
		else
		{
			Destroy(this);
		}
	}

	/// <summary>
	/// Each wait holds the state for the length of that phase. Duration has no handler branch, so
	/// the camera keeps whatever value the fade left.
	/// </summary>
	IEnumerator Start()
	{
		_followCam.useAnimControl = true;
		
		state = CameraMoveState.Delay;
		yield return new WaitForSeconds(_paramCam.delay);

		state = CameraMoveState.StartFade;
		yield return new WaitForSeconds(_paramCam.fadeTime);
		
		state = CameraMoveState.StartDuration;
		yield return new WaitForSeconds(_paramCam.duration);

		// A negative revertTime skips the revert and leaves the camera at the changed value. With
		// zero, the StartRevert branches snap back to fromV during the short wait.
		if (_paramCam.revertTime >= 0)
		{
			state = CameraMoveState.StartRevert;
			yield return new WaitForSeconds(_paramCam.revertTime);//回退的时间等待
			yield return null;
		}
		
		// Destroy takes effect at the end of the frame, so the flag below is still cleared.
		Destroy(this);
		_followCam.useAnimControl = false;
	}
	
	void Update()
	{
		// Nothing moves until the delay has passed.
		if (state == CameraMoveState.Delay) return;

		if (_paramCam.cameraMode == GameCommon.IIParam_Camera.CameraMode.ZoomIn
		    || _paramCam.cameraMode == GameCommon.IIParam_Camera.CameraMode.ZoomOut)
		{
			OnZoom(_paramCam);
		}
		else if (_paramCam.cameraMode == GameCommon.IIParam_Camera.CameraMode.ChangePostion)
		{
			OnChangePostion(_paramCam);
		}
		else if (_paramCam.cameraMode == GameCommon.IIParam_Camera.CameraMode.ChangeAngle)
		{
			OnChangeAngle(_paramCam);
		}
		else if (_paramCam.cameraMode == GameCommon.IIParam_Camera.CameraMode.PathMove && _paramMov != null)
		{
			OnPathMove(_paramMov, _paramCam);
		}
	}


	private void OnZoom(GameCommon.IIParam_Camera iic)
	{		
		if (state == CameraMoveState.StartFade)
		{
			fromV = _followCam._initPos;
			
			// ZoomIn moves along the camera's forward axis by zoomDis and ZoomOut moves backward.
			// Example: _initRot (0,0,0), _initPos (0,2,-5) and zoomDis 3 with ZoomIn give toV
			// (0,2,-2).
			float factor = (iic.cameraMode == GameCommon.IIParam_Camera.CameraMode.ZoomIn) ? 1 : -1;
			toV = Quaternion.Euler(_followCam._initRot)*(new Vector3(0, 0, iic.zoomDis)*factor) + _followCam._initPos;
			
			percent = 0;
			state = CameraMoveState.Fade;
		}
		if (state == CameraMoveState.Fade)
		{
			// Example: fadeTime 2 at 0.02 s per frame adds 0.01 each frame and reaches 1 after 100
			// frames. The easing function is picked from CameraControlForTools._interpolates by
			// the method index.
			percent += Time.deltaTime/iic.fadeTime;
			
			_followCam._initPos = Vector3.Lerp(fromV, toV, CameraControlForTools._interpolates[(int) iic.method](
				Mathf.Clamp01(percent)));           
		}
		if (state == CameraMoveState.StartRevert)
		{
			// With no revert time the value is set straight back to the captured start. The state
			// stays StartRevert, so this repeats until the coroutine ends.
			if (_paramCam.revertTime == 0f)
			{
				_followCam._initPos = fromV;
				return;
			}
			// Swap the endpoints: start from where the fade ended and ease back to the original
			// value, always with the first easing function.
			toV = fromV;
			fromV = _followCam._initPos;
			percent = 0;
			state = CameraMoveState.Revert;
		}
		if (state == CameraMoveState.Revert)
		{
			percent += Time.deltaTime / iic.revertTime;           
			_followCam._initPos = Vector3.Lerp(fromV, toV, CameraControlForTools._interpolates[0](Mathf.Clamp01(percent)));
		}
	}

	private void OnChangePostion(GameCommon.IIParam_Camera iic)
	{
		if (state == CameraMoveState.StartFade)
		{
			fromV = _followCam._initPos;
			// targetPos is an offset added to the current position, not an absolute point.
			toV = _followCam._initPos + iic.targetPos;
			
			percent = 0;
			state = CameraMoveState.Fade;
		}
		if (state == CameraMoveState.Fade)
		{
			percent += Time.deltaTime / iic.fadeTime;
			
            _followCam._initPos = Vector3.Lerp(fromV, toV,
                     CameraControlForTools._interpolates[(int)iic.method](Mathf.Clamp01(percent)));
			
		}		
		if (state == CameraMoveState.StartRevert)
		{
			if (_paramCam.revertTime == 0f)
			{
				_followCam._initPos = fromV;
				return;
			}
			toV = fromV;
			fromV = _followCam._initPos;
			percent = 0;
			state = CameraMoveState.Revert;
		}
		if (state == CameraMoveState.Revert)
		{
            percent += Time.deltaTime / iic.revertTime;

            _followCam._initPos = Vector3.Lerp(fromV, toV, CameraControlForTools._interpolates[0](Mathf.Clamp01(percent)));        		
            
            
		}
	}

	private void OnChangeAngle(GameCommon.IIParam_Camera iic)
	{
		if (state == CameraMoveState.StartFade)
		{
			fromV = _followCam._initRot;
			// targetRot is added to the current Euler angles, and the lerp runs on the angle
			// values one component at a time.
			toV = _followCam._initRot + iic.targetRot;
			percent = 0;
			state = CameraMoveState.Fade;
		}
		if (state == CameraMoveState.Fade)
		{
			percent += Time.deltaTime / iic.fadeTime;
			
             _followCam._initRot = Vector3.Lerp(fromV, toV, CameraControlForTools._interpolates[(int)iic.method](Mathf.Clamp01(percent)));                   
		}

		if (state == CameraMoveState.StartRevert)
		{
			if (_paramCam.revertTime == 0f)
			{
				_followCam._initRot = fromV;
				return;
			}
			toV = fromV;
			fromV = _followCam._initRot;
			percent = 0;
			state = CameraMoveState.Revert;
		}
		if (state == CameraMoveState.Revert)
		{
            percent += Time.deltaTime / iic.revertTime;

			_followCam._initRot = Vector3.Lerp(fromV, toV, CameraControlForTools._interpolates[0](Mathf.Clamp01(percent)));		
		}
	}

    private void OnPathMove(GameCommon.IIParam_Move iim, GameCommon.IIParam_Camera iic)                // iim存储的就是点位   
    {
        if (state == CameraMoveState.StartFade)
        {
            // This is the parameter's own list, so the inserted camera position stays in it
            // afterwards. The list needs at least one point.
            List<Vector3> pointsList = iim.points;

			// The current camera position becomes the first waypoint unless it already lies within
			// 0.1 of the first point, so the path starts without a jump.
			if((Vector3.Distance(_followCam._initPos ,pointsList[0])) > 0.1f)
			{
				   pointsList.Insert(0, _followCam._initPos);                    // 拿相机的位置进行插入,转化为数组
			}
			
            points = pointsList.ToArray();
            // Kept so that a zero revertTime can snap back to the path start.
            fromV = points[0];
            percent = 0;
            state = CameraMoveState.Fade;
        }
        if (state == CameraMoveState.Fade)
        {
            percent += Time.deltaTime / iic.fadeTime;
            // iTween.Interp_2 places the camera along the waypoint array at the eased fraction.
            _followCam._initPos = iTween.Interp_2(points, CameraControlForTools._interpolates[(int)iic.method](Mathf.Clamp01(percent)));
        }
        if (state == CameraMoveState.StartRevert)
        {
            if (_paramCam.revertTime == 0f)
            {
                _followCam._initPos = fromV;
                return;
            }
            // Reversing the array makes the same fraction run the path from its end back to its
            // start.
            List<Vector3> backList = new List<Vector3>(points);
            backList.Reverse();
            points = backList.ToArray();
            percent = 0;
            state = CameraMoveState.Revert;
        }
        if (state == CameraMoveState.Revert)
        {
            percent += Time.deltaTime / iic.revertTime;
            _followCam._initPos = iTween.Interp_2(points, CameraControlForTools._interpolates[0](Mathf.Clamp01(percent)));        	
        }
    }

    public enum CANames
    {
        CA_Begin,
        CA_Dead,
        CA_SpeedUp,
        CA_Climp,
        CA_Static
    }

    public static void BeginCA(CANames name)
    {
        List<GameCommon.IIParam_Camera> paramList = (new List<GameCommon.IIParam_Camera>());
	

	    switch(name)
        {
            case CANames.CA_Dead:
            case CANames.CA_SpeedUp:
            case CANames.CA_Climp:
            case CANames.CA_Static:
            break;
        }
	    
	    for(int i = 0 ; i < paramList.Count ; i ++)
	    {

	    }
	     
    }
}
