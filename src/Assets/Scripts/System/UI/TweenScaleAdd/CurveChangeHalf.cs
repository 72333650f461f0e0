/*
 * Uses the same time-based 0 to 1 ramp as CurveChangeFull, but splits it into separate calls with
 * no hold step. Begin raises mEventStart and ramps up from 0. Back raises mEventFinish and ramps
 * down from wherever mRunning stands. BackFromWhite sets mRunning to the full duration and ramps
 * down from 1. The caller decides when to reverse.
 */
using UnityEngine;
using System.Collections;
using System;

public class CurveChangeHalf : MonoBehaviour
{

    #region Define
    public event Action<float> mEventStart;
    public event Action<float> mEventUpdate;
    public event Action<float> mEventFinish;
    /// <summary>
    /// MIN is never assigned, so it is 0.
    /// </summary>
    private float MIN;
    private float MAX = 1;
    #endregion

    #region Data
    // 整体渐变时间
    [SerializeField]
    private float mLerpDuration = 1.7f;
    #endregion

    #region Init
    private float mLastTime = 0, mRunning = 0;
    #endregion

    /// <summary>
    /// Callers can read the ramp length to time their own steps against it.
    /// </summary>
    public float GetLerpDuration()
    {
        return mLerpDuration;
    }
    /// <summary>
    /// 开始
    /// </summary>
    public void Begin()
    {
        if (mLerpDuration < 0f)
        {
            throw new Exception("Duration Error");
        }

        if (mEventStart != null)
        {
            mEventStart(MIN);
        }
        // Begin and Back do not stop a ramp already running, and both ramps would change mRunning.
        // StopAllCoroutine ends any ramp in progress.
        StartCoroutine(MyUpDown(true));
    }

    public void Back()
    {
        if (mEventFinish != null)
        {
            mEventFinish(MIN);
        }
        StartCoroutine(MyUpDown(false));
    }

    /// <summary>
    /// 游戏开始时,原进度白-->[原进度]<--恢复原来进度
    /// </summary>
    public void BackFromWhite()
    {
        // Starting at the full duration makes the down ramp begin at 1 and take the whole
        // mLerpDuration to reach 0.
        mRunning = mLerpDuration;
        mLastTime = 0;
        StartCoroutine(MyUpDown(false));
    }

    /// <summary>
    /// This is a public wrapper, so other components can stop the ramp coroutines.
    /// </summary>
    public void StopAllCoroutine()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 渐变大小
    /// </summary>
    /// <param name="isUp">If set to <c>true</c> is up.</param>
    IEnumerator MyUpDown(bool isUp)
    {
        mLastTime = 0;
        // The down ramp starts from the current mRunning. After an up ramp that stopped at 1.72
        // with a duration of 1.7, it starts at about 1.01, which listeners receive clamped to 1.
        float percent = isUp ? MIN : mRunning / mLerpDuration * MAX;
        while (true)
        {
            if (mEventUpdate != null)
            {
                float eventValue = percent;
                if (eventValue > MAX)
                {
                    eventValue = MAX;
                }
                if (eventValue < MIN)
                {
                    eventValue = MIN;
                }
                mEventUpdate(eventValue);
            }

            if (percent > MAX && isUp)
            {
                yield break;
            }
            if (percent < MIN && !isUp)
            {
                yield break;
            }
            //运算周期
            if (isUp)
            {
                mRunning += CalculateTimeOffset();
            }
            else
            {
                mRunning -= CalculateTimeOffset();
            }
            percent = mRunning / mLerpDuration * MAX;
            MyPrint("isUp:" + isUp);
            MyPrint("percent:" + percent);
            yield return new WaitForEndOfFrame();
        }
    }

    #region Utils
    private float CalculateTimeOffset()
    {
        float curTime = Time.realtimeSinceStartup;
        // The first call after a reset only records the time and returns 0.
        if (mLastTime == 0)
        {
            mLastTime = curTime;
            return 0;
        }

        float timeOffset = curTime - mLastTime;
        mLastTime = curTime;
        return timeOffset;
    }
    #endregion

    private void MyPrint(string txt)
    {
    }
}
