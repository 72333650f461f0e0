/*
 * Plays a short in-run flash banner for a pet. It acts only when the show parameter is a PetType:
 * it looks up the pet's model name for the icon, brings the banner to the front, disables the
 * pause button on UI_Main, then slides a yellow sprite in while slowing Time.timeScale. After the
 * slide finishes, a delayed call slides it back and fades it, and the end of the fade closes the
 * UI. OnHide then restores the pause button, the tweens, the particles and a time scale of 1.
 */
using UnityEngine;
using System.Collections;
using GameCommon;
using System.Collections.Generic;
using System.Linq;

public class UI_RunningFlush : UIBase
{
    /// <summary>
    /// Method name shared by Invoke and CancelInvoke, so that Reset can cancel a pending slide-back
    /// by name.
    /// </summary>
    const string METHOD_NAME_TWEEN_BACK = "DoTweenBack";

    [SerializeField]
    UISprite mSpriteBg;
    [SerializeField]
    UISprite mSpriteYellow;
    [SerializeField]
    UISprite mSpriteIcon;
    [SerializeField]
    ParticleSystem mPartcileSystem;

    protected override void Init()
    {
        base.Init();
	}

    protected override void OnShow()
    {
        base.OnShow();
        if (_parameterExtend != null && _parameterExtend is PetType)
        {
            PlayParticleSystem(false);
            SetIcon(GetPetAnimalName());
            NGUITools.BringForward(gameObject);
            SetPauseBtn(false);
            DoTweenEnter();
        }
    }

    private string GetPetAnimalName()
    {
        PetType pet = (PetType)(int)_parameterExtend;
        // A nonzero PetIDInLevel takes priority. When it is 0, the pet placed at the position
        // numbered by the PetType value is used.
        int petID = ((SaveDataManager.PetIDInLevel == 0) ? PetAssetManager.Instance.GetPetIDInPos((int)pet) : SaveDataManager.PetIDInLevel);
        int mPetLv = PetAssetManager.Instance.GetPetLevel(petID);

        List<PetLevelProData> petLevelDatas = DataFileManager.Instance.GetData<PetLevelProData>("PetLevelList");
        // The model name comes from the first level row matching both this pet ID and its current
        // level. With no match it returns null, and that null becomes the icon's sprite name.
        IEnumerable<PetLevelProData> petLevels = petLevelDatas.Where(x => (x.PetID == petID && x.PetLevel == mPetLv));
        if (petLevels != null && petLevels.Count() > 0)
        {
            PetLevelProData petData = petLevels.First();
            return petData.Model;
        }
        return null;
    }

    private void PlayParticleSystem(bool isPlay)
    {
        // Stops first, including child systems, so that a later Play starts the effect from the
        // beginning.
        mPartcileSystem.Stop(true);
        if (isPlay)
        {
            mPartcileSystem.Play(true);
        }
    }

    private void SetIcon(string img)
    {
        mSpriteIcon.spriteName = img;
    }

    private void DoTweenEnter()
    {
        var tweenPos = mSpriteYellow.GetComponent<TweenPosition>();
        tweenPos.duration = 0.18f;
        // MonitorTween runs on the tween's own behaviour and lowers time scale as the slide goes
        // on. A tweenFactor of 0 gives 1, 0.5 gives 0.5, and 0.9 is clamped to 0.2.
        tweenPos.StartCoroutine(MonitorTween(tweenPos));
        tweenPos.SetOnFinished(() =>
        {
            // Invoke counts scaled time, which MonitorTween is lowering, so the 0.2 s delay can
            // last longer in real time.
            Invoke(METHOD_NAME_TWEEN_BACK, 0.2f);
        });
        // Rewinds before playing so that every show slides in from the tween's start position.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();

        PlayParticleSystem(true);
    }

    IEnumerator MonitorTween(TweenPosition mTweenPos)
    {
        float minValue = 0.2f;
        while (true)
        {
            float mFactor = 1 - mTweenPos.tweenFactor;
            if (mFactor < minValue)
            {
                mFactor = minValue;
            }
            Time.timeScale = mFactor;
            yield return new WaitForEndOfFrame();
        }
    }

    private void DoTweenBack()
    {
        var tweenPos = mSpriteYellow.GetComponent<TweenPosition>();
        tweenPos.duration = 0.2f;
        var tweenAlpha = mSpriteYellow.GetComponent<TweenAlpha>();
        tweenAlpha.duration = 0.2f;

        // Only the fade's end closes the UI. The position tween runs in reverse over the same 0.2
        // s.
        tweenAlpha.SetOnFinished(() =>
        {
            UIManager.Instance.CloseUI(typeof(UI_RunningFlush).Name, true);
        });

        tweenPos.PlayReverse();
        tweenAlpha.PlayForward();
    }

    protected override void OnHide()
    {
        base.OnHide();
        Reset();
    }

    private void Reset()
    {
        SetPauseBtn(true);
        // Cancels a slide-back still pending, so it cannot fire after the banner is hidden.
        CancelInvoke(METHOD_NAME_TWEEN_BACK);
        var tween = mSpriteYellow.GetComponent<TweenPosition>();
        tween.ResetToBeginning();
        var tween2 = mSpriteYellow.GetComponent<TweenAlpha>();
        tween2.ResetToBeginning();
        StopAllCoroutines();
        // Restores normal game speed, which MonitorTween lowered.
        Time.timeScale = 1;
        PlayParticleSystem(false);
    }

    protected override void Dispose()
    {
        base.Dispose();
    }

    private bool IsPauseState()
    {
        return UIManager.Instance.IsShowing(typeof(UI_PauseMenu).Name);
    }

    private void SetPauseBtn(bool isAvailable)
    {
        // UI_Main is only touched while it is showing, so the call is skipped when it is not open.
        if (UIManager.Instance.IsShowing(typeof(UI_Main).Name))
        {
            var ui = UIManager.Instance.GetUI(typeof(UI_Main).Name) as UI_Main;
            ui.SetPauseBtnAvailable(isAvailable);
        }
    }
}
