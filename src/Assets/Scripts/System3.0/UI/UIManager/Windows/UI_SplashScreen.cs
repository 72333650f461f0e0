/*
 * Plays a timed fade of one sprite, then hides the window. The window's extended parameter picks a
 * long sequence (about 3.4 seconds in total) or a short one (0.9 seconds). Hiding stops the
 * sequence and resets the sprite to full alpha, so the next show starts fresh.
 */
using System.Collections;
using UnityEngine;

public class UI_SplashScreen : UIBase
{
    public GameObject _TweenAlpha;

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine("Play");
    }

    IEnumerator Play()
    {
        // Long form: the sprite starts invisible, fades in over 0.15 s, holds, then fades out over
        // 1 s. Waits total 1.52 + 0.9 + 1 = 3.42 s.
        if ((bool)_parameterExtend)
        {
            _TweenAlpha.GetComponent<UISprite>().alpha = 0f;
            yield return new WaitForSeconds(1.52f);
            TweenAlpha.Begin(_TweenAlpha, 0.15f, 1f);
            yield return new WaitForSeconds(0.9f);
            TweenAlpha.Begin(_TweenAlpha, 1f, 0f);
            yield return new WaitForSeconds(1f);
            Hide();
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
            TweenAlpha.Begin(_TweenAlpha, 0.5f, 0);
            yield return new WaitForSeconds(0.5f);
            Hide();
        }
    }

    protected override void OnHide()
    {
        StopCoroutine("Play");

        _TweenAlpha.GetComponent<UISprite>().alpha = 1f;
        // Removes the tween component left by TweenAlpha.Begin, so no leftover tween keeps
        // changing the alpha reset on the line above.
        Destroy(_TweenAlpha.GetComponent<TweenAlpha>());
        base.OnHide();
    }
}
