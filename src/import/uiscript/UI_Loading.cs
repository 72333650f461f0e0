/*
 * Runs a full-screen loading overlay. On show it closes a blend-shape curtain on baimuSkinRender
 * and fades the cloud in, then grows heidongObj and ticks a progress slider. On hide it plays
 * those steps backwards and calls base.OnHide at the end. Callers yield the static Show coroutine,
 * which returns once ShowLoading sets BlendShapeFinished. When UI_LoadingStart is already showing,
 * both show and hide skip the animations: the slider timer only forwards progress to that screen,
 * and hiding closes that screen instead.
 */
using UnityEngine;
using System.Collections;
public class UI_Loading : UIBase
{
    /// <summary>
    /// Static so that Show can poll it without an instance. It is reset on each animated show and
    /// set true 0.4 s after the blend shape reaches 100.
    /// </summary>
    public static bool BlendShapeFinished = false;
    private const float animStartSpeed = -10f;
    private const float animRotate = -4f;

    public UISprite SpriteCloud;
    public Animation animation_loadingfont;
    public Animation animation_baimu;
    public SkinnedMeshRenderer baimuSkinRender;
    public GameObject heidongObj;
    public UISlider slider;
    public UILabel percentLabel;
    public UISlider Loading_slider;
    private float sliderval;


    BoxCollider colliderMask;
    protected override void OnShow()
    {
        if (!UIManager.Instance.IsShowing("UI_LoadingStart"))
        {
            BlendShapeFinished = false;
            base.OnShow();
            RuntimeGlobalValue.DisableInputEvent(true);
            // Cancelling invokes and coroutines first keeps a pending DelayShowSlider, a running
            // slider timer or an unfinished close sequence from overlapping the new open sequence.
            CancelInvoke();
            StopAllCoroutines();
            StartCoroutine("ShowLoading");
        }
        else
        {
            // This branch never calls base.OnShow, and sliderval is not reset here, so ticking
            // continues from whatever value was left.
            InvokeRepeating("SliderController", 0.01f, 0.05f);
        }
        colliderMask = gameObject.GetComponent<BoxCollider>();
        // Sizes the BoxCollider to the screen resolution in pixels. The object must carry a
        // BoxCollider or this line throws.
        colliderMask.size = new Vector3(Screen.currentResolution.width, Screen.currentResolution.height, 1);
    }

    public static IEnumerator Show()
    {
        UIManager.Instance.ShowUI("UI_Loading",null, UIManager.UIRootType.Top);
        if (!UIManager.Instance.IsShowing("UI_LoadingStart"))
        {
            while (!BlendShapeFinished)
            {
                yield return null;
            }
        }
        else
        {
            yield return null;
        }
    }

    private IEnumerator ShowLoading()
    {
        heidongObj.SetActive(false);
        Loading_slider.gameObject.SetActive(false);
        PlayAnimation(animation_loadingfont, "LD_01", 0.0f, 2.0f);
        StartCoroutine("OnSetBlendShape", 5.0f);
        CustomerUpdateMono.Instance.SetTimer(0.25f, () =>
        {
            if (SpriteCloud)
            {
                TweenAlpha.Begin(SpriteCloud.gameObject, 0.5f, 1f);
            }
        });
        // At speed 5, OnSetBlendShape writes 5, 10, …, 100 one step per frame, so this wait lasts
        // about twenty frames.
        while (GetBlendShapeValue < 100)
        {
            yield return null;
        }
        Invoke("DelayShowSlider", 0.5f);
        yield return new WaitForSeconds(0.4f);
        BlendShapeFinished = true;
    }

    private IEnumerator OnSetBlendShape(float speed)
    {
        // A positive speed counts up from 0 and a negative one counts down from 100. The last step
        // overshoots: speed 5 writes 105 before the range check ends the loop.
        float i = speed > 0 ? 0 : 100;
        while (i >= 0 && i <= 100)
        {
            i += speed;
            baimuSkinRender.SetBlendShapeWeight(0, i);
            yield return null;
        }
    }

