/*
 * Drives the main menu screen: Init registers handlers on the UIManager event bus and Dispose
 * removes the same delegates. OnShow starts background music and the OnLoadUILevel coroutine. When
 * no object tagged "Zhuantai" exists, that coroutine first loads the "UI_xuanren" scene
 * asynchronously behind the loading UI. It then places the camera, shows the preview role through
 * UI_Menu_PreShow, refreshes lock, reward and timed-task markers, and rebuilds the pet models.
 * Button clicks are routed by GameObject name to other screens, and most of them first clear the
 * menu's pet models. QualityChanged events switch effects, the treasure effect object and every
 * active scene light on or off together.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UI_Menu : UIBase
{
    private GameObject player;
    private GameObject PreviewCamera;

    public GameObject UI_Menu_Part;
    public GameObject XunbaoLG;
    public Transform[] Effectmanage;
    public GameObject StartButton;

    private Animation _animation;
    /// <summary>
    /// When set and GuideProgress is above 4, the scene-load path in OnLoadUILevel shows
    /// UI_EveryDayLogin once and then clears this flag.
    /// </summary>
    public static bool IsloadEveryLogin = false;
    public static bool IsloadExgift = false;
    /// <summary>
    /// OnLoadUILevel activates indices 0 and 1, so this array must hold at least two objects.
    /// </summary>
    public GameObject[] mask;

    public GameObject mButtonRank;
    public GameObject PetLockobj;

    public GameObject TimetaskIconbtn;
    public UILabel TimetaskTimelabel;
    public UILabel TimetaskTimelabel2;

    public UISprite Taskhasreward;
    public UISprite Achieventhasreward;
    /// <summary>
    /// Zero makes OnLoadUILevel pick the role from saved clothing and role data; any other value is
    /// shown directly as that role id with Showobj 0 on layer 16.
    /// </summary>
    public static int roleidtoGuide=0;

    public GameObject mPetModelPosition; 
    
    /// <summary>
    /// SetTimebtn calls NotifyUpdate on it after toggling the timed-task icon, so the right-hand
    /// column re-stacks around the changed icon.
    /// </summary>
    public UI_Menu_Right mRightBtns;

    protected override void Init()
    {
        base.Init();
        UIManager.RegisterUIEventHander(UIEventType.UIMenuPart, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.UIMenuPetShow, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.UITaskPart, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.ShowTaskTimeout, OnEvent);
        UIManager.RegisterUIEventHander(UIEventType.QualityChanged, OnEvent);
        // Time-task notifications go to a separate handler; Dispose must pass these same delegates
        // so each registration is removed.
        UIManager.RegisterUIEventHander(UIEventType.NotifyTimeTaskChanged, Onchangetimetask);
    }
    protected override void Dispose()
    {
        base.Dispose();
        UIManager.UnregisterUIEventHander(UIEventType.UIMenuPart, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.UIMenuPetShow, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.UITaskPart, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.QualityChanged, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.ShowTaskTimeout, OnEvent);
        UIManager.UnregisterUIEventHander(UIEventType.NotifyTimeTaskChanged, Onchangetimetask);
    }
    private void Onchangetimetask(UIEventType eventType, object parma)
    {
        if (eventType == UIEventType.NotifyTimeTaskChanged)
        {
            SetTimebtn();
        }
    }
    /// <summary>
    /// A currentTimeNum of -1 means there is no timed task, so the icon is hidden; the icon is
    /// touched only while UI_Menu is showing, but the button column is re-laid out every time.
    /// </summary>
    private void SetTimebtn()
    {
        if (TmpSaveData.currentTimeNum != -1)
        {
            if (UIManager.Instance.IsShowing(typeof(UI_Menu).Name))
            {
                TimetaskIconbtn.gameObject.SetActive(true);
            }
        }
        else
        {
            if (UIManager.Instance.IsShowing(typeof(UI_Menu).Name))
            {
                TimetaskIconbtn.gameObject.SetActive(false);
            }
        }
        mRightBtns.NotifyUpdate();
    }

    /// <summary>
    /// Walks every UI_Position component on the anchor and skips those that already hold a pet
    /// model, so repeated UIMenuPetShow events do not create duplicates.
    /// </summary>
    private void ShowModel()
    {
        UI_Position[] models = mPetModelPosition.GetComponents<UI_Position>();
        for (int i = 0, cnt = models.Length; i < cnt; i++)
        {
            if (!models[i].IsExistModel4Pet())
            {
                models[i].ShowModel(UI_Position.LAYER_DEFAULT);
            }
        }
    }
    /// <summary>
    /// Clears the models on every UI_Position component; the click handler calls it before opening
    /// most full screens, and OnHide calls it when the menu is hidden.
    /// </summary>
    private void DestoryModel()
    {
        UI_Position[] models = mPetModelPosition.GetComponents<UI_Position>();
        for (int i = 0, cnt = models.Length; i < cnt; i++)
        {
            models[i].DestoryModel();
        }
    }
    void OnEvent(UIEventType eventType, object param)
    {
        if (eventType == UIEventType.UIMenuPart)
        {
            if (UI_Menu_Part != null)
            {
                // The value goes through ToString and bool.Parse, so a boxed bool ("True"/"False")
                // works, while any other text throws FormatException.
                UI_Menu_Part.active = bool.Parse(param.ToString());
            }
        }
        if (eventType == UIEventType.ShowTaskTimeout)
        {
            string timestring = "{0}:{1}";
            // The parameter is a count of seconds, and the format string does no zero padding: 125
            // gives minute 2 and second 5, and both labels read "2:5".
            int minute = int.Parse(param.ToString()) / 60;
            int second = int.Parse(param.ToString()) % 60;
            TimetaskTimelabel.text = string.Format(timestring, minute, second);
            TimetaskTimelabel2.text = string.Format(timestring, minute, second);
        }
        if (eventType == UIEventType.QualityChanged)
        {
            // Only the exact string "Low" disables effects and lights; any other quality name
            // enables them.
            if (param.ToString() == "Low")
            {
                for (int i = 0; i < Effectmanage.Length; i++)
                {
                    // Unset or destroyed entries are skipped through Unity's object-to-bool
                    // conversion.
                    if (Effectmanage[i])
                    {
                        Effectmanage[i].active = false;
                    }
                }
                XunbaoLG.active = false;
                EnableAllLight(false);
            }
            else
            {
                for (int i = 0; i < Effectmanage.Length; i++)
                {
                    if (Effectmanage[i])
                    {
                        // The render queue is reset to particleRenderQ before each effect is
                        // reactivated.
                        Effectmanage[i].renderer.material.renderQueue = particleRenderQ;
                        Effectmanage[i].active = true;                        
                    }
                }
                XunbaoLG.active = true;
                EnableAllLight(true);
            }
        }
        if (eventType == UIEventType.UIMenuPetShow)
        {
            ShowModel();
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name, so these strings must match the scene hierarchy
    /// exactly; names that match none of the branches still reach the DeleteAll call at the end.
    /// </summary>
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name == "UI_Menu_StartButton")
        {
            UIManager.Instance.ShowUI("UI_SelectMode", null, UIManager.UIRootType.Normal);
            // A FirstGoFlag of 0 marks the first press of Start: the event is reported once and
            // the flag is then set to 1.
            if (SaveDataManager.FirstGoFlag == 0)
            {
                SaveDataManager.FirstGoFlag = 1;
                // Each branch reports its own named event through JavaCommunication.OnTDEvent with
                // an empty second argument.
                JavaCommunication.Instance.OnTDEvent("第一次点GO数", String.Empty);
            }
        }
        else if (clickedObj.name == "UI_Menu_SelRole")
        {
            // Pet models are removed before the full screen opens; the Start, Rank, Shop and
            // FreeDiamond buttons leave them in place.
            DestoryModel();
            UIManager.Instance.ShowUI(typeof(UI_SelRole).Name, null, UIManager.UIRootType.Normal);
            UIManager.Instance.CloseUI("UI_Pets_Emotion", true);
            JavaCommunication.Instance.OnTDEvent("点击角色按钮次数", String.Empty);
        }
        else if (clickedObj.name == "UI_Menu_Pets")
        {
            DestoryModel();
            UIManager.Instance.ShowUI(typeof(UI_Pets).Name, null, UIManager.UIRootType.Normal);
            JavaCommunication.Instance.OnTDEvent("点击宠物按钮次数", String.Empty);
        }
        else if (clickedObj.name == "UI_Menu_Rides")
        {
            DestoryModel();
            UIManager.Instance.ShowUI(typeof(UI_Rides).Name, null, UIManager.UIRootType.Normal);
        }
        else if (clickedObj.name == "UI_Menu_Rank")
        {
            UIManager.Instance.ShowUI("UI_Rank", null, UIManager.UIRootType.Normal);
            JavaCommunication.Instance.OnTDEvent("点击排行榜次数", String.Empty);
        }
        else if (clickedObj.name == "UI_Menu_TaskButton")
        {
            DestoryModel();
            // The task button and the timed-task icon open the same UI_TaskAndAchieve screen and
            // differ only in the eTaskType passed as its parameter (Main here, Time below).
            UIManager.Instance.ShowUI("UI_TaskAndAchieve", GameCommon.TaskData.eTaskType.Main, UIManager.UIRootType.Normal);
            JavaCommunication.Instance.OnTDEvent("点击任务按钮次数", String.Empty);
        }
        else if (clickedObj.name == "UI_Menu_ChengJiu")
        {
            DestoryModel();
            UIManager.Instance.ShowUI("UI_Achievement", null, UIManager.UIRootType.Normal);
            JavaCommunication.Instance.OnTDEvent("点击成就按钮次数", String.Empty);
        }
        else if (clickedObj.name == "UI_Menu_xunbao")
        {
            DestoryModel();
            UIManager.Instance.ShowUI("UI_GiftSend", "Treasure", UIManager.UIRootType.Normal);
            JavaCommunication.Instance.OnTDEvent("点击寻宝按钮次数", String.Empty);
        } 
        else if (clickedObj.name == "TimetaskIconbutton")
        {
            DestoryModel();
            UIManager.Instance.ShowUI("UI_TaskAndAchieve", GameCommon.TaskData.eTaskType.Time, UIManager.UIRootType.Normal);
            JavaCommunication.Instance.OnTDEvent("点击限时任务次数", String.Empty);
        }
        else if (clickedObj.name == "UI_Menu_BtnShop")
        {
            UI_Shop.Show(UI_Shop.UI_Shop2_Type.Diamond);
            JavaCommunication.Instance.OnTDEvent("点击商城按钮次数", String.Empty);
        }
        else if (clickedObj.name == "UI_Menu_BtnFreeDiamond")
        {
            UIManager.Instance.ShowUI(typeof(UI_FreeDiamond).Name, null, UIManager.UIRootType.Normal);
            JavaCommunication.Instance.OnTDEvent("点击免费灵石按钮次数", String.Empty);
        }
        // Runs after every click, whichever branch matched or none.
        UI_Pet_Emotion_Util.DeleteAll();
    }
    protected override void OnShow()
    {
        base.OnShow();
        AudioController.Instance.Play(GameCommon.SoundID.Background_UI, true, 1);
        // Started through the string overload, so renaming OnLoadUILevel would break this call
        // without a compile error.
        StartCoroutine("OnLoadUILevel");
        ShowBtnRank();
        // SetTimebtn runs here immediately and again at the end of OnLoadUILevel, once the scene
        // and role are ready.
        SetTimebtn();
    }

    protected override void OnHide()
    {
        base.OnHide();
        DestoryModel();
        // Also destroys the preview role and closes UI_Set, which the scene-load path opened.
        UI_Menu_PreShow.Instance.DesCurrentRole();
        UIManager.Instance.CloseUI("UI_Set", false);        
    }

    private void ShowBtnRank()
    {
        if (mButtonRank != null)
        {
            // The rank button appears only when an endless-mode player name is stored and the
            // endless high score is above zero.
            bool show = !string.IsNullOrEmpty(SaveDataManager.EndLessModePlayerName) && SaveDataManager.HighScoreInEndless > 0;
            NGUITools.SetActive(mButtonRank, show);
        }
    }

    IEnumerator OnLoadUILevel()
    {
        mask[0].SetActive(true);
        mask[1].SetActive(true);
        // A missing "Zhuantai"-tagged object is taken to mean the menu scene is not loaded yet; if
        // it exists, loading is skipped and the coroutine goes straight to the role setup.
        if (GameObject.FindGameObjectWithTag("Zhuantai") == null)
        {
            UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
            // Waits for UI_Loading.Show to finish, running it on CustomerUpdateMono, before the
            // level load begins.
            yield return CustomerUpdateMono.Instance.StartCoroutine(UI_Loading.Show());
            AsyncOperation asy = Application.LoadLevelAsync("UI_xuanren");
            
            while (true)
            {
                // Yields before each check, so completion is tested at most once per frame.
                yield return null;

                if (asy.isDone || asy.progress == 1)
                {
                    UIManager.Instance.CloseUI("UI_Loading", false);
                    mask[0].SetActive(true);
                    mask[1].SetActive(true);
                    UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
                    UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                    UIManager.Instance.ShowUI("UI_Coin", null, UIManager.UIRootType.Normal);
                    UIManager.Instance.ShowUI("UI_Set", null, UIManager.UIRootType.Normal);
                    if (IsloadEveryLogin && SaveDataManager.GuideProgress > 4)
                    {                    
                            UIManager.Instance.ShowUI("UI_EveryDayLogin", null, UIManager.UIRootType.Normal);                    
                        IsloadEveryLogin = false;
                    }
                    // The game flow is forced into E_Wait once loading finishes, unless it is
                    // already in that state.
                    if (GameFlow.Instance.CurrentState != (long)GameFlowState.E_Wait)
                    {
                        GameFlow.Instance.SetState((long)GameFlowState.E_Wait);
                    }
                    
                    break;
                }
            }
        }

        // The camera is placed here on both paths, whether or not a load happened.
        GameObject.FindGameObjectWithTag("MainCamera").transform.localPosition = new Vector3(0, 0.45f, -2.2f);
        if (roleidtoGuide == 0)
        {
            UI_Menu_PreShow.Instance.RoleShow();
        }
        else
        {
            UI_Menu_PreShow.Instance.RoleShow(roleidtoGuide,0,16);
        }
        SetTimebtn();
        // The pet lock overlay is hidden once the guide is past step 3 and mode selection is
        // unlocked.
        if (SaveDataManager.GuideProgress > 3 && SaveDataManager.UnlockSelmode >= 1 && PetLockobj != null)
        {
            PetLockobj.SetActive(false);
        }

        //任务模块可领取奖励标志刷新
        Taskhasreward.gameObject.SetActive(TaskAssetManager.Instance.HasRewardAllItem);
        //成就模块可领取奖励标志刷新
        Achieventhasreward.gameObject.SetActive(AchieveAssetManager.Instance.HasRewardAllItem);

        // Low quality is applied to lights again on every show, not only when a QualityChanged
        // event arrives.
        if (RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.Low)
        {
            EnableAllLight(false);            
        }

        // Destroying first makes ShowModel rebuild every model, since on its own it skips
        // positions that already hold one.
        DestoryModel();
        ShowModel();
    }

    /// <summary>
    /// Saves the unlock, shows the lock object, plays its "sui" animation once with the unlock
    /// sound, and destroys the lock after 0.7 s; after that, Unity's null comparison makes later
    /// calls skip it.
    /// </summary>
    public void Playunlock()
    {
        if (PetLockobj != null)
        {
            SaveDataManager.UnlockSelmode = 1;
            PetLockobj.SetActive(true);
            Animation anim=PetLockobj.GetComponentInChildren<Animation>();
            if (anim["sui"] != null)
            {
                anim["sui"].wrapMode = WrapMode.Once;
                anim.Play("sui");
            }
            AudioController.Instance.Play(GameCommon.SoundID.Unlock, false, 2);
            Destroy(PetLockobj, 0.7f);
        }
    }

    void EnableAllLight(bool b)
    {
        // FindObjectsOfType returns only active objects, so lights on inactive GameObjects keep
        // their current state.
        Light[] lights = UnityEngine.Object.FindObjectsOfType<Light>();
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].enabled = b;
        }
    }
}
