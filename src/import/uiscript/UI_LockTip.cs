/*
 * Shows a lock tip at a fixed z of -125, with its sprite named by the show parameter. After 1.5 s,
 * or on any click, the tip fades out over 0.3 s and closes itself. OnHide destroys the last alpha
 * tween so it does not linger on the object.
 */
using UnityEngine;

public class UI_LockTip : UIBase
{
    public UISprite Tip;

    private TweenAlpha ta;

    protected override void OnShow()
    {
        base.OnShow();
        transform.localPosition = new Vector3(0, 0, -125f);
        if (_parameterExtend != null)
        {
            Tip.spriteName = _parameterExtend.ToString();
        }
        // Adds the scale effect only once, so reopening the tip does not stack components.
        if (gameObject.GetComponent<UIScaleControl>() == null)
        {
            gameObject.AddComponent<UIScaleControl>();
        }
        // Normally only the first call, at 1.5 s, takes effect, because the fade's finish callback
        // cancels the 10 s repeat.
        InvokeRepeating("Tohide", 1.5f, 10f);
    }

    void Tohide()
    {
        ta = TweenAlpha.Begin(gameObject, 0.3f, 0);
        ta.SetOnFinished(() =>
        {
            UIManager.Instance.CloseUI(typeof(UI_LockTip).Name, false);
            CancelInvoke("Tohide");
        });
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        ta = TweenAlpha.Begin(gameObject, 0.3f, 0);
        ta.SetOnFinished(() =>
        {
            UIManager.Instance.CloseUI(typeof(UI_LockTip).Name, false);
        });
        // Cancelling the timer keeps Tohide from starting a second fade after a click.
        CancelInvoke("Tohide");
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (ta != null)
        {
            Destroy(ta);
        }
    }
}
