// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object (or the first one below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;
    bool mRectSearched;
    float mAlpha = 1f;

    UIRect CachedRect
    {
        get
        {
            if (!mRectSearched || mRect == null)
            {
                mRectSearched = true;
                mRect = GetComponent<UIRect>();
                if (mRect == null) mRect = GetComponentInChildren<UIRect>();
            }
            return mRect;
        }
    }

    /// <summary>The alpha being tweened (held here when there is no widget or panel).</summary>
    public float value
    {
        get
        {
            UIRect r = CachedRect;
            return r != null ? r.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIRect r = CachedRect;
            if (r != null) r.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    /// <summary>Fades go from its current alpha to alpha over duration seconds (at once when duration is 0 or less).</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
