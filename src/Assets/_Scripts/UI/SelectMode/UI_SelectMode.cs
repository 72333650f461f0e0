/*
 * Mode-selection screen for the level mode and the endless mode. On show it places itself
 * according to the guide step, decides whether the endless lock overlay stays, and fills both info
 * labels from SaveDataManager. Clicks are routed by object name: the return button hides the
 * screen, the lock shows a tip, and anything else starts the OnClickMode coroutine. That coroutine
 * plays a particle, waits, closes side menus and opens the chosen mode, asking for a player name
 * before endless mode if none is saved.
 */
using UnityEngine;
using GameCommon;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;

public class UI_SelectMode : UIBase {
    public UILabel levelInfo;
    public UILabel endlessInfo;
    public GameObject EndlessmodeLock;
    public List<GameObject> ClickEffects = new List<GameObject>();

    protected override void Init() {
        base.Init();
    }

    protected override void OnShow() {
        base.OnShow();
        // At guide step 3 exactly the window is pushed to z -70; at every other step it is reset
        // to the origin.
        if (SaveDataManager.GuideProgress == 3) {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -70);
        } else {
            gameObject.transform.localPosition = Vector3.zero;
        }

        // The lock is removed only after the guide has passed step 3 and Playunlock has recorded
        // UnlockSelmode as 2.
        if (SaveDataManager.GuideProgress > 3 && SaveDataManager.UnlockSelmode == 2 && EndlessmodeLock != null) {
            EndlessmodeLock.gameObject.SetActive(false);
        }
        // Chapters hold 15 levels; with LevelProgress 29 the chapter is 29/15+1 = 2 and the level
        // shown is 30, an overall count rather than a number within the chapter.
        int currentChapterNum = SaveDataManager.LevelProgress / 15 + 1;
        int currentLevelNum = SaveDataManager.LevelProgress + 1;
        levelInfo.text = string.Format("章节：第{0}章\n关卡：{1}关", currentChapterNum, currentLevelNum);
        endlessInfo.text = string.Format("排名：{0}\n得分：{1}", SaveDataManager.HistoryHighestRank, SaveDataManager.HighScoreInEndless);
    }

    /// <summary>
    /// Records the unlock first, then shows the lock so its "sui" break animation can play once
    /// before the object is destroyed 0.7 seconds later.
    /// </summary>
    public void Playunlock() {
        if (EndlessmodeLock != null) {
            SaveDataManager.UnlockSelmode = 2;
            EndlessmodeLock.gameObject.SetActive(true);
            Animation anim = EndlessmodeLock.GetComponentInChildren<Animation>();
            if (anim != null) {
                anim["sui"].wrapMode = WrapMode.Once;
                anim.CrossFade("sui");
            }
            AudioController.Instance.Play(GameCommon.SoundID.Unlock, false, 2);
            GameObject.Destroy(EndlessmodeLock, 0.7f);
        }
    }
    public override void OnClickEventEntry(GameObject clickedObj) {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name == "ReturnButton") {
            AudioController.Instance.Play(GameCommon.SoundID.ReturnKey, false, 6);
            Hide();
        } else if (clickedObj.name == "EndlessModeLock") {
            UIManager.Instance.ShowUI(typeof(UI_LockTip).Name, "UI_LockTip_font3");   //提示未解锁
        } else {
            // Stopping by name only works because the coroutine is also started by name; this
            // keeps rapid clicks from running two transitions at once.
            StopCoroutine("OnClickMode");
            StartCoroutine("OnClickMode", clickedObj);
        }
    }

    IEnumerator OnClickMode(GameObject clickedObj) {
        if (clickedObj.name == "LevelMode") {
            PlayClickEffect(0);
            // The 0.6 second wait lets the click particle play before the menus close.
            yield return new WaitForSeconds(0.6f);
            UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
            UIManager.Instance.CloseUI("UI_Set", false);
            UIManager.Instance.CloseUI("UI_TaskAndAchieve", false);
            UIManager.Instance.ShowUI("UI_LevelMode", UI_LevelMode.EnterMode.OpenCurrent);
            UIManager.Instance.CloseUI("UI_SelectMode");
            JavaCommunication.Instance.OnTDEvent("选择关卡模式", string.Empty);
        } else if (clickedObj.name == "EndlessMode") {
            PlayClickEffect(1);
            yield return new WaitForSeconds(0.6f);
            // With no saved name, the finger guide and this screen are closed and a name picker is
            // shown with the suggestion list below.
            if (string.IsNullOrEmpty(SaveDataManager.EndLessModePlayerName)) {
                UIManager.Instance.CloseUI(typeof(UI_Guide_Finger).Name, false);
                UIManager.Instance.CloseUI(typeof(UI_SelectMode).Name, false);
                var names = new string[] {
                                    "Neo", "Shadow", "Roller", "King", "Sandy",
                                    "Don", "Martin", "Mikey", "Winston", "Alex",
                                    "小果冻" ,"小跟班" , "随风如云" , "柏拉图图" , "路人甲" , "泷泽" ,"萱萱" ,"绯色琉璃" , "牛奶糖" , "荷包蛋" , "肉小瘦" , "棉花糖" , "向乞丐求面包" , "桐少" , "南笙几梦" , "锅大侠" , "战神" , "小海绵哟" , "倔强的小草" , "苍月"
                                };
                UI_Name4Sex.ShowName("你的名字", names, x => {
                    // A sensitive name shows a tip and returns before anything is saved, leaving
                    // the picker to be used again.
                    if (UI_Name.IsSensitiveTxt(x)) {
                        UI_TipFrame.ShowTip("提示", "不能包含敏感词汇", 1, null);
                        return;
                    }
                    SaveDataManager.EndLessModePlayerName = x;
                    // An empty name is still stored, but the game is entered only for a non-empty
                    // one.
                    if (!string.IsNullOrEmpty(x) && x.Length > 0) {
                        UIManager.Instance.ShowUI(typeof(UI_Guide_Finger).Name, null, UIManager.UIRootType.Normal);
                        EnterEndlessGame();
                    }
                });
            } else {
                EnterEndlessGame();
            }
            // The analytics event fires at once, even while the name picker is still waiting for
            // input.
            JavaCommunication.Instance.OnTDEvent("选择无尽模式", string.Empty);
        }
        yield return null;
    }

    /// <summary>
    /// Index 0 is the level-mode effect and 1 the endless-mode effect; an index outside the list
    /// plays nothing.
    /// </summary>
    void PlayClickEffect(int idx) {
        if (idx >= 0 && idx < ClickEffects.Count) {
            ClickEffects[idx].GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Same menu teardown as the level branch, but it opens UI_Ready instead of the level list.
    /// </summary>
    void EnterEndlessGame() {
        UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
        UIManager.Instance.CloseUI("UI_Set", false);
        UIManager.Instance.CloseUI("UI_TaskAndAchieve", false);
        UIManager.Instance.ShowUI("UI_Ready");
        UIManager.Instance.CloseUI("UI_SelectMode");
    }
}
