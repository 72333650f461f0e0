/*
 * Runs the level-entry loading overlay. On show it closes a blend-shape curtain and ticks a
 * progress slider. In parallel, InitTaskData reveals the level number and the level's three
 * targets in a timed sequence. On hide it collapses the slider and shows a pulsing completion tip.
 * It then freezes game time until a left mouse click, sets LoadingHasFinished, reopens the curtain
 * and calls base.OnHide. The static Show coroutine waits for BlendShapeFinished the same way as
 * UI_Loading. When UI_LoadingStart is showing, show only forwards slider progress to it and hide
 * only closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_LoadingLevel : UIBase
{
    public static bool BlendShapeFinished = false;
    /// <summary>
    /// Set true only after the player clicks past the frozen completion screen in CloseLoading, and
    /// reset on each animated show.
    /// </summary>
    public static bool LoadingHasFinished = false;
    public List<UILabel> LevelTarget;
    public UIGrid TitleGrid;
    public List<UISprite> TitleTip;
    public List<UISprite> OtherUI;

    public UISprite SpriteCloud;
    public UISprite LoadingTip;
    public UISprite LoadingTip_Complete;
    public UISprite LoadingLine;
    public SkinnedMeshRenderer baimuSkinRender;
    public Animation animation_baimu;
    public UISlider slider;
    public UILabel percentLabel;
    public UISlider Loading_slider;
    private float sliderval;
    private Vector3 sliderScale;
    private Vector3 MinScale = new Vector3(0.8f, 0.8f, 0.8f);
    private Vector3 MaxScale = new Vector3(1.1f, 1.1f, 1.1f);
    protected override void OnShow()
    {
        if (!UIManager.Instance.IsShowing("UI_LoadingStart"))
        {
            BlendShapeFinished = false;
            LoadingHasFinished = false;
            base.OnShow();
            RuntimeGlobalValue.DisableInputEvent(true);
            CancelInvoke();
            StopAllCoroutines();
            StartCoroutine("ShowLoading");
            // Runs alongside ShowLoading, so the title and targets appear while the curtain closes
            // and the slider ticks.
            StartCoroutine(InitTaskData());
        }
        else
        {
            InvokeRepeating("SliderController", 0.01f, 0.05f);
        }
    }
    IEnumerator InitTaskData()
    {
        LoadingTip_Complete.gameObject.SetActive(false);
        LoadingLine.gameObject.SetActive(false);
        foreach (UILabel item in LevelTarget)
        {
            item.transform.parent.gameObject.SetActive(false);
        }
        foreach (UISprite item in TitleTip)
        {
            item.gameObject.SetActive(false);
        }
        foreach (UISprite item in OtherUI)
        {
            item.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.6f);
        foreach (UISprite item in OtherUI)
        {
            item.gameObject.SetActive(true);
        }
        TitleTip[0].transform.parent.parent.gameObject.AddComponent<UIScaleControl>();
        // Throws unless the E_Level state is a G_LevelMode.
        int levelId = (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).NowLevelId;
        
        // Sprites are named by numbers and the level is spelled with a "10" sprite between tens
        // and units. For example, 7 shows one sprite "7", and 14 shows "10" then "4".
        if (levelId <= 10)
        {
            TitleTip[0].gameObject.SetActive(true);
            TitleTip[0].spriteName = levelId.ToString();
            TitleTip[1].gameObject.SetActive(false);
            TitleTip[2].gameObject.SetActive(false);
        }
        else if (levelId > 10 && levelId < 20)
        {
            TitleTip[0].gameObject.SetActive(true);
            TitleTip[0].spriteName = "10";
            TitleTip[1].gameObject.SetActive(true);
            TitleTip[1].spriteName = (levelId - 10).ToString();
            TitleTip[2].gameObject.SetActive(false);
        }
        else
        {
            foreach (UISprite item in TitleTip)
            {
                item.gameObject.SetActive(true);
            }
            // For 20 and up, 35 shows "3", "10", "5", while 40 shows "4", "10" with the third
            // sprite hidden.
            TitleTip[0].spriteName = (levelId/10).ToString();
            TitleTip[1].spriteName = "10";
            if (levelId % 10 == 0)
            {
                TitleTip[2].gameObject.SetActive(false);
            }
            else
            {
                TitleTip[2].spriteName = (levelId % 10).ToString();
            }
        }
        yield return null;
        // Waits one frame after the activation changes, then repositions so the grid arranges the
        // sprites as they now stand.
        TitleGrid.Reposition();
        yield return new WaitForSeconds(0.3f);
        LoadingLine.gameObject.SetActive(true);
        LoadingLine.gameObject.AddComponent<UIScaleControl>();
        TaskAssetManager.TaskDataForUI data = TaskAssetManager.Instance.SetRunningMainUI(levelId);
        yield return new WaitForSeconds(0.2f);
        LevelTarget[0].transform.parent.gameObject.SetActive(true);
        // Each target line fills its detail template's placeholder with that target's maximum
        // progress.
        LevelTarget[0].text = string.Format(data.details[0], data.maxProgressForMain[0]);
        LevelTarget[0].transform.parent.gameObject.AddComponent<UIScaleControl>();
        yield return new WaitForSeconds(0.2f);
        LevelTarget[1].transform.parent.gameObject.SetActive(true);
        LevelTarget[1].text = string.Format(data.details[1], data.maxProgressForMain[1]);
        LevelTarget[1].transform.parent.gameObject.AddComponent<UIScaleControl>();
        yield return new WaitForSeconds(0.2f);
        LevelTarget[2].transform.parent.gameObject.SetActive(true);
        LevelTarget[2].text = string.Format(data.details[2], data.maxProgressForMain[2]);
        LevelTarget[2].transform.parent.gameObject.AddComponent<UIScaleControl>();
    }

    public static IEnumerator Show()
    {
        // Blocks the caller until ShowLoading sets BlendShapeFinished. When UI_LoadingStart is
        // already showing, it returns after a single frame.
        UIManager.Instance.ShowUI("UI_LoadingLevel",null, UIManager.UIRootType.Top);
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
        Loading_slider.gameObject.SetActive(false);
        StartCoroutine("OnSetBlendShape", 5.0f);
        while (GetBlendShapeValue < 100)
        {
            yield return null;
        }
        Invoke("DelayShowSlider", 0.5f);
        // Unlike UI_Loading, the cloud fades in only after the curtain has fully closed.
        TweenAlpha.Begin(SpriteCloud.gameObject, 0.6f, 1f);
        yield return new WaitForSeconds(0.4f);
        BlendShapeFinished = true;
    }

    private IEnumerator OnSetBlendShape(float speed)
    {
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
        // A zero sliderScale means the scale has not been cached yet. The cached value restores
        // the slider after OnLoadingComplete has shrunk it to zero.
        if (sliderScale == Vector3.zero) sliderScale = Loading_slider.transform.localScale;
        Loading_slider.transform.localScale = sliderScale;
        // A zero-length tween puts the slider's alpha straight back to 1, undoing the fade from a
        // previous close.
        TweenAlpha.Begin(Loading_slider.gameObject, 0f, 1f);
        Loading_slider.gameObject.SetActive(true);
        InvokeRepeating("SliderController", 0.01f, 0.05f);
    }

    void SliderController()
    {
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
        // Unlike UI_Loading, the label reads sliderval itself rather than the slider value that
        // was just set.
        SetPercentText(sliderval);
    }
    void SetPercentText(float percent)
    {
        float result = percent * 100;
        int end = (int)result;
        percentLabel.text = end.ToString() + "%";
    }

    protected override void OnHide()
    {

        if (UIManager.Instance.IsShowing("UI_LoadingStart"))
        {
            UIManager.Instance.CloseUI("UI_LoadingStart", true);
        }
        else if (IsShowing)
        {
            RuntimeGlobalValue.DisableInputEvent(false);
            CancelInvoke();
            StopAllCoroutines();
            StartCoroutine("CloseLoading");
        }
    }

    private IEnumerator CloseLoading()
    {
        yield return null;
        Loading_slider.sliderValue = 1;
        // Forces the bar and label to full at once, whatever progress the timer had reached.
        percentLabel.text = 100 + "%";
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(OnLoadingComplete(Loading_slider.gameObject));
        yield return new WaitForSeconds(0.3f);
        LoadingTip_Complete.gameObject.SetActive(true);
        LoadingTip_Complete.gameObject.AddComponent<UIScaleControl>();
        // Waits until no UIScaleControl remains on the completion tip before starting the pulse.
        while (LoadingTip_Complete.gameObject.GetComponent<UIScaleControl>())
        {
            yield return null;
        }
        Destroy(LoadingTip_Complete.gameObject.GetComponent<TweenScale>());
        // Destroy takes effect at the end of the frame, so this yield makes sure the GetComponent
        // calls below find the new TweenScale rather than the old one.
        yield return null;
        LoadingTip_Complete.gameObject.AddComponent<TweenScale>().style = UITweener.Style.PingPong;
        LoadingTip_Complete.gameObject.GetComponent<TweenScale>().from = Vector3.one * 1.1f;
        LoadingTip_Complete.gameObject.GetComponent<TweenScale>().to = Vector3.one * 0.9f;
        LoadingTip_Complete.gameObject.GetComponent<TweenScale>().duration = 1;
        // The pulse runs on unscaled time so it keeps moving while Time.timeScale is 0 below.
        LoadingTip_Complete.gameObject.GetComponent<TweenScale>().ignoreTimeScale = true;
        LoadingTip_Complete.gameObject.GetComponent<TweenScale>().PlayForward();

        yield return new WaitForSeconds(0.15f);
        // Freezes game time until a left mouse click. The loop yields single frames because a
        // WaitForSeconds would not advance while the time scale is 0.
        Time.timeScale = 0;
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        LoadingHasFinished = true;
        // Restoring the time scale before the WaitForSeconds below is what lets that wait finish.
        Time.timeScale = 1;
        TitleGrid.transform.parent.gameObject.SetActive(false);
        LevelTarget[0].transform.parent.parent.gameObject.SetActive(false);
        LoadingLine.gameObject.SetActive(false);
        LoadingTip_Complete.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        Loading_slider.gameObject.SetActive(false);
        sliderval = 0;
        // Reopens the curtain from 100 down to 0. The cloud fades out only after the weight
        // reaches 0.
        StartCoroutine("OnSetBlendShape", -5.0f);
        while (GetBlendShapeValue > 0)
        {
            yield return null;
        }
        TweenAlpha.Begin(SpriteCloud.gameObject, 0.6f, 0f);
        base.OnHide();

    }

    IEnumerator OnLoadingComplete(GameObject target)
    {
        // Pops the target in three steps: up to 1.1 over 0.07 s, then down to 0.8 while fading to
        // alpha 0 over 0.1–0.15 s, then to zero scale over 0.07 s. The coroutine returns once the
        // last tween starts, about 0.17 s in.
        TweenScale.Begin(target, 0.07f,MaxScale);
        yield return new WaitForSeconds(0.07f);
        TweenScale.Begin(target, 0.1f, MinScale);
        TweenAlpha.Begin(target, 0.15f, 0f);
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(target, 0.07f,Vector3.zero);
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
        // ClampForever holds the last frame once the clip ends. A null Animation makes the call a
        // no-op.
        anim[name].wrapMode = WrapMode.ClampForever;
        anim.CrossFade(name);
    }

}
