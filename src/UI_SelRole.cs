/*
 * Drives the role-selection screen. Clicking one of four role buttons previews that role, or the
 * outfit it is wearing, and stores its id in Linshi. From there the player can level the role up,
 * unlock it with diamonds, open the outfit screen, or make it the current role. After every click
 * GetLevelUpCoin refreshes the level, cap, price and pay-type widgets for Linshi and, through
 * RoleProShow, the stat sliders; it also sets the IsLevelUp and IsCoin flags that RoleLvup reads
 * on the next level-up click. Init and Dispose pair the quality-change subscription that toggles
 * the effect transforms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;

public class UI_SelRole : UIBase {
    private GameObject Role;
    /// <summary>
    /// Set by GetLevelUpCoin. It is true unless the role's level-up is priced in diamonds (pay type
    /// 2); RoleLvup uses it to choose GameFlow.Pay type 1 or 2.
    /// </summary>
    private bool IsCoin = true;
    /// <summary>
    /// Set by GetLevelUpCoin. It becomes false once the role's level has reached or passed its cap,
    /// which makes RoleLvup show a tip instead of paying.
    /// </summary>
    private bool IsLevelUp = true;
    private GameObject player;
    public UISprite PayTypeSprite;
    public UILabel CurrentLevel;
    public UILabel LevelCoin;
    /// <summary>
    /// Price parsed back from LevelCoin in GetLevelUpCoin and returned by it; it is only updated
    /// while the role is below its cap.
    /// </summary>
    private int LevelUpCoinCount;
    /// <summary>
    /// One entry per role, indexed by role id minus one; each entry needs a UIToggle, and
    /// DefaultSelRole also needs a TweenPosition on it.
    /// </summary>
    public GameObject[] roleshow;
    /// <summary>
    /// Stat sliders matched by GameObject name in RoleProShow; Skilltime must have the same order
    /// and length, because both arrays share the index i.
    /// </summary>
    public UISlider[] rolepro;
    public UILabel LVUpper;
    public Vector3 Minscale = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 Maxscale = new Vector3(1.1f, 1.1f, 1.1f);
    private Animation _animation;
    /// <summary>
    /// Role id being previewed (1 to 4). A value of 0 means not yet set, and the next click then
    /// loads it from roleidtoGuide or the saved current role.
    /// </summary>
    private int Linshi;
    private Dictionary<string, float> SelrolePro;
    public UISprite BtnUnlock;
    public UILabel UnlockCoin;
    public UISprite PaytypeSprite;
    /// <summary>
    /// Marker sprites indexed by role id minus one; OnShow enables only the current role's marker.
    /// </summary>
    public UISprite[] Right;
    /// <summary>
    /// Effect transforms switched on and off by quality changes; element 0 must have a renderer,
    /// because Init reads it.
    /// </summary>
    public Transform[] Effectmanage;
    public UISprite Uppersprite;
    public UILabel[] Skilltime;
    private GameObject lveffec;
    public static int IsUserClothers;

    /// <summary>
    /// When nonzero, it replaces the saved current role as the role first shown and priced when the
    /// screen opens or on the first click.
    /// </summary>
    public static int roleidtoGuide = 0;
    protected override void Init() {
        base.Init();
        // This writes the shared material, so the render queue change applies to every renderer
        // using that material, not just this one.
        Effectmanage[0].renderer.sharedMaterial.renderQueue = 3011;
        // Paired with the unregister in Dispose.
        UIManager.RegisterUIEventHander(UIEventType.QualityChanged, OnEvent);
    }

    private void OnEvent(UIEventType eventType, object parma) {
        if (eventType == UIEventType.QualityChanged) {
            // Any quality name other than "Low" turns all the effect transforms back on.
            if (parma.ToString() == "Low") {
                for (int i = 0; i < Effectmanage.Length; i++) {
                    Effectmanage[i].active = false;
                }
            } else {
                for (int i = 0; i < Effectmanage.Length; i++) {
                    Effectmanage[i].active = true;
                }
            }
        }
    }
    /// <summary>
    /// Fills each stat slider and its Skilltime label for role ids 1 to 4, choosing the value by
    /// the slider's GameObject name; any other id leaves them unchanged. Ratio values go straight
    /// onto the slider and show as a percent: 0.25 gives a quarter-filled bar and "25%". Time
    /// values are divided by 12 for the slider and show with "S": 6 gives 0.5 and "6S". The getter
    /// behind each slot differs from role to role.
    /// </summary>
    public void RoleProShow(int id, int level) {
        if (id == 1) {
            for (int i = 0; i < rolepro.Length; i++) {
                if (rolepro[i].name == "UI_SelRole_TouchCoin") {
                    rolepro[i].value = RoleAssetmanager.Instance.RoleScoreAddition(1) * 1f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.RoleScoreAddition(1) * 100f).ToString() + "%";
                } if (rolepro[i].name == "UI_SelRole_Magnetic") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetProtectionPro(1) / 12f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.GetProtectionPro(1)).ToString() + "S";
                } if (rolepro[i].name == "UI_SelRole_Protection") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetMagneticPro(1) / 12f;
                    Skilltime[i].text = RoleAssetmanager.Instance.GetMagneticPro(1).ToString() + "S";
                } if (rolepro[i].name == "UI_SelRole_GhostDrug") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetGhostDrugPro(1) / 12f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.GetGhostDrugPro(1)).ToString() + "S";
                }
            }
        }
        if (id == 2) {
            for (int i = 0; i < rolepro.Length; i++) {
                if (rolepro[i].name == "UI_SelRole_TouchCoin") {
                    rolepro[i].value = RoleAssetmanager.Instance.RoleCoinAddition(2) * 1f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.RoleCoinAddition(2) * 100f).ToString() + "%";
                } if (rolepro[i].name == "UI_SelRole_Magnetic") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetProtectionPro(2) / 12f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.GetProtectionPro(2)).ToString() + "S";
                } if (rolepro[i].name == "UI_SelRole_Protection") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetStartAndSpeedPro(2) / 12f;
                    Skilltime[i].text = RoleAssetmanager.Instance.GetStartAndSpeedPro(2).ToString() + "S";
                } if (rolepro[i].name == "UI_SelRole_GhostDrug") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetGhostDrugPro(2) / 12f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.GetGhostDrugPro(2)).ToString() + "S";
                }
            }
        }
        // Role 3 shows percentage stats in both the TouchCoin and Magnetic slots and time stats in
        // the other two.
        if (id == 3) {
            for (int i = 0; i < rolepro.Length; i++) {
                if (rolepro[i].name == "UI_SelRole_TouchCoin") {
                    rolepro[i].value = RoleAssetmanager.Instance.RoleCoinAddition(3) * 1f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.RoleCoinAddition(3) * 100f).ToString() + "%";
                } if (rolepro[i].name == "UI_SelRole_Magnetic") {
                    rolepro[i].value = RoleAssetmanager.Instance.RoleScoreAddition(3) * 1f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.RoleScoreAddition(3) * 100f).ToString() + "%";
                } if (rolepro[i].name == "UI_SelRole_Protection") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetTouchCoinPro(3) / 12f;
                    Skilltime[i].text = RoleAssetmanager.Instance.GetTouchCoinPro(3).ToString() + "S";
                } if (rolepro[i].name == "UI_SelRole_GhostDrug") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetMagneticPro(3) / 12f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.GetMagneticPro(3)).ToString() + "S";
                }
            }
        }
        if (id == 4) {
            for (int i = 0; i < rolepro.Length; i++) {
                if (rolepro[i].name == "UI_SelRole_TouchCoin") {
                    rolepro[i].value = RoleAssetmanager.Instance.RoleCoinAddition(4) * 1f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.RoleCoinAddition(4) * 100f).ToString() + "%";
                } if (rolepro[i].name == "UI_SelRole_Magnetic") {
                    rolepro[i].value = RoleAssetmanager.Instance.RoleScoreAddition(4) * 1f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.RoleScoreAddition(4) * 100f).ToString() + "%";
                } if (rolepro[i].name == "UI_SelRole_Protection") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetStartAndSpeedPro(4) / 12f;
                    Skilltime[i].text = RoleAssetmanager.Instance.GetStartAndSpeedPro(4).ToString() + "S";
                } if (rolepro[i].name == "UI_SelRole_GhostDrug") {
                    rolepro[i].value = RoleAssetmanager.Instance.GetGhostDrugPro(4) / 12f;
                    Skilltime[i].text = (RoleAssetmanager.Instance.GetGhostDrugPro(4)).ToString() + "S";
                }
            }
        }
    }
    /// <summary>
    /// Handles every button on this screen by GameObject name. Linshi is loaded first when unset,
    /// so buttons other than the role buttons act on the guided or saved role.
    /// </summary>
    public override void OnClickEventEntry(GameObject clickedObj) {
        base.OnClickEventEntry(clickedObj);
        if (Linshi == 0) {
            Linshi = roleidtoGuide != 0 ? roleidtoGuide : SaveDataManager.CurrentRoleID;
        }
        // Makes the previewed role the current role, closes this screen, and tells the menu to
        // show its part and the pet.
        if (clickedObj.name == "UI_SelRole_Use") {
            SaveDataManager.CurrentRoleID = Linshi;
            UIManager.Instance.CloseUI("UI_SelRole");
            UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
            UIManager.UIEventNotify(UIEventType.UIMenuPetShow);
        } else if (clickedObj.name == "UI_SelRole_Role1") {
            // Role 1 owns outfits 1 to 7. A worn outfit in that range is previewed; otherwise base
            // model 1 is shown. Role 1 has no unlock price, so the unlock button is hidden.
            if (SaveDataManager.CurUseClothers != 0 && SaveDataManager.CurUseClothers <= 7) {
                UI_Menu_PreShow.Instance.RoleShow(SaveDataManager.CurUseClothers);
            }
            else {
                UI_Menu_PreShow.Instance.RoleShow(1);
            }
            BtnUnlock.gameObject.active = false;
            Linshi = 1;
            if (AudioController.Instance.UIAudio != null) {
                AudioController.Instance.UIAudio.Stop();
            }
            // Stopping the current UI audio first keeps quick role clicks from overlapping their
            // switch sounds; Linshi is passed along with the sound ID.
            AudioController.Instance.Play(SoundID.UI_SwithRole, Linshi);
        } else if (clickedObj.name == "UI_SelRole_Role2") {
            // Role 2 owns outfits 8 to 10: a worn outfit of 9 previews 9, while 12 falls back to
            // 2.
            if (SaveDataManager.CurUseClothers > 7 && SaveDataManager.CurUseClothers <= 10) {
                UI_Menu_PreShow.Instance.RoleShow(SaveDataManager.CurUseClothers);
            }
            else {
                UI_Menu_PreShow.Instance.RoleShow(2);
            }
            Linshi = 2;
            if (AudioController.Instance.UIAudio != null) {
                AudioController.Instance.UIAudio.Stop();
            }
            AudioController.Instance.Play(SoundID.UI_SwithRole, Linshi);
            // A role at level 0 or below is locked. The unlock button then shows a diamond price
            // of 200, and the sprite name set here is what the unlock branch later reads to pick
            // the pay type.
            if (SaveDataManager.JoeLevel <= 0) { BtnUnlock.gameObject.active = true; PaytypeSprite.spriteName = "UI_Menu_Diamond"; UnlockCoin.text = "200"; BtnUnlock.GetComponentInChildren<UISprite>().gameObject.active = true; } else { BtnUnlock.gameObject.active = false; }
        } else if (clickedObj.name == "UI_SelRole_Role3") {
            // Role 3 owns outfits 11 to 13.
            if (SaveDataManager.CurUseClothers > 10 && SaveDataManager.CurUseClothers <= 13) {
                UI_Menu_PreShow.Instance.RoleShow(SaveDataManager.CurUseClothers);
            }
            else {
                UI_Menu_PreShow.Instance.RoleShow(3);
            }
            Linshi = 3;
            if (AudioController.Instance.UIAudio != null) {
                AudioController.Instance.UIAudio.Stop();
            }
            AudioController.Instance.Play(SoundID.UI_SwithRole, Linshi);
            if (SaveDataManager.AiJiLevel <= 0) { BtnUnlock.gameObject.active = true; PaytypeSprite.spriteName = "UI_Menu_Diamond"; UnlockCoin.text = "200"; BtnUnlock.GetComponentInChildren<UISprite>().gameObject.active = true; } else { BtnUnlock.gameObject.active = false; }
        } else if (clickedObj.name == "UI_SelRole_Role4") {
            // Role 4 owns outfits 14 to 16.
            if (SaveDataManager.CurUseClothers > 13 && SaveDataManager.CurUseClothers <= 16) {
                UI_Menu_PreShow.Instance.RoleShow(SaveDataManager.CurUseClothers);
            }
            else {
                UI_Menu_PreShow.Instance.RoleShow(4);
            }
            Linshi = 4;
            if (AudioController.Instance.UIAudio != null) {
                AudioController.Instance.UIAudio.Stop();
            }
            AudioController.Instance.Play(SoundID.UI_SwithRole, Linshi);
            Debuger.Log("~~" + SaveDataManager.YeShouLevel);
            // Same lock check and 200-diamond price as roles 2 and 3.
            if (SaveDataManager.YeShouLevel <= 0) { BtnUnlock.gameObject.active = true; PaytypeSprite.spriteName = "UI_Menu_Diamond"; UnlockCoin.text = "200"; BtnUnlock.GetComponentInChildren<UISprite>().active = true; } else { BtnUnlock.gameObject.active = false; }
        }

        else if (clickedObj.name == "ReturnButton") {
            AudioController.Instance.Play(SoundID.ReturnKey, false, 6);
            // Stopping first means a second return press restarts the close animation instead of
            // running two copies.
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");
            UI_Menu_PreShow.Instance.RoleShow();
        }
        else if (clickedObj.name == "UI_SelRole_BtnLevel") {
            // Roles 2 to 4 can only be levelled once unlocked (level above 0); role 1 needs no
            // unlock. Each accepted click is also reported as an event.
            if (Linshi == 2) {
                if (SaveDataManager.JoeLevel > 0) {
                    RoleLvup();
                    JavaCommunication.Instance.OnTDEvent("点击Joy升级次数", string.Empty);
                } else {
                    UI_TipFrame.ShowTip("人物", "人物未解锁！");
                }
            } else if (Linshi == 3) {
                if (SaveDataManager.AiJiLevel > 0) {
                    RoleLvup();
                    JavaCommunication.Instance.OnTDEvent("点击喵咕酱升级次数", string.Empty);
                } else {
                    UI_TipFrame.ShowTip("人物", "人物未解锁！");
                }
            } else if (Linshi == 4) {
                if (SaveDataManager.YeShouLevel > 0) {
                    RoleLvup();
                    JavaCommunication.Instance.OnTDEvent("点击布鲁斯升级次数", string.Empty);
                } else {
                    UI_TipFrame.ShowTip("人物", "人物未解锁！");
                }
            } else if (Linshi == 1) {
                RoleLvup();
                JavaCommunication.Instance.OnTDEvent("点击Gracia升级次数", string.Empty);
            } else {
            }
        }
        else if (clickedObj.name == "UI_SelRole_Unlock") {
            // The pay type follows the sprite name set by the last role click: coin maps to
            // GameFlow.Pay type 1 and diamond to type 2. The price is parsed from the label text.
            if (PaytypeSprite.spriteName == "UI_Menu_coin") {
                if (GameFlow.Pay(1, int.Parse(UnlockCoin.text)) ) {
                    BtnUnlock.gameObject.active = false;
                }
            } else if (PaytypeSprite.spriteName == "UI_Menu_Diamond") {
                if (GameFlow.Pay(2, int.Parse(UnlockCoin.text))) {
                    BtnUnlock.gameObject.active = false;
                    // Writing level 1 unlocks the role. HasRolecountToTD runs after that write, so
                    // the new role is included in the count.
                    if (Linshi == 2) {
                        SaveDataManager.JoeLevel = 1;
                        HasRolecountToTD();
                        GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.UnLockRole, 1);
                        UI_Statistics.RecordUserFirstTimePayGoods("JOY");
                        JavaCommunication.Instance.OnTDEvent("点击解锁JOY次数", string.Empty);
                    }
                    if (Linshi == 3) {
                        SaveDataManager.AiJiLevel = 1;
                        HasRolecountToTD();
                        GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.UnLockRole, 1);
                        UI_Statistics.RecordUserFirstTimePayGoods("喵咕酱");
                        JavaCommunication.Instance.OnTDEvent("点击解锁喵咕酱次数", string.Empty);
                    }
                    if (Linshi == 4) {
                        SaveDataManager.YeShouLevel = 1;
                        HasRolecountToTD();
                        GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.UnLockRole, 1);
                        UI_Statistics.RecordUserFirstTimePayGoods("布鲁斯");
                        JavaCommunication.Instance.OnTDEvent("点击解锁布鲁斯次数", string.Empty);
                    }
                }
            }
        }
        else if (clickedObj.name == "UI_SelRole_ChangeClother") {
            // Opens the outfit screen; UI_ShowClothers.clo is set from Linshi in the shared tail
            // below, which runs after this branch.
            UIManager.Instance.ShowUI("UI_ShowClothers", null);
            UIManager.Instance.CloseUI("UI_SelRole");
        }
        // Shared tail for every click, including unrecognised buttons: it remembers the previewed
        // role for the outfit screen and refreshes the level panel.
        if (Linshi != 0) {
            UI_ShowClothers.clo = Linshi;
        }
        GetLevelUpCoin(Linshi);
    }

    /// <summary>
    /// Counts owned roles, with role 1 always counted, and reports the total when it is 2, 3 or 4.
    /// Example: JoeLevel 1, AiJiLevel 1, YeShouLevel 0 gives 3.
    /// </summary>
    private void HasRolecountToTD() {
        int count=1;
        if (SaveDataManager.JoeLevel > 0) {
            count++;
        }
        if (SaveDataManager.AiJiLevel > 0) {
            count++;
        }
        if (SaveDataManager.YeShouLevel > 0) {
            count++;
        }
        if (count == 2) {
            JavaCommunication.Instance.OnTDEvent("拥有2名角色玩家", string.Empty);
        } else if (count == 3) {
            JavaCommunication.Instance.OnTDEvent("拥有3名角色玩家", string.Empty);
        } else if (count == 4) {
            JavaCommunication.Instance.OnTDEvent("拥有4名角色玩家", string.Empty);
        }
    }
    /// <summary>
    /// Close animation for the return button. The screen grows to Maxscale in 0.07 s, then shrinks
    /// to Minscale over 0.1 s while fading over 0.15 s. After the shrink it hides this screen,
    /// brings back the menu, settings and coin screens, and resets the scale to one so the next
    /// show starts at normal size.
    /// </summary>
    IEnumerator Changescale() {
        AudioController.Instance.Play(SoundID.UI_Back);
        TweenScale.Begin(gameObject, 0.07f, Maxscale);
        yield return new WaitForSeconds(0.07f);
        TweenScale.Begin(gameObject, 0.1f, Minscale);
        TweenAlpha.Begin(gameObject, 0.15f, 0f);
        yield return new WaitForSeconds(0.1f);
        UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
        Hide();
        UIManager.Instance.ShowUI(typeof(UI_Menu).Name, null, UIManager.UIRootType.Normal);
        UIManager.Instance.ShowUI(typeof(UI_Set).Name, null, UIManager.UIRootType.Normal);
        UIManager.Instance.ShowUI(typeof(UI_Coin).Name, null, UIManager.UIRootType.Normal);
        gameObject.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Levels up the previewed role. IsLevelUp and IsCoin come from the last GetLevelUpCoin run,
    /// while the price is fetched again for Linshi at payment, and nothing changes unless
    /// GameFlow.Pay succeeds. On success it spawns two effects that destroy themselves after 3 s,
    /// raises the level, plays the success sound and notifies the task system with the role id. The
    /// click handler's trailing GetLevelUpCoin then shows the new level and price.
    /// </summary>
    void RoleLvup() {
        if (IsLevelUp == true) {
            if (IsCoin == true) {
                if (GameFlow.Pay(1, GetLevelUpCoin(Linshi))) {
                    // Only the coin path keeps a reference to this effect in lveffec.
                    EffectAssetManager.Instance.CreateEffect("LvUP_shengji", Vector3.zero, o => { lveffec = o; GameObject.Destroy(o, 3f); });
                    EffectAssetManager.Instance.CreateEffect("LV_up_zi", new Vector3(0, 0.7f, 0), p => { p.transform.localEulerAngles = new Vector3(90f, -180f, 0f); GameObject.Destroy(p, 3f); });
                    RoleAssetmanager.Instance.LevelUp(Linshi);
                    AudioController.Instance.Play(SoundID.Success);
                    GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.RoleSelected, Linshi);
                }
            }
            else if (GameFlow.Pay(2, GetLevelUpCoin(Linshi))) {
                EffectAssetManager.Instance.CreateEffect("LvUP_shengji", Vector3.zero, o => { GameObject.Destroy(o, 3f); });
                EffectAssetManager.Instance.CreateEffect("LV_up_zi", new Vector3(0, 0.7f, 0), p => { p.transform.localEulerAngles = new Vector3(90f, -180f, 0f); GameObject.Destroy(p, 3f); });
                RoleAssetmanager.Instance.LevelUp(Linshi);
                AudioController.Instance.Play(SoundID.Success);
                GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.RoleSelected, Linshi);
            }
        } else {
            UI_TipFrame.ShowTip("人物", "等级已达上限！");
        }
    }
    /// <summary>
    /// Shows the coin and settings screens alongside this one and sends false to the menu part; the
    /// Use button and Changescale later send true. The level panel is filled for roleidtoGuide when
    /// it is nonzero, otherwise for the saved role. The unlock button always starts hidden.
    /// </summary>
    protected override void OnShow() {
        base.OnShow();
        StartCoroutine("IntisRole");
        AudioController.Instance.Stop(2);
        UIManager.Instance.ShowUI("UI_Coin", null);
        UIManager.Instance.ShowUI("UI_Set", null);
        UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
        UI_ShowClothers.clo = SaveDataManager.CurrentRoleID;
        if (roleidtoGuide == 0) {
            GetLevelUpCoin(SaveDataManager.CurrentRoleID);
        } else {
            GetLevelUpCoin(roleidtoGuide);
        }
        BtnUnlock.gameObject.active = false;
        // Checks the saved role's toggle and enables only its marker sprite; a saved role outside
        // 1 to 4 selects nothing.
        if (SaveDataManager.CurrentRoleID == 1) {
            Right[0].enabled = true;
            roleshow[0].GetComponent<UIToggle>().isChecked = true;
            for (int i = 0; i < Right.Length; i++) {
                if (i != 0) {
                    Right[i].enabled = false;
                }
            }
        }
        if (SaveDataManager.CurrentRoleID == 2) {
            Right[1].enabled = true;
            roleshow[1].GetComponent<UIToggle>().isChecked = true;
            for (int i = 0; i < Right.Length; i++) {
                if (i != 1) {
                    Right[i].enabled = false;
                }
            }
        }
        if (SaveDataManager.CurrentRoleID == 3) {
            Right[2].enabled = true;
            roleshow[2].GetComponent<UIToggle>().isChecked = true;
            for (int i = 0; i < Right.Length; i++) {
                if (i != 2) {
                    Right[i].enabled = false;
                }
            }
        }
        if (SaveDataManager.CurrentRoleID == 4) {
            Right[3].enabled = true;
            roleshow[3].GetComponent<UIToggle>().isChecked = true;
            for (int i = 0; i < Right.Length; i++) {
                if (i != 3) {
                    Right[i].enabled = false;
                }
            }
        }

    }
    /// <summary>
    /// Waits 0.1 s before showing the role model. For a guided role it previews that role and
    /// switches on the toggle at index roleidtoGuide minus 1, so roleidtoGuide must be 1 to 4.
    /// </summary>
    private IEnumerator IntisRole() {
        yield return new WaitForSeconds(0.1f);
        if (roleidtoGuide == 0) {
            UI_Menu_PreShow.Instance.RoleShow();
        } else {
            UI_Menu_PreShow.Instance.RoleShow(roleidtoGuide);
            roleshow[roleidtoGuide - 1].GetComponent<UIToggle>().value = true;
        }

    }
    /// <summary>
    /// Clearing Linshi makes the next opening start again from the guided or saved role. A pet is
    /// shown again for each of positions 1 to 4 that has a nonzero pet id.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        Linshi = 0;
        for (int i = 1; i <= 4; i++) {
            int id = SaveDataManager.getPetIDInPos(i);
            if (id != 0) {
                UI_Menu_PreShow.Instance.PetShow(id, i, false);
            }
        }
    }
    /// <summary>
    /// Refreshes the level, cap, price and pay-type widgets plus the stat sliders for role currid,
    /// and returns the level-up price. Flags are reset first. Below the cap, pay type 1 shows
    /// coins, and pay type 2 shows diamonds and clears IsCoin. At the cap, IsLevelUp is cleared and
    /// the full-level text and Uppersprite are shown; above it, only IsLevelUp is cleared. Example:
    /// level 3, cap 10, pay type 2, price 50 shows diamonds and "50", then returns 50.
    /// </summary>
    public int GetLevelUpCoin(int currid) {
        // Unity's overloaded equality makes this true for a destroyed component, so a call after
        // the screen is gone returns 0 without touching any widgets.
        if (this == null) return 0;
        IsLevelUp = true;
        IsCoin = true;
        CurrentLevel.text = RoleAssetmanager.Instance.GetRoleLevel(currid).ToString();
        int Level_upper=RoleAssetmanager.Instance.GetLevelUpper(currid);
        LVUpper.text = Level_upper.ToString();
        // The level is compared after a round trip through the label text, so CurrentLevel must
        // hold a plain integer.
        if (int.Parse(CurrentLevel.text.ToString()) < Level_upper) {
            Uppersprite.gameObject.SetActive(false);
            if (RoleAssetmanager.Instance.GetLevelupPaytype(currid) == 1) {
                PayTypeSprite.spriteName = "UI_Menu_coin"; LevelCoin.text = RoleAssetmanager.Instance.GetLevelUpCoin(currid).ToString();
            } else if (RoleAssetmanager.Instance.GetLevelupPaytype(currid) == 2) {
                PayTypeSprite.spriteName = "UI_Menu_Diamond"; LevelCoin.text = RoleAssetmanager.Instance.GetLevelUpCoin(currid).ToString(); IsCoin = false;
            } else {
                UI_TipFrame.ShowTip("系统错误", "位置：UI_selrole的GetLevelUpCoin方法中");
            }
            // Only this branch updates the stored price; at or above the cap the method returns
            // the price stored by an earlier call.
            LevelUpCoinCount = int.Parse(LevelCoin.text);
        } else if (int.Parse(CurrentLevel.text.ToString()) == Level_upper) {
            IsLevelUp = false; LevelCoin.text = "满 级";
            Uppersprite.gameObject.SetActive(true);
        } else { IsLevelUp = false; }
        RoleProShow(currid, (int.Parse(CurrentLevel.text.ToString())));
        return LevelUpCoinCount;
    }
    /// <summary>
    /// Plays the saved role's card TweenPosition forward and every other card's in reverse; a saved
    /// role outside 1 to 4 leaves all cards as they are.
    /// </summary>
    private void DefaultSelRole() {
        if (SaveDataManager.CurrentRoleID == 1) {
            roleshow[0].GetComponent<TweenPosition>().PlayForward();
            for (int i = 0; i < roleshow.Length; i++) {
                if (i != 0) {
                    roleshow[i].GetComponent<TweenPosition>().PlayReverse();
                }
            }
        } else if (SaveDataManager.CurrentRoleID == 2) {
            roleshow[1].GetComponent<TweenPosition>().PlayForward();
            for (int i = 0; i < roleshow.Length; i++) {
                if (i != 1) {
                    roleshow[i].GetComponent<TweenPosition>().PlayReverse();
                }
            }
        } else if (SaveDataManager.CurrentRoleID == 3) {
            roleshow[2].GetComponent<TweenPosition>().PlayForward();
            for (int i = 0; i < roleshow.Length; i++) {
                if (i != 2) {
                    roleshow[i].GetComponent<TweenPosition>().PlayReverse();
                }
            }
        } else if (SaveDataManager.CurrentRoleID == 4) {
            roleshow[3].GetComponent<TweenPosition>().PlayForward();
            for (int i = 0; i < roleshow.Length; i++) {
                if (i != 3) {
                    roleshow[i].GetComponent<TweenPosition>().PlayReverse();
                }
            }
        }
    }
    /// <summary>
    /// Removes the handler added in Init so a disposed screen stops receiving quality changes.
    /// </summary>
    protected override void Dispose() {
        base.Dispose();
        UIManager.UnregisterUIEventHander(UIEventType.QualityChanged, OnEvent);
    }
}