    private float GetBlendShapeValue
    {
        get
        {
            return baimuSkinRender.GetBlendShapeWeight(0);
        }
    }

    void DelayShowSlider()
    {
        Loading_slider.sliderValue = 0;
        Loading_slider.gameObject.SetActive(true);
        InvokeRepeating("SliderController", 0.01f, 0.05f);
        heidongObj.SetActive(true);
        heidongObj.transform.localScale = Vector3.zero;
        iTween.ScaleTo(heidongObj, Vector3.one, 0.5f);
    }

    void SliderController()
    {
        // Adds 0.01 every 0.05 s, so an empty slider reaches 1 after about 100 ticks, roughly five
        // seconds.
        sliderval += 0.01f;
        Loading_slider.sliderValue = sliderval;
        if (UIManager.Instance.IsShowing("UI_LoadingStart"))
        {
            UI_LoadingStart.OnProgress("载入场景", sliderval);
        }
        if (sliderval >= 1)
        {
            Loading_slider.sliderValue = 1;
            if (UIManager.Instance.IsShowing("UI_LoadingStart"))
            {
                UI_LoadingStart.OnProgress("载入场景", 1);
            }
            CancelInvoke("SliderController");
        }
        SetPercentText(Loading_slider.sliderValue);
    }
    void SetPercentText(float percent)
    {
        // Truncates rather than rounds, so 0.374 shows 37% and 0.999 shows 99%.
        float result = percent * 100;
        int end = (int)result;
        percentLabel.text = end.ToString() + "%";
    }

    protected override void OnHide()
    {
        // With UI_LoadingStart showing, only that screen is closed. Otherwise base.OnHide runs
        // only at the very end of CloseLoading.
        if (UIManager.Instance.IsShowing("UI_LoadingStart"))
        {
            UIManager.Instance.CloseUI("UI_LoadingStart", true);
        }
        else if (IsShowing)
        {
            RuntimeGlobalValue.DisableInputEvent(false);
            CancelInvoke();
            // Stopping coroutines first keeps an opening OnSetBlendShape from fighting the reverse
            // one that CloseLoading starts.
            StopAllCoroutines();
            StartCoroutine("CloseLoading");
        }
    }

    private IEnumerator CloseLoading()
    {
        yield return null;
        Loading_slider.sliderValue = 1;
        yield return new WaitForSeconds(0.2f);
        Loading_slider.gameObject.SetActive(false);
        sliderval = 0;
        iTween.ScaleTo(heidongObj, Vector3.zero, 0.5f);
        // Plays LD_01 backwards from its end at double speed, mirroring the opening call in
        // ShowLoading.
        PlayAnimation(animation_loadingfont, "LD_01", 1.0f, -2.0f);
        StartCoroutine("OnSetBlendShape", -5.0f);
        TweenAlpha.Begin(SpriteCloud.gameObject, 0.25f, 0f);
        while (GetBlendShapeValue > 0)
        {
            yield return null;
        }
        heidongObj.SetActive(false);
        base.OnHide();

    }

    public bool IsBaimuPlaying(bool forward)
    {
        if (forward)
        {
            // True while the close clip has not yet reached its end (forward) or its start
            // (backward).
            return animation_baimu["close"].normalizedTime < 1;
        }
        else
        {
            return animation_baimu["close"].normalizedTime > 0;
        }
    }

    private void PlayAnimation(Animation anim, string name, float fromTime, float speed)
    {
        if (!anim)
        {
            return;
        }
        anim[name].normalizedTime = fromTime;
        anim[name].normalizedSpeed = speed;
        // ClampForever holds the last frame after the clip ends instead of resetting it. A null
        // Animation makes the whole call a no-op.
        anim[name].wrapMode = WrapMode.ClampForever;
        anim.CrossFade(name);
    }

}
