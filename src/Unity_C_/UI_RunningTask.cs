/*
 * Shows an in-run popup with a task's progress. The static Show packs text, count, total and task
 * type into a Hashtable for UIManager, and ShowImmediately closes an open popup first. OnShow
 * restores the transform cached in Init, then sets the bar, the count label, the type icons, the
 * stars and the success marks. When count reaches total, it waits for "Mission Count01", fades the
 * bar, slides the text, bursts particles, then plays clips 02 and 03 and closes. Otherwise, after
 * clip 01, it waits 2 s, plays clip 03 and closes.
 */
using UnityEngine;
using System.Collections;
using GameCommon;
using System.Collections.Generic;
using System;

public class UI_RunningTask : UIBase
{
    const string ANIMATION_NAME_MISSION_COUNT01 = "Mission Count01";
    const string ANIMATION_NAME_MISSION_COUNT02 = "Mission Count02";
    const string ANIMATION_NAME_MISSION_COUNT03 = "Mission Count03";

    /// <summary>
    /// 限时.
    /// </summary>
    [SerializeField]
    GameObject mSandGlass;
    /// <summary>
    /// 进度.
    /// </summary>
    [SerializeField]
    GameObject mWingLeft;
    [SerializeField]
    GameObject mWingRight;
    /// <summary>
    /// 日常.
    /// </summary>
    [SerializeField]
    GameObject mScroll;
    /// <summary>
    /// 进度,五角星.
    /// </summary>
    [SerializeField]
    GameObject mStarLeft;
    [SerializeField]
    GameObject mStarRight;

    /// <summary>
    /// 完成标志.
    /// </summary>
    [SerializeField]
    GameObject[] mSuccess;
    /// <summary>
    /// 炸开.
    /// </summary>
    [SerializeField]
    GameObject mPartice;
    [SerializeField]
    UILabel mLabelTxt;
    [SerializeField]
    UILabel LabelCount;
    [SerializeField]
    UIProgressBar mProgressBar;

    /// <summary>
    /// Transform captured once in Init. OnShow restores it so each showing starts from the same
    /// pose, even after animations moved it.
    /// </summary>
    Vector3 mPosition = Vector3.zero;
    Vector3 mScaleCache = Vector3.one;
    Quaternion mRotationCache = Quaternion.identity;

    /// <summary>
    /// Keys written by Show and read back in OnShow. Both sides must use the same strings.
    /// </summary>
    static string KEY_TXT = "KeyTxt";
    static string KEY_COUNT = "KeyCount";
    static string KEY_TOTAL = "KeyTotal";
    static string KEY_TASK_TYPE = "KeyTaskType";

    public static void Show(string txt, int count, int total, TaskData.eTaskType taskType)
    {
        Hashtable table = new Hashtable();
        table.Add(KEY_TXT, txt);
        table.Add(KEY_COUNT, count);
        table.Add(KEY_TOTAL, total);
        table.Add(KEY_TASK_TYPE, taskType);
        UIManager.Instance.ShowUI(typeof(UI_RunningTask).Name, table);
    }

    public static void ShowImmediately(string txt, int count, int total, TaskData.eTaskType taskType)
    {
        ForceClose();
        Show(txt, count, total, taskType);
    }

    public static void ForceClose()
    {
        if (UIManager.Instance.IsShowing(typeof(UI_RunningTask).Name))
        {
            UIManager.Instance.CloseUI(typeof(UI_RunningTask).Name, false);
        }
    }

    protected override void Init()
    {
        base.Init();
        SaveModelInfo();
    }

    private void SaveModelInfo()
    {
        mPosition = transform.localPosition;
        mScaleCache = transform.localScale;
        mRotationCache = transform.rotation;
    }

    protected override void OnShow()
    {
        base.OnShow();
        SetModelInfo();
        SetPartice(false);

        if (_parameterExtend != null && _parameterExtend is Hashtable)
        {
            var table = _parameterExtend as Hashtable;
            int count = (int)table[KEY_COUNT];
            int total = (int)table[KEY_TOTAL];
            SetProgress(count, total);
            TaskData.eTaskType taskType = (TaskData.eTaskType)(int)(table[KEY_TASK_TYPE]);
            SetTaskType(taskType);
            SetTxt(table[KEY_TXT] as string);
            SetStar(count, total, taskType);
            SetSuccess(count, total);
            // SetStar makes the right star active exactly when count >= total, so this argument
            // passes task completion to DoAnimation.
            DoAnimation(mStarRight.activeSelf || mStarRight.activeInHierarchy);
        }
    }

    private void SetModelInfo()
    {
        transform.localPosition = mPosition;
        transform.localScale = mScaleCache;
        transform.rotation = mRotationCache;
    }

