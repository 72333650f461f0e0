/*
 * Drives a temporary camera move around a target. FixCamera stores the target, a local offset and
 * a rotation in static fields. The Start coroutine then steps through a timed sequence of delay,
 * fade, hold and revert. Each frame, Update sends the current state to one handler per camera
 * mode, which tweens those static values, and LateUpdate writes them back to the transform.
 * Handlers turn StartFade and StartRevert into Fade and Revert on their first frame, so setup runs
 * once per phase, and the component removes itself after the revert time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using GameCommon;

//根据镜头参数控制镜头
///原理  镜头即将展开时  记录下当前的世界矩阵 让镜头的LocalPos= inverTransform(当前世界位置); Startcoroutine  delay,fade，duration，revert  在持有期  对镜头的LocalPos做补间
public class CameraControlForTools : MonoBehaviour
{
    /// <summary>
    /// The Start* values are one-frame markers set by the coroutine. The handlers consume StartFade
    /// and StartRevert, but StartDuration has no handler, so the camera holds whatever value the
    /// fade left.
    /// </summary>
    public enum CameraMoveState
    {
        Delay,
        StartFade,
        Fade,
        StartDuration,
        Duration,
        StartRevert,
        Revert,
    }

    #region 要订造的SubObject
    /// <summary>
    /// Indexed by (int)method of the camera param, so this order decides which curve a stored
    /// method value selects; index 0 (Linear) is also used for every revert.
    /// </summary>
    static public Func<float, float>[] _interpolates = new Func<float, float>[]
    {
        WhiteCat.Interpolation.Linear,
        WhiteCat.Interpolation.Square,

        WhiteCat.Interpolation.Random,

        WhiteCat.Interpolation.EaseIn,
        WhiteCat.Interpolation.EaseOut,
        WhiteCat.Interpolation.EaseInEaseOut,

        WhiteCat.Interpolation.EaseInStrong,
        WhiteCat.Interpolation.EaseOutStrong,
        WhiteCat.Interpolation.EaseInEaseOutStrong,

        WhiteCat.Interpolation.BackInEaseOut,
        WhiteCat.Interpolation.EaseInBackOut,
        WhiteCat.Interpolation.BackInBackOut,

        WhiteCat.Interpolation.Triangle,
        WhiteCat.Interpolation.Parabolic,
        WhiteCat.Interpolation.Bell,
        WhiteCat.Interpolation.Sine,
    };

    /// <summary>
    /// Both are read in FixCamera; when _paramMov is null the PathMove mode does nothing.
    /// </summary>
    private IIParam_Camera _paramCam;
    private IIParam_Move _paramMov;

    #endregion

    //位位移counter
    private Vector3 fromV;
    /// <summary>
    /// Tween endpoints, swapped at StartRevert so the same Lerp runs backwards; fromV is also the
    /// snap-back value when revertTime is 0.
    /// </summary>
    private Vector3 toV;

    //整个镜头状态的counter
    CameraMoveState state;
    /// <summary>
    /// Reset to 0 at each StartFade and StartRevert and clamped only when passed to a curve, so it
    /// can pass 1 while waiting for the next state.
    /// </summary>
    float percent;
    private Vector3[] points;

    /// <summary>
    /// Every wait length comes from _paramCam, so FixCamera must have run before this coroutine
    /// starts; Update reacts to each state set here.
    /// </summary>
    IEnumerator Start()
    {
        state = CameraMoveState.Delay;
        //startdelay 计时器
        yield return new WaitForSeconds(_paramCam.delay);
        state = CameraMoveState.StartFade;
        //fade 计时器
        yield return new WaitForSeconds(_paramCam.fadeTime);
        state = CameraMoveState.StartDuration;
        //duration 计时器
        yield return new WaitForSeconds(_paramCam.duration);
        state = CameraMoveState.StartRevert;
        //revert 计时器
        yield return new WaitForSeconds(_paramCam.revertTime);
        //移除本脚本
        yield return null;
        // Removes only this component, not its GameObject, one frame after the revert wait ends.
        Destroy(this);
    }
    void Update()
    {
        // Nothing is tweened during the delay, but LateUpdate still pins the camera to
        // lookAtTarget at the stored offset.
        if (state == CameraMoveState.Delay)
        {
            return;
        }

        if (_paramCam.cameraMode == IIParam_Camera.CameraMode.ZoomIn || _paramCam.cameraMode == IIParam_Camera.CameraMode.ZoomOut)
        {
            OnZoom(_paramCam);
        }
        else if (_paramCam.cameraMode == IIParam_Camera.CameraMode.ChangePostion)
        {
            OnChangePostion(_paramCam);
        }
        else if (_paramCam.cameraMode == IIParam_Camera.CameraMode.ChangeAngle)
        {
            OnChangeAngle(_paramCam);
        }
        else if (_paramCam.cameraMode == IIParam_Camera.CameraMode.PathMove && _paramMov != null)
        {
            OnPathMove(_paramMov, _paramCam);
        }

    }

    private void OnZoom(IIParam_Camera iic)
    {


        if (state == CameraMoveState.StartFade)
        {
            fromV = _initPos;
            //只取相对给定转轴方向的distance
            int direction = iic.cameraMode == IIParam_Camera.CameraMode.ZoomIn ? 1 : -1;
            // Offset of zoomDis along the forward axis rotated by _initRot, negated for ZoomOut.
            // Example: _initRot (0,90,0), zoomDis 2 and ZoomIn give an offset of (2,0,0) added to
            // _initPos.
            toV = Quaternion.Euler(_initRot) * new Vector3(0f, 0, iic.zoomDis) * direction + _initPos;
            percent = 0;
            state = CameraMoveState.Fade;
        }
        if (state == CameraMoveState.Fade)
        {
            percent += Time.deltaTime / iic.fadeTime;
            // Writes the shared static offset that LateUpdate applies; with fadeTime 0.5 and a
            // 0.03 s frame, percent grows by 0.06 per frame.
            _initPos = Vector3.Lerp(fromV, toV, _interpolates[(int)iic.method].Invoke(Mathf.Clamp01(percent)));
        }
        if (state == CameraMoveState.StartRevert)
        {
            // With no revert time the offset snaps straight back to the start. The state stays
            // StartRevert, so this repeats every frame until the component is destroyed.
            if (_paramCam.revertTime == 0f)
            {
                _initPos = fromV;
                return;
            }
            Vector3 tmpV = fromV;
            fromV = toV;
            toV = tmpV;
            percent = 0;
            state = CameraMoveState.Revert;
        }
        if (state == CameraMoveState.Revert)
        {
            //强制线性返回
            percent += Time.deltaTime / iic.revertTime;
            _initPos = Vector3.Lerp(fromV, toV, _interpolates[0].Invoke(Mathf.Clamp01(percent)));
        }

    }
    private void OnChangePostion(IIParam_Camera iic)
    {
        if (state == CameraMoveState.StartFade)
        {
            fromV = _initPos;
            // targetPos is added to an offset that LateUpdate passes through
            // lookAtTarget.TransformPoint, so it is measured in the target's local space.
            toV = _initPos + iic.targetPos;
            percent = 0;
            state = CameraMoveState.Fade;

        }
        if (state == CameraMoveState.Fade)
        {
            percent += Time.deltaTime / iic.fadeTime;
            _initPos = Vector3.Lerp(fromV, toV, _interpolates[(int)iic.method].Invoke(Mathf.Clamp01(percent)));
        }
        if (state == CameraMoveState.StartRevert)
        {
            if (_paramCam.revertTime == 0f)
            {
                _initPos = fromV;
                return;
            }
            Vector3 tmpV = fromV;
            fromV = toV;
            toV = tmpV;
            percent = 0;
            state = CameraMoveState.Revert;
        }
        if (state == CameraMoveState.Revert)
        {
            //强制线性返回
            percent += Time.deltaTime / iic.revertTime;
            _initPos = Vector3.Lerp(fromV, toV, _interpolates[0].Invoke(Mathf.Clamp01(percent)));
        }
    }

    private void OnChangeAngle(IIParam_Camera iic)
    {
        if (state == CameraMoveState.StartFade)
        {
            fromV = _initRot;
            // targetRot is added to the Euler angles, and the Lerp below works per component: from
            // (0,0,0) with targetRot (0,90,0), the midpoint is (0,45,0).
            toV = _initRot + iic.targetRot;
            percent = 0;
            state = CameraMoveState.Fade;

        }
        if (state == CameraMoveState.Fade)
        {
            percent += Time.deltaTime / iic.fadeTime;
            _initRot = Vector3.Lerp(fromV, toV, _interpolates[(int)iic.method].Invoke(Mathf.Clamp01(percent)));
        }
        if (state == CameraMoveState.StartRevert)
        {
            if (_paramCam.revertTime == 0f)
            {
                _initRot = fromV;
                return;
            }
            Vector3 tmpV = fromV;
            fromV = toV;
            toV = tmpV;
            percent = 0;
            state = CameraMoveState.Revert;
        }
        if (state == CameraMoveState.Revert)
        {
            //强制线性返回
            percent += Time.deltaTime / iic.revertTime;
            _initRot = Vector3.Lerp(fromV, toV, _interpolates[0].Invoke(Mathf.Clamp01(percent)));
        }
    }

    private void OnPathMove(IIParam_Move iim, IIParam_Camera iic)
    {
        if (state == CameraMoveState.StartFade)
        {

            // Copies the configured points into a new list so inserting does not touch iim.points;
            // lp[0] below needs at least one point.
            List<Vector3> lp = new List<Vector3>();
            foreach (Vector3 vec in iim.points)
            {
                lp.Add(vec);
            }
            // Prepends the current offset when it is more than 0.1 units from the first point, so
            // the path starts where the camera already is instead of jumping.
            if (Vector3.Distance(_initPos, lp[0]) > 0.1f)
            {
                lp.Insert(0, _initPos);
            }
            points = lp.ToArray();
            // Kept only as the snap-back target for a zero revertTime.
            fromV = points[0];
            percent = 0;
            state = CameraMoveState.Fade;

        }
        if (state == CameraMoveState.Fade)
        {
            percent += Time.deltaTime / iic.fadeTime;
            _initPos = iTween.Interp_2(points, _interpolates[(int)iic.method].Invoke(Mathf.Clamp01(percent)));
        }
        if (state == CameraMoveState.StartRevert)
        {
            if (_paramCam.revertTime == 0f)
            {
                _initPos = fromV;
                return;
            }
            //颠倒路径点
            List<Vector3> tmp = new List<Vector3>(points);
            // Reversing the points lets the same interpolation carry the camera back along the
            // path to where it began.
            tmp.Reverse();
            points = tmp.ToArray();
            percent = 0;
            state = CameraMoveState.Revert;
        }
        if (state == CameraMoveState.Revert)
        {
            //强制线性返回
            percent += Time.deltaTime / iic.revertTime;
            _initPos = iTween.Interp_2(points, _interpolates[0].Invoke(Mathf.Clamp01(percent)));
        }
    }

    #region config
    /// <summary>
    /// Static, so every instance and LateUpdate share one offset and rotation; _initPos is local to
    /// lookAtTarget, while _initRot is applied directly as world Euler angles.
    /// </summary>
    public static Vector3 _initPos;
    public static Vector3 _initRot;
    public static Transform lookAtTarget;//lookAt的目标 可以是item可以是prop
    public void FixCamera(Vector3 localPos, Vector3 localRot, LevelItem item)
    {
        Transform trans = item.transform;

        // The params are stored before the null check below, so Start and Update still have them
        // if the method returns early.
        this._paramCam = item.InnerData.GetParam<IIParam_Camera>();
        this._paramMov = item.InnerData.GetParam<IIParam_Move>();

        if (trans == null)
        {
            return;
        }



        lookAtTarget = trans;
        _initPos = localPos;
        _initRot = localRot;

        // Places the camera at once, so it is correct even before the first LateUpdate.
        this.transform.position = lookAtTarget.TransformPoint(localPos);

        this.transform.eulerAngles = _initRot;


    }

    void LateUpdate()
    {

        // Reapplied after all Update work every frame, so the camera follows lookAtTarget as it
        // moves and shows the latest tweened values.
        this.transform.position = lookAtTarget.TransformPoint(_initPos);
        this.transform.eulerAngles = _initRot;
    }
    #endregion
}
