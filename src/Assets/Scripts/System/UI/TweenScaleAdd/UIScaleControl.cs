/*
 * Gives its object a two-stage pop: from a tenth of its size up to 110% in 0.15 s, then back to
 * the original size in 0.1 s. Both stages ignore time scale, so the pop also plays while the game
 * is paused. Update waits while the current tween is enabled and uses mStep (1, then 2, then 0
 * when finished) to move between stages.
 */
using System;
using UnityEngine;

/// <summary>
/// 界面弹出效果：挂上后物体从小放大、略微超出再回到原大小，
/// 结束后执行回调并移除自己（TweenScale 留在物体上）
/// </summary>
public class UIScaleControl : MonoBehaviour
{
    private const float StartScale = 0.1f;
    private const float OverScale = 1.1f;
    private const float PopTime = 0.15f;
    private const float BackTime = 0.1f;

    private Action mCallBack;
    private Vector3 mScale;
    private TweenScale mTween;
    private int mStep;

    /// <summary>
    /// 弹出结束后的回调
    /// </summary>
    public void SetCallBack(Action callBack)
    {
        mCallBack = callBack;
    }

    void Start()
    {
        mScale = transform.localScale;
        transform.localScale = mScale * StartScale;
        mTween = TweenScale.Begin(gameObject, PopTime, mScale * OverScale);
        mTween.ignoreTimeScale = true;
        mStep = 1;
    }

    void Update()
    {
        if (mStep == 0 || (mTween != null && mTween.enabled))
            return;

        if (mStep == 1)
        {
            mTween = TweenScale.Begin(gameObject, BackTime, mScale);
            mTween.ignoreTimeScale = true;
            mStep = 2;
        }
        else
        {
            mStep = 0;
            // The exact original scale is set before the callback runs, and the component then
            // removes itself.
            transform.localScale = mScale;
            if (mCallBack != null)
            {
                mCallBack();
            }
            Destroy(this);
        }
    }
}