    private void SetPartice(bool isPartice)
    {
        if (mPartice != null)
        {
            mPartice.SetActive(isPartice);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        Clear();
    }

    protected override void Dispose()
    {
        base.Dispose();
    }

    private void Clear()
    {
        StopAllCoroutines();
    }

    private void SetTaskType(TaskData.eTaskType taskType)
    {
        // Each icon is shown for one task type only: sandglass for Time, wings for Advance, scroll
        // for Daily. Any other type shows none.
        mSandGlass.SetActive(taskType == TaskData.eTaskType.Time);
        mWingLeft.SetActive(taskType == TaskData.eTaskType.Advance);
        mWingRight.SetActive(taskType == TaskData.eTaskType.Advance);
        mScroll.SetActive(taskType == TaskData.eTaskType.Daily);
    }

    private void SetTxt(string txt)
    {
        mLabelTxt.text = txt;
    }

    private void SetProgress(int count, int total)
    {
        // The fill is the fraction done. For example, 3 of 10 gives 0.3 and the label "3/10". A
        // total of 0 does not throw here, because the division is float.
        mProgressBar.value = (float)count / (float)total;
        LabelCount.text = string.Format("{0}/{1}", count, total);
    }

    private void SetStar(int count, int total, TaskData.eTaskType taskType)
    {
        // The left star appears only for completed Advance tasks, and the right star for any
        // completed task.
        mStarLeft.SetActive((count >= total) && taskType == TaskData.eTaskType.Advance);
        mStarRight.SetActive((count >= total));
    }

    private void SetSuccess(int count, int total)
    {
        foreach (var go in mSuccess)
        {
            go.SetActive((count >= total));
        }
    }

    private void DoAnimation(bool isFinishTarget)
    {
        if (isFinishTarget)
        {
            StartCoroutine(MonitorAnimation(ANIMATION_NAME_MISSION_COUNT01, () =>
            {
                EventDelegate.Callback callback = () =>
                {
                    SetPartice(true);
                    PlayUnityAnimation(ANIMATION_NAME_MISSION_COUNT02, 0.0f, () =>
                    {
                        PlayUnityAnimation(ANIMATION_NAME_MISSION_COUNT03, 0.0f, () =>
                        {
                            Close(true);
                        });
                    });
                };
                // Background and foreground fade out together. Only the text's position tween
                // carries the callback, so its finish starts the particles and the clip 02 → 03 →
                // close chain.
                StartTween(mProgressBar.backgroundWidget.gameObject, typeof(TweenAlpha).Name);
                StartTween(mProgressBar.foregroundWidget.gameObject, typeof(TweenAlpha).Name);
                StartTween(mLabelTxt.parent.gameObject, typeof(TweenPosition).Name, new EventDelegate(callback));
            }));
        }
        else
        {
            StartCoroutine(MonitorAnimation(ANIMATION_NAME_MISSION_COUNT01, () =>
            {
                PlayUnityAnimation(ANIMATION_NAME_MISSION_COUNT03, 2f, () =>
                {
                    Close(true);
                });
            }));
        }
    }

    private void Close(bool isDestroy)
    {
        UIManager.Instance.CloseUI(typeof(UI_RunningTask).Name, false);
    }

    private bool IsAnimationFinish(string animationName)
    {
        // A clip counts as finished once it is playing and at least 90% through. A clip that has
        // not started yet returns false, so the caller keeps waiting.
        return animation.IsPlaying(animationName) && animation[animationName].normalizedTime >= 0.9f;
    }

    /// <summary>
    /// Polls once per frame end until the clip passes the 90% mark, then runs the callback once and
    /// stops.
    /// </summary>
    IEnumerator MonitorAnimation(string animationName, Action callback)
    {
        while (true)
        {
            if (IsAnimationFinish(animationName))
            {
                if (callback != null)
                {
                    callback();
                }
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 开始tween动画.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="script">TweenAlpha,TweenPosition</param>
    private void StartTween(GameObject obj, string script, EventDelegate _event = null)
    {
        // The tweener is found by its type name, such as "TweenAlpha". EventDelegate.Set replaces
        // any onFinished handlers already attached.
        UITweener tween = obj.GetComponent(script) as UITweener;

        if (_event != null)
        {
            EventDelegate.Set(tween.onFinished, _event);
        }

        tween.ResetToBeginning();
        tween.PlayForward();
    }

    private void PlayUnityAnimation(string animationName, float delay = 0, Action callback = null)
    {
        StartCoroutine(PlayUnityAnimationIE(animationName, delay, callback));
    }

    IEnumerator PlayUnityAnimationIE(string animationName, float delay = 0, Action callback = null)
    {
        // The monitor starts before Play. Its first check runs at once, sees the clip not yet
        // playing, and yields, so it then tracks the clip started on the next line.
        yield return new WaitForSeconds(delay);
        if (callback != null)
        {
            StartCoroutine(MonitorAnimation(animationName, callback));
        }
        animation.Play(animationName);
    }
}
