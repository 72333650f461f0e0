/*
 * Drives the in-run HUD. Init subscribes OnEvent to nine UI event types, and Dispose unsubscribes
 * the same nine. OnEvent routes each type to an update of the score or distance labels, the reward
 * bar, logo and boss-face animations, the pet cooldown buttons or the level-target items. OnShow
 * turns on the anchors and uses SetDifferentUI to choose endless-mode widgets or LevelUI items for
 * the current game mode. OnHide turns the anchors off. Clicks open the pause menu or send pet
 * skill notifications.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;
public class UI_Main : UIBase
{
    #region 公开
    public GameObject[] Anchors;

    //技能CD
    public UISprite petSkillSprite;
    public UISprite petMountSprite;

    public GameObject petSkillEffect;
    public GameObject petMountEffect;

    public UILabel _pointsLabel;
    public UILabel _distanceLabel;

    public GameObject pointsLogo;
    public GameObject parent;

    public GameObject GameStartLogo;
    public GameObject GameStartLogoParticle;
    GameObject PreviewCamera;
    GameObject showPrefabTip;
    public UISlider RewardProgress;
    /// <summary>
    /// Static, and set in OnShow to the points logo transform, so other code can read where the
    /// score logo sits.
    /// </summary>
    public static Transform _logoPos;

    public UISprite BossFace;
    public UISprite PlayerFace;
    public UIButton PauseBtn;
    #endregion
        public List<GameObject> EndlessUI;
        public List<UI_Main_LevelItem> LevelUI;

    protected override void Init()
    {
        base.Init();

        UIManager.RegisterUIEventHander(UIEventType.ShowPoints, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowDisctance, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowRewardProgress, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowLogoEffect, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowPointsEffect, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.BossFaceControl, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.CD_PetSkill, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.CD_PetMount, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.LevelTargetUpdate, OnEvent);
        // Both labels start at "0". The points handler parses the label text as an int, so it must
        // always hold a number.
        _pointsLabel.text = string.Format("0");
        _distanceLabel.text = string.Format("0");
        petSkillSprite.transform.parent.gameObject.SetActive(false);
        petMountSprite.transform.parent.gameObject.SetActive(false);
    }

    protected override void Dispose()
    {
        UIManager.UnregisterUIEventHander(UIEventType.ShowPoints, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowDisctance, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowRewardProgress, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowLogoEffect, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowPointsEffect, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.BossFaceControl, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.CD_PetSkill, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.CD_PetMount, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.LevelTargetUpdate, OnEvent);
        base.Dispose();
    }
    private void OnEvent(UIEventType eventType, object parma)
    {
        if (eventType == UIEventType.ShowPoints)
        {
            // Score updates are ignored while the HUD is hidden.
            if(!IsShowing)
            {
                return;
            }
            // The label only increases, except that a value of 0 resets it. With the label at
            // "120", 100 is ignored, 150 is shown and 0 sets it to "0". The parameter's text must
            // parse as an int.
            if (int.Parse(parma.ToString())==0 || int.Parse(_pointsLabel.text) < int.Parse(parma.ToString()))
            {
                _pointsLabel.text = parma.ToString();
            }
        }
        else if (eventType == UIEventType.ShowPointsEffect)
        {
            StartCoroutine("PointsEffect");
        }
        else if (eventType == UIEventType.ShowDisctance)
        {
            // "{0:0}" rounds to a whole number, so 123.6 shows as "124". Each distance update then
            // pushes the current score through ShowPoints, so distance events also refresh the
            // score label.
            _distanceLabel.text = string.Format("{0:0}", parma);
            int points = RewardAssetManager.Instance.CurrentScore();
            UIManager.UIEventNotify(UIEventType.ShowPoints, points);
        }
        else if (eventType == UIEventType.ShowRewardProgress)
        {
            RewardProgress.value = float.Parse(parma.ToString());
            // Progress is capped at 0.98, so the bar never looks full. An input of 1.3 shows as
            // 0.98.
            if (float.Parse(parma.ToString()) >= 0.98f)
            {
                RewardProgress.value = 0.98f;
            }
        }
        else if (eventType == UIEventType.ShowLogoEffect)
        {
            PlayEffect(parma.ToString());
        }
        else if (eventType == UIEventType.BossFaceControl)
        {
            StartCoroutine("OnBoss", parma.ToString());
        }
        else if (eventType == UIEventType.CD_PetSkill)
        {
            // The cooldown parameter must be a boxed float, or the casts below throw. The button's
            // parent is shown on the first cooldown event.
            if (!petSkillSprite.transform.parent.gameObject.active)
            {
                petSkillSprite.transform.parent.gameObject.SetActive(true);
            }
            // At 1 or above the skill is ready: the ready effect is created if none exists and the
            // cooldown overlay is cleared. Below 1 the overlay fill is 1 - progress (0.25 gives
            // 0.75) and any ready effect is destroyed.
            if (Mathf.Approximately(1, (float)parma) || (float)parma >= 1)
            {
                if (!petSkillEffect)
                {
                    EffectAssetManager.Instance.CreateEffect("UI_jinenganniu_lan", petSkillSprite.transform, delegate(GameObject o)
                    {
                        // The effect reference is set only when the creation callback runs.
                        petSkillEffect = o;
                    });
                    petSkillSprite.fillAmount = 0;
                }
            }
            else
            {
                petSkillSprite.fillAmount = 1 - (float)parma;
                if (petSkillEffect)
                {
                    Destroy(petSkillEffect);
                }
            }
        }
        else if (eventType == UIEventType.CD_PetMount)
        {
            // Same flow as the pet skill branch, for the mount button and its own effect.
            if (!petMountSprite.transform.parent.gameObject.active)
            {
                petMountSprite.transform.parent.gameObject.SetActive(true);
            }
            if (Mathf.Approximately(1, (float)parma) || (float)parma >= 1)
            {
                if (!petMountEffect)
                {
                    EffectAssetManager.Instance.CreateEffect("UI_jinenganniu", petMountSprite.transform, delegate(GameObject o)
                    {
                        petMountEffect = o;
                    });
                    petMountSprite.fillAmount = 0;
                }
            }
            else
            {
                petMountSprite.fillAmount = 1 - (float)parma;
                if (petMountEffect)
                {
                    Destroy(petMountEffect);
                }
            }
        }
        else if (eventType == UIEventType.LevelTargetUpdate)
        {
            // The parameter must be a KeyValuePair of condition type and count. Every level item
            // receives it, and each one updates only if the type matches its own.
            KeyValuePair<TaskData.eTaskConditionType, int> Key = (KeyValuePair<TaskData.eTaskConditionType, int>)parma;
            for (int i = 0; i < LevelUI.Count; i++)
            {
                LevelUI[i].UpdateData(Key.Value.ToString(), Key.Key);
            }
        }
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "PauseButton")
		{
            // Running-task panels are closed before pausing. In guide mode the pause menu is not
            // opened.
            UI_RunningTaskDesc.ForceClose();
            UI_RunningTask.ForceClose();
            if (GameFlow.Instance.CurrentState != (long)GameFlowState.E_GuideMode)
            { 
                UIManager.Instance.ShowUI("UI_PauseMenu", null, UIManager.UIRootType.Top);
            }
        }
		else if (clickedObj.name == "SlideButton")
        {
        }
        else if (clickedObj.name == "JumpButton")
        {
        }
        else if (clickedObj.name == "PetSkillButton")
        {
            // Pet buttons only send the pet type on the global event. Cooldown display comes back
            // through the CD_ events.
            GlobalEvent.Instance.Notify("Pet_Skill_Used", PetType.Skill);
        }
        else if (clickedObj.name == "PetMountButton")
        {
            GlobalEvent.Instance.Notify("Pet_Skill_Used", PetType.Mount);
        }
    }
    protected override void OnShow()
    {
        base.OnShow();
        _logoPos = pointsLogo.transform;
        foreach (GameObject anchor in Anchors)
        {
            anchor.SetActive(true);
        }
        UIManager.Instance.CloseUI("UI_TaskAndAchieve", false);
        SetDifferentUI();
    }
    /// <summary>
    /// Switches widgets by mode. Level mode hides the reward bar and endless widgets, shows LevelUI
    /// and fills it from task data. Other modes hide LevelUI, and also hide the endless widgets
    /// while the boss state is active.
    /// </summary>
    void SetDifferentUI()
    { 
        if (GameFlow.Instance.mode == GameFlow.GameMode.Level)
        {
            RewardProgress.gameObject.SetActive(false);
            foreach (GameObject go in EndlessUI)
            {
                go.gameObject.SetActive(false);
            }
            foreach (UI_Main_LevelItem item in LevelUI)
            {
               item.gameObject.SetActive(true); 
            }
            TaskAssetManager.TaskDataForUI data = TaskAssetManager.Instance.SetRunningMainUI(0);
            for (int i = 0; i < LevelUI.Count; i++)
            {
                // Targets are read with an offset of one (item i uses maxProgressForMain[i + 1]),
                // so that array needs LevelUI.Count + 1 entries and conditionList needs
                // LevelUI.Count.
                LevelUI[i].InitData("0", data.maxProgressForMain[i + 1], data.conditionList[i]);
            }
        }
        else
        {
            bool showEndlessUI = GameFlow.Instance.CurrentState == (long)GameFlowState.E_BossMode ? false : true;
            RewardProgress.gameObject.SetActive(showEndlessUI);
            foreach (GameObject go in EndlessUI)
            {
                go.gameObject.SetActive(showEndlessUI);
            }
            foreach (UI_Main_LevelItem item in LevelUI)
            {
                item.gameObject.SetActive(false);
            }
        }
    }
    protected override void OnHide()
    {
        foreach (GameObject anchor in Anchors)
        {
            anchor.SetActive(false);
        }
    }



    /// <summary>
    /// Pops the points logo to twice its size over 0.3 s, then snaps it back after 0.15 s, before
    /// that grow finishes.
    /// </summary>
    IEnumerator PointsEffect()
    {
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(pointsLogo, 0.3f, Vector3.one * 2);
        yield return new WaitForSeconds(0.15f);
        TweenScale.Begin(pointsLogo, 0.05f, Vector3.one);
    }
    /// <summary>
    /// Plays the particles, bounces the logo to 1.2 over 0.25 s, and holds it for 1.5 s. It then
    /// grows the logo to 2x while fading it out over 1 s.
    /// </summary>
    IEnumerator LogoEffect()
    {
        ParticleSystem p = GameStartLogoParticle.GetComponent<ParticleSystem>();
        p.gameObject.SetActive(true);
        p.Play();
        TweenScale.Begin(GameStartLogo, 0.25f, Vector3.one * 1.2f);
        yield return new WaitForSeconds(0.25f);
        TweenScale.Begin(GameStartLogo, 0.01f, Vector3.one * 1f);
        yield return new WaitForSeconds(1.5f);
        TweenScale.Begin(GameStartLogo, 1f, Vector3.one * 2f);
        TweenAlpha.Begin(GameStartLogo, 1f, 0);
        yield return new WaitForSeconds(1f);
        // Scale and alpha are reset instantly before the logo is deactivated, so the next
        // PlayEffect starts from a visible, normal-sized logo.
        TweenScale.Begin(GameStartLogo, 0f, Vector3.one * 0.5f);
        TweenAlpha.Begin(GameStartLogo, 0f, 1f);
        NGUITools.SetActive(GameStartLogo, false);
        p.Stop(true);
        p.gameObject.SetActive(false);

    }
    public void SetPauseBtnAvailable(bool isAvailable)
    {
        if (PauseBtn != null)
        {
            BoxCollider box = PauseBtn.GetComponent<BoxCollider>();
            // Turning off the BoxCollider stops the pause button from taking clicks. A null
            // PauseBtn is ignored.
            box.enabled = isAvailable;
        }
    }
    void PlayEffect(string logoName)
    {
        NGUITools.SetActive(GameStartLogo, true);
        // For this one logo name the TopLeftAnchor child is hidden as well. Nothing in this method
        // shows it again.
        if (logoName == "boss来袭")
        {
            Transform topLeftTrans = Helper.FindChildByName(transform, "TopLeftAnchor");
            topLeftTrans.gameObject.SetActive(false);
        }
        GameStartLogo.GetComponent<UISprite>().spriteName = logoName;
        GameStartLogo.GetComponent<UISprite>().MakePixelPerfect();
        // Restarting the coroutine lets a new logo replace one that is still animating.
        StopCoroutine("LogoEffect");
        StartCoroutine("LogoEffect");
    }
    /// <summary>
    /// The value "start" animates the player face. Any other value is used as the boss face sprite
    /// name. Both branches pop the face up, settle it, and then shrink it to zero after 0.6 s.
    /// </summary>
    IEnumerator OnBoss(string spriteName)
    {
        if (spriteName == "start")
        {
            TweenScale.Begin(PlayerFace.gameObject, 0.05f, Vector3.one * 1.5f);
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(PlayerFace.gameObject, 0.1f, Vector3.one * 1.2f);
            yield return new WaitForSeconds(0.5f);
            TweenScale.Begin(PlayerFace.gameObject, 0.2f, Vector3.zero);
        }
        else
        {
            BossFace.spriteName = spriteName;
            BossFace.MakePixelPerfect();
            TweenScale.Begin(BossFace.gameObject, 0.05f, Vector3.one * 1.2f);
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(BossFace.gameObject, 0.1f, Vector3.one * 1f);
            yield return new WaitForSeconds(0.5f);
            TweenScale.Begin(BossFace.gameObject, 0.2f, Vector3.zero);
        }

    }

}
