/*
 * Sends a 0 to 1 curve to listeners through events. Begin starts a coroutine that waits
 * mDelayTime, raises mEventStart and ramps up from 0 to 1 over mLerpDuration. It then holds 1 for
 * mHoldOnDuration, ramps back to 0 and raises mEventFinish. Each step gives mEventUpdate a clamped
 * value. The ramps time themselves with realtimeSinceStartup, so they keep moving when timeScale
 * is 0.
 */
using UnityEngine;
using System.Collections;
using System;

public class CurveChangeFull : MonoBehaviour
{
    #region Define
    public event Action<float> mEventStart;
    public event Action<float> mEventUpdate;
    public event Action<float> mEventFinish;

    /// <summary>
    /// MIN and MAX bound every value sent to mEventUpdate.
    /// </summary>
    private const float MIN = 0f;
    private const float MAX = 1f;
    #endregion

    #region Data
    // 只在首次开始时使用
    [SerializeField]
    private float mDelayTime = 0f;
    // 持续维持最大值 整体渐变时间
    [SerializeField]
    private float mHoldOnDuration = 0.1f, mLerpDuration = 1.5f;
    #endregion

    #region Init
    /// <summary>
    /// mLastTime is the previous real-time sample, where 0 means none yet. mRunning is the seconds
    /// accumulated along the ramp and is shared by both directions, so the down ramp starts where
    /// the up ramp stopped.
    /// </summary>
    private float mLastTime = 0, mRunning = 0;
    #endregion

    /// <summary>
    /// 开始
    /// </summary>
    public void Begin()
    {
        // Negative durations are rejected before anything starts.
        if (mHoldOnDuration < 0f || mLerpDuration < 0f)
        {
            throw new Exception("Duration Error");
        }
        StartCoroutine(MyProcess());
    }



    IEnumerator MyProcess()
    {
        if (mDelayTime > 0f)
        {
            yield return new WaitForSeconds(mDelayTime);
        }
        if (mEventStart != null)
        {
            mEventStart(MIN);
        }
        yield return StartCoroutine(MyStart());
        if (mEventFinish != null)
        {
            mEventFinish(MIN);
        }
        // This ends the nested coroutines, and also any other coroutine on this component,
        // including another Begin run.
        StopAllCoroutines();
        yield break;
    }

    IEnumerator MyStart()
    {
        yield return StartCoroutine(MyUpDown(true));
        yield return StartCoroutine(MyUpdate());
        yield return StartCoroutine(MyUpDown(false));
        yield break;
    }


    /// <summary>
    /// 渐变大小
    /// </summary>
    /// <param name="isUp">If set to <c>true</c> is up.</param>
    IEnumerator MyUpDown(bool isUp)
    {
        // The reset makes the first CalculateTimeOffset call return 0 instead of the time since
        // startup.
        mLastTime = 0;
        float percent = isUp ? MIN : MAX;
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

            // The loop exits only after percent passes the bound, so the clamped end value is
            // always sent. With mLerpDuration 1.5 and mRunning 1.52, percent is about 1.013;
            // listeners get 1, then the loop ends.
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
            // With mRunning 0.75 and mLerpDuration 1.5, percent is 0.5.
            percent = mRunning / mLerpDuration * MAX;
            MyPrint("isUp:" + isUp);
            MyPrint("percent:" + percent);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator MyUpdate()
    {
        MyPrint("MyUpdate");
        float time = 0f;
        while (time < mHoldOnDuration)
        {
            if (mEventUpdate != null)
            {
                mEventUpdate(MAX);
            }
            // The hold uses scaled deltaTime, unlike the ramps, so a timeScale of 0 stalls it.
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        MyPrint("MyUpdate Finish");
        yield break;
    }

    #region Utils
    private float CalculateTimeOffset()
    {
        float curTime = Time.realtimeSinceStartup;
        // The first call after a reset only records the time.
        if (this.mLastTime == 0)
        {
            this.mLastTime = curTime;
            return 0;
        }

        float timeOffset = curTime - this.mLastTime;
        this.mLastTime = curTime;
        return timeOffset;
    }
    #endregion

    private void MyPrint(string txt)
    {
    }
}
