// Stand-in for NGUI's UITweener: the base of the Tween* components; moves a factor 0..1 over game time
// (or real time when ignoreTimeScale), applies it each Update and runs the finish callbacks when it ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        PingPong,
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay = 0f;
    public bool ignoreTimeScale = true;

    /// <summary>Run when the tween reaches its end (kept for the next run, as NGUI does).</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mFactor;
    bool mForward = true;
    bool mRealTimeKnown;
    float mLastRealTime;

    /// <summary>How far the tween has gone, 0..1.</summary>
    public float tweenFactor
    {
        get { return mFactor; }
    }

    float AmountPerDelta
    {
        get
        {
            float amount = duration > 0f ? 1f / duration : 1000f;
            return mForward ? amount : -amount;
        }
    }

    protected virtual void OnEnable()
    {
        mRealTimeKnown = false;
    }

    float RealDeltaTime()
    {
        float now = Time.realtimeSinceStartup;
        float delta = mRealTimeKnown ? now - mLastRealTime : 0f;
        mLastRealTime = now;
        mRealTimeKnown = true;
        return delta > 0f ? delta : 0f;
    }

    protected void Update()
    {
        float delta = ignoreTimeScale ? RealDeltaTime() : Time.deltaTime;
        float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;

        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += AmountPerDelta * delta;

        if (style == Style.PingPong)
        {
            // Bounce at either end and keep going.
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mForward = !mForward;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mForward = !mForward;
            }
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, false);
            return;
        }

        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            if (duration == 0f || (mFactor == 1f && mForward) || (mFactor == 0f && !mForward)) enabled = false;

            // Callbacks may add or replace delegates; those that were there stay for the next run.
            List<EventDelegate> finished = onFinished;
            if (finished != null)
            {
                onFinished = new List<EventDelegate>();
                EventDelegate.Execute(finished);
                for (int i = 0; i < finished.Count; i++) EventDelegate.Add(onFinished, finished[i]);
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Applies the tween at the given factor (clamped to 0..1).</summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    /// <summary>Sets the tweened property for factor 0..1.</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Plays towards the end (true) or back towards the start (false) from where it is.</summary>
    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Goes back to the start of the current direction (and waits for the delay again).</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    /// <summary>The tween of type T on go (added if missing), restarted from factor 0 forwards with this duration.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mForward = true;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
