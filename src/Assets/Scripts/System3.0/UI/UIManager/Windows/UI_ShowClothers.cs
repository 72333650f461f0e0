/*
 * Runs the wardrobe window for one of four roles, chosen by the static clo (1 to 4). Showing the
 * window loads a scene and sets up role-specific data: outfit ids, prices and button sprites. It
 * then previews the role and wires left/right arrows that switch clo and show the window again.
 * The two outfit buttons play a curtain close/open animation and swap the preview while the
 * curtain is shut. Buy and Use write the chosen role and outfit into SaveDataManager; after each
 * of them, BtnControl and ClothersOn recompute which buttons and markers are visible from that
 * saved state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UI_ShowClothers : UIBase
{
    /// <summary>
    /// Index 0 is the role id passed to RoleShow, and index 1 is the outfit id that the second
    /// button previews and sells. OnLoadLevel replaces this default with the set for clo, e.g. {2,
    /// 8, 9} when clo is 2.
    /// </summary>
    int[] clotherid = { 1, 5, 6 };
    /// <summary>
    /// Sprite names per role: index 0 goes to the base-form button and index 1 to the outfit
    /// button.
    /// </summary>
    string[] GraceClo = { "UI_GraceClother", "UI_GraceClother2" };
    string[] JoeClo = { "UI_JoeClother", "UI_JoeClother2" };
    string[] MaonvClo = { "UI_MaonvClother", "UI_MaonvClother2" };
    string[] HurenClo = { "UI_HurenClother", "UI_HurenClother2" };

    /// <summary>
    /// Outfit id currently previewed: 0 for the base form (first button), clotherid[1] after the
    /// second button. Buy, Use and BtnControl all read it.
    /// </summary>
    private int Curselclo;
    public UIButton[] Colthers; //0initialform，1clotherclip
    public GameObject BuyBtn, UseBtn;
    public UILabel CloPrice;
    /// <summary>
    /// Only index 0 is written into CloPrice by ActionPlay; OnLoadLevel overwrites this default
    /// before any button is pressed.
    /// </summary>
    int[] RoleCloPrice = { 50, 100 };
    /// <summary>
    /// Curtain Animation, assigned in IntisRole; ActionPlay dereferences it, so it must be set
    /// before an outfit button is handled.
    /// </summary>
    Animation animation;
    public UISprite Paytype;

    public UISprite ClothersOn1, ClothersOn2;

    /// <summary>
    /// Role whose wardrobe is shown. OnHide resets it to 0, and the shop arrows set it to 1 to 4
    /// before re-showing.
    /// </summary>
    public static int clo = 1;
    /// <summary>
    /// Nonzero puts the window in guide mode: the role-1 set is always shown, Use is always
    /// offered, and BuySucess only raises IsChange.
    /// </summary>
    public static int roleidtoGuide = 0;
    public static bool IsChange = false;
    public UI_Shop_Arrow mShopArrow;

    /// <summary>
    /// Dispatches clicks by object name. Every branch, including an unknown name, ends in
    /// ClothersOn, so the worn-outfit markers always reflect the latest saved state.
    /// </summary>
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "UI_Clothers1Btn")
        {
            StartCoroutine("ActionPlay", 1);
        }
        else if (clickedObj.name == "UI_Clothers2Btn")
        {
            StartCoroutine("ActionPlay", 2);
        }
        else if (clickedObj.name == "UI_BuyBtn")
        {
            // Roles 2, 3 and 4 may only buy when their level in save data is above 0; otherwise
            // only a tip is shown. Any other clo, including 1, skips that check.
            if (clo == 2)
            {
                if (SaveDataManager.JoeLevel > 0)
                {
                    // Short-circuit order matters: Pay is only attempted when the outfit is not
                    // already owned. The charged amount is parsed from the price label, so the
                    // label must hold the number ActionPlay wrote; int.Parse throws on anything
                    // else.
                    if (!SaveDataManager.GethasClothers(Curselclo) &&
                        GameFlow.Pay((int)PayType.Diamond, int.Parse(CloPrice.text)))
                    {
                        // BuySucess must come first: outside guide mode it copies Curselclo into
                        // CurUseClothers, which the next line then marks as owned.
                        BuySucess();
                        SaveDataManager.SetHasClothers(SaveDataManager.CurUseClothers);
                        StartCoroutine(Changeclotherseffect());
                        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetSuitCount, 1);
                        
                        UI_Statistics .RecordUserFirstTimePayGoods("JOY换装");
                        JavaCommunication.Instance.OnTDEvent("点击解锁Joy时装次数", string.Empty);
                    }
                }
                else
                {
                    UI_TipFrame.ShowTip("时装", "你还没有此人物哦~快去购买吧~");
                }
            }
            else if (clo == 3)
            {
                if (SaveDataManager.AiJiLevel > 0)
                {
                    if (!SaveDataManager.GethasClothers(Curselclo) &&
                        GameFlow.Pay((int)PayType.Diamond, int.Parse(CloPrice.text)))
                    {
                        BuySucess();
                        SaveDataManager.SetHasClothers(SaveDataManager.CurUseClothers);
                        StartCoroutine(Changeclotherseffect());
                        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetSuitCount, 1);

                        UI_Statistics .RecordUserFirstTimePayGoods("喵咕酱换装");
                        JavaCommunication.Instance.OnTDEvent("点击解锁喵咕酱时装次数", string.Empty);
                    }
                }
                else
                {
                    UI_TipFrame.ShowTip("时装", "你还没有此人物哦~快去购买吧~");
                }
            }
            else if (clo == 4)
            {
                if (SaveDataManager.YeShouLevel > 0)
                {
                    if (!SaveDataManager.GethasClothers(Curselclo) &&
                        GameFlow.Pay((int)PayType.Diamond, int.Parse(CloPrice.text)))
                    {
                        BuySucess();
                        SaveDataManager.SetHasClothers(SaveDataManager.CurUseClothers);
                        StartCoroutine(Changeclotherseffect());
                        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetSuitCount, 1);

                        UI_Statistics .RecordUserFirstTimePayGoods("布鲁斯换装");
                        JavaCommunication.Instance.OnTDEvent("点击解锁布鲁斯时装次数", string.Empty);
                    }
                }
                else
                {
                    UI_TipFrame.ShowTip("时装", "你还没有此人物哦~快去购买吧~");
                }
            }
            else
            {
                if (!SaveDataManager.GethasClothers(Curselclo) &&
                    GameFlow.Pay((int)PayType.Diamond, int.Parse(CloPrice.text)))
                {
                    BuySucess();
                    SaveDataManager.SetHasClothers(SaveDataManager.CurUseClothers);
                    StartCoroutine(Changeclotherseffect());
                    GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetSuitCount, 1);

                    UI_Statistics .RecordUserFirstTimePayGoods("Gracia换装");
                    JavaCommunication.Instance.OnTDEvent("点击解锁Gracia时装次数", string.Empty);
                }
            }
            // Recomputes Buy/Use visibility after the purchase or refusal, using the same
            // previewed outfit.
            BtnControl(Curselclo);
        }
        else if (clickedObj.name == "UI_UseBtn")
        {
            // Use equips the previewed outfit, or the base form when Curselclo is 0, without
            // paying, behind the same role-level gate as Buy.
            if (clo == 2)
            {
                if (SaveDataManager.JoeLevel > 0)
                {
                    BuySucess();
                }
                else
                {
                    UI_TipFrame.ShowTip("时装", "你还没有此人物哦~快去购买吧~");
                }
            }
            else if (clo == 3)
            {
                if (SaveDataManager.AiJiLevel > 0)
                {
                    BuySucess();
                }
                else
                {
                    UI_TipFrame.ShowTip("时装", "你还没有此人物哦~快去购买吧~");
                }
            }
            else if (clo == 4)
            {
                if (SaveDataManager.YeShouLevel > 0)
                {
                    BuySucess();
                }
                else
                {
                    UI_TipFrame.ShowTip("时装", "你还没有此人物哦~快去购买吧~");
                }
            }
            else
            {
                BuySucess();
            }
            BtnControl(Curselclo);
        }
        else if (clickedObj.name == "ReturnButton")
        {
            AudioController.Instance.Play(GameCommon.SoundID.ReturnKey, false, 6);
            UIManager.Instance.CloseUI(typeof(UI_ShowClothers).Name);
            UIManager.Instance.ShowUI(typeof(UI_SelRole).Name);
        }
        ClothersOn();
    }

    protected override void OnShow()
    {
        base.OnShow();
        AudioController.Instance.Play(GameCommon.SoundID.PullCurtain, false, 2);
        StartCoroutine("OnLoadLevel");
    }
    
    /// <summary>
    /// Shows the role-switch arrows only when more than one of the four roles has a level above 0.
    /// Each arrow walks the role list with wrap-around and reopens the window for the new role.
    /// </summary>
    private void SetUIShopArrow()
    {
        int[] levels = new int[]{
            SaveDataManager.GraceLevel, 
            SaveDataManager.JoeLevel,
            SaveDataManager.AiJiLevel,
            SaveDataManager.YeShouLevel
        };

        bool isShow = levels.Where(x => x > 0).ToArray().Length > 1;
            NGUITools.SetActive(mShopArrow.gameObject, isShow);

        int[] ids = new int[] {
            1, 2, 3, 4
        };
        // index is captured by both lambdas, so repeated presses continue from the last chosen
        // role until OnShow re-registers them.
        int index = clo -1;

        if (isShow)
        {
            mShopArrow.SetEvent(() =>
            {
                while (true)
                {
                    index--;

                    //roll
                    if (index < 0)
                        index = levels.Length - 1;

                    // Accepts any role whose level is not negative. Example: clo 1 gives index 0;
                    // pressing left makes index -1, which wraps to 3, and if the fourth level is 0
                    // or more clo becomes 4.
                    if (levels[index] >= 0)
                    {
                        clo = ids[index];
                        break;
                    }
                }

                // Re-running OnShow reloads the wardrobe scene and rebuilds ids, prices and
                // sprites for the new clo.
                OnShow();
            }, () =>
            {
                while (true)
                {
                    index++;

                    //roll
                    if (index > levels.Length - 1)
                        index = 0;

                    if (levels[index] >= 0)
                    {
                        clo = ids[index];
                        break;
                    }
                }

                OnShow();
            });
        }
    }

    /// <summary>
    /// Plays the outfit-change effect on the object tagged Player, if there is one. It runs
    /// animation "ui_3" for 1.5 seconds, returns to "stand", then shows the success popup with the
    /// outfit button's sprite.
    /// </summary>
    IEnumerator Changeclotherseffect()
    {
        GameObject currole = GameObject.FindGameObjectWithTag("Player");
        if (currole != null)
        {
            Animation ani = currole.GetComponent<Animation>();
            EffectAssetManager.Instance.CreateEffect("huanzhuang", currole.transform, (o) =>
            {
                // The spawned effect object is destroyed 3 seconds after creation.
                Destroy(o, 3);
            });
            ani.CrossFade("ui_3");
            yield return new WaitForSeconds(1.5f);
            ani.CrossFade("stand");
            UI_BuySuccess.ShowStrImg(Colthers[1].normalSprite, "时装购买成功,已使用！");
        }
    }

    void Playroleaudio()
    {
        if (clo == 1)//Gracia's voice underchanged coat
        {
            AudioController.Instance.Play(GameCommon.SoundID.GraceChangeClother, clo, false, 2);
        }
        else if (clo == 2)//Joe's voice underchanged coat
        {
            AudioController.Instance.Play(GameCommon.SoundID.JoeChangeClother, clo, false, 2);
        }
        else if (clo == 3)//wocha's voice underchanged coat
        {
            AudioController.Instance.Play(GameCommon.SoundID.MaonvChangeClother, clo, false, 2);
        }
        else if (clo == 4)//hailuosi's voice underchanged coat
        {
            AudioController.Instance.Play(GameCommon.SoundID.HurenChangeClother, clo, false, 2);
        }
        else
        {
            //Default Gracia's voice underchanged coat
            AudioController.Instance.Play(GameCommon.SoundID.GraceChangeClother, clo, false, 2);
        }
    }

    /// <summary>
    /// Waits for the loading UI, then for the async scene load, so the curtain and preview objects
    /// exist before setup. Role data is then filled in and IntisRole started.
    /// </summary>
    IEnumerator OnLoadLevel()
    {
        yield return CustomerUpdateMono.Instance.StartCoroutine(UI_Loading.Show());
        yield return Application.LoadLevelAsync("UI_huanzhuang");

        UIManager.Instance.CloseUI("UI_Loading");
        UIManager.Instance.ShowUI(typeof(UI_Set).Name);

        // Runs before clotherid is replaced, which works because it reads only clo, the save data
        // and its argument.
        BtnControl(0);

        if (roleidtoGuide == 0)
        {
            if (clo == 2)
            {
                // Outfit ids match the ranges in BtnControl: role 2 owns 8 to 10, role 3 owns 11
                // to 13, role 4 owns 14 to 16.
                clotherid = new int[] { 2, 8, 9 };
                RoleCloPrice = new int[] { 100, 200 };
                Paytype.spriteName = "UI_Menu_Diamond";

                // Loops over Colthers but indexes the two-entry sprite arrays, so Colthers must
                // have at most two buttons.
                for (int i = 0; i < Colthers.Length; i++)
                {
                    Colthers[i].normalSprite = JoeClo[i];
                    Colthers[i].transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                }

                JavaCommunication.Instance.OnTDEvent("点击Joy衣柜次数", string.Empty);
            }
            else if (clo == 3)
            {
                RoleCloPrice = new int[] { 100, 200 };
                clotherid = new int[] { 3, 11, 12 };
                Paytype.spriteName = "UI_Menu_Diamond";

                for (int i = 0; i < Colthers.Length; i++)
                {
                    Colthers[i].normalSprite = MaonvClo[i];
                    Colthers[i].transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                }

                JavaCommunication.Instance.OnTDEvent("点击喵咕酱衣柜次数", string.Empty);
            }
            else if (clo == 4)
            {
                RoleCloPrice = new int[] { 100, 200 };
                clotherid = new int[] { 4, 14, 15 };
                Paytype.spriteName = "UI_Menu_Diamond";

                for (int i = 0; i < Colthers.Length; i++)
                {
                    Colthers[i].normalSprite = HurenClo[i];
                    Colthers[i].transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                }

                JavaCommunication.Instance.OnTDEvent("点击布鲁斯衣柜次数", string.Empty);
            }
            else
            {
                clotherid = new int[] { 1, 5, 6 };
                RoleCloPrice = new int[] { 100, 100 };

                for (int i = 0; i < Colthers.Length; i++)
                {
                    Colthers[i].normalSprite = GraceClo[i];
                    Paytype.spriteName = "UI_Menu_Diamond";
                    Colthers[i].transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                }

                JavaCommunication.Instance.OnTDEvent("点击Gracia衣柜次数", string.Empty);
            }
        }
        else
        {
            // Guide mode always shows the role-1 set whatever clo holds and sends no analytics
            // event.
            clotherid = new int[] { 1, 5, 6 };
            RoleCloPrice = new int[] { 100, 100 };

            for (int i = 0; i < Colthers.Length; i++)
            {
                Colthers[i].normalSprite = GraceClo[i];
                Paytype.spriteName = "UI_Menu_Diamond";
                Colthers[i].transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        StartCoroutine("IntisRole");
        ClothersOn();
    }

    /// <summary>
    /// First marker: the shown role is the current role but not wearing clotherid[1]. Second
    /// marker: it is wearing clotherid[1]. Both are hidden when another role is current. Example:
    /// current role 2 wearing outfit 8 with clotherid {2, 8, 9} shows only the second marker.
    /// </summary>
    void ClothersOn()
    {
        if (clotherid[0] == SaveDataManager.CurrentRoleID && clotherid[1] == SaveDataManager.CurUseClothers)
        {
            ClothersOn1.gameObject.SetActive(false);
            ClothersOn2.gameObject.SetActive(true);
        }
        else if (clotherid[0] == SaveDataManager.CurrentRoleID)
        {
            ClothersOn1.gameObject.SetActive(true);
            ClothersOn2.gameObject.SetActive(false);
        }
        else
        {
            ClothersOn1.gameObject.SetActive(false);
            ClothersOn2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The 0.1 second wait lets the freshly loaded scene objects be found before the curtain is
    /// looked up and the role previewed.
    /// </summary>
    IEnumerator IntisRole()
    {
        yield return new WaitForSeconds(0.1f);
        animation = GameObject.Find("huanzhuang_buliananimation").GetComponent<Animation>();
        UI_Menu_PreShow.Instance.RoleShow(clotherid[0], 1, 16);
        StopCoroutine("IntisRole");

        // The arrows are wired last, after the curtain and preview exist.
        SetUIShopArrow();
    }

    /// <summary>
    /// Clearing clo and loading the role-select scene undoes the wardrobe scene loaded in
    /// OnLoadLevel.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        clo = 0;
        Application.LoadLevel("UI_xuanren");
    }

    /// <summary>
    /// Sets Buy/Use visibility for an outfit id, where 0 means the base form. Unowned outfits show
    /// Buy. Owned outfits show Use unless already worn by the current role. The base form hides
    /// both only when the shown role is current and already in base form.
    /// </summary>
    void BtnControl(int roleid)
    {
        if (roleidtoGuide == 0)
        {
            if (clo == SaveDataManager.CurrentRoleID)
            {
                // True when the current role wears one of its own outfits. Role 1 owns 1 to 7,
                // role 2 owns 8 to 10, role 3 owns 11 to 13, role 4 owns 14 to 16. Example:
                // CurUseClothers 9 with CurrentRoleID 2 passes the second clause.
                if ((SaveDataManager.CurUseClothers != 0 && SaveDataManager.CurUseClothers <= 7 && SaveDataManager.CurrentRoleID == 1) ||
                    (SaveDataManager.CurUseClothers > 7 && SaveDataManager.CurUseClothers <= 10 && SaveDataManager.CurrentRoleID == 2) ||
                     (SaveDataManager.CurUseClothers > 10 && SaveDataManager.CurUseClothers <= 13 && SaveDataManager.CurrentRoleID == 3) ||
                      (SaveDataManager.CurUseClothers > 13 && SaveDataManager.CurUseClothers <= 16 && SaveDataManager.CurrentRoleID == 4)
                    )
                {
                    if (roleid != 0)
                    {
                        if (!SaveDataManager.GethasClothers(roleid))
                        {
                            BuyBtn.active = true;
                            UseBtn.active = false;
                        }
                        else
                        {
                            // The outfit already on the current role needs neither button.
                            if (SaveDataManager.CurUseClothers == roleid)
                            {
                                BuyBtn.active = false;
                                UseBtn.active = false;
                            }
                            else
                            {
                                BuyBtn.active = false;
                                UseBtn.active = true;
                            }
                        }
                    }
                    else
                    {
                        // The current role is in an outfit, so the base form can be switched back
                        // to with Use.
                        BuyBtn.active = false;
                        UseBtn.active = true;
                    }
                }
                else
                {
                    if (roleid != 0)
                    {
                        if (!SaveDataManager.GethasClothers(roleid))
                        {
                            BuyBtn.active = true;
                            UseBtn.active = false;
                        }
                        else
                        {
                            BuyBtn.active = false;
                            UseBtn.active = true;
                        }
                    }
                    else
                    {
                        // The current role is already in its base form, so nothing needs doing.
                        BuyBtn.active = false;
                        UseBtn.active = false;
                    }
                }
            }
            else
            {
                // The shown role is not the current one. Because the id ranges keep each role's
                // outfits apart, the result here is Buy for unowned outfits and Use otherwise.
                if ((SaveDataManager.CurUseClothers != 0 && SaveDataManager.CurUseClothers <= 7 && SaveDataManager.CurrentRoleID == 1) ||
                    (SaveDataManager.CurUseClothers > 7 && SaveDataManager.CurUseClothers <= 10 && SaveDataManager.CurrentRoleID == 2) ||
                     (SaveDataManager.CurUseClothers > 10 && SaveDataManager.CurUseClothers <= 13 && SaveDataManager.CurrentRoleID == 3) ||
                      (SaveDataManager.CurUseClothers > 13 && SaveDataManager.CurUseClothers <= 16 && SaveDataManager.CurrentRoleID == 4)
                    )
                {
                    if (roleid != 0)
                    {
                        if (!SaveDataManager.GethasClothers(roleid))
                        {
                            BuyBtn.active = true;
                            UseBtn.active = false;
                        }
                        else
                        {
                            if (SaveDataManager.CurUseClothers == roleid)
                            {
                                BuyBtn.active = false;
                                UseBtn.active = false;
                            }
                            else
                            {
                                BuyBtn.active = false;
                                UseBtn.active = true;
                            }
                        }
                    }
                    else
                    {
                        BuyBtn.active = false;
                        UseBtn.active = true;
                    }
                }
                else
                {
                    if (roleid != 0)
                    {
                        if (!SaveDataManager.GethasClothers(roleid))
                        {
                            BuyBtn.active = true;
                            UseBtn.active = false;
                        }
                        else
                        {
                            BuyBtn.active = false;
                            UseBtn.active = true;
                        }
                    }
                    else
                    {
                        BuyBtn.active = false;
                        UseBtn.active = true;
                    }
                }
            }
        }
        else
        {
            BuyBtn.active = false;
            UseBtn.active = true;
        }
    }

    /// <summary>
    /// Outside guide mode, makes the shown role current and equips the previewed outfit (0 for base
    /// form). Guide mode only raises IsChange.
    /// </summary>
    void BuySucess()
    {
        if (roleidtoGuide == 0)
        {
            SaveDataManager.CurrentRoleID = clo;
            SaveDataManager.CurUseClothers = Curselclo;
        }
        else
        {
            IsChange = true;
        }
    }

    /// <summary>
    /// Runs when an outfit button is pressed. The curtain closes, the code polls each frame until
    /// the close clip ends, then opens the curtain while swapping the preview, buttons and price.
    /// </summary>
    IEnumerator ActionPlay(int btn)
    {
        // A press while the curtain is already closing is ignored.
        if (animation.IsPlaying("bulian_bihe"))
        {
            yield return null;
        }
        else
        {
            AudioController.Instance.Play(GameCommon.SoundID.PullCurtain, false, 2);
            animation.CrossFade("bulian_bihe");
            while (true)
            {
                if (animation.IsPlaying("bulian_bihe"))
                {
                    yield return null;
                }
                else
                {
                    AudioController.Instance.Play(GameCommon.SoundID.PullCurtain, false, 2);
                    // Button 1 previews the base form and sets Curselclo to 0. Button 2 previews
                    // clotherid[1] with price RoleCloPrice[0].
                    if (btn == 1)
                    {
                        animation.CrossFade("bulian_kai");
                        BtnControl(0);
                        UI_Menu_PreShow.Instance.RoleShow(clotherid[0], 1, 16);
                        Playroleaudio();
                        Curselclo = 0;
                    }
                    else if (btn == 2)
                    {
                        animation.CrossFade("bulian_kai");
                        BtnControl(clotherid[1]);
                        CloPrice.text = RoleCloPrice[0].ToString();
                        UI_Menu_PreShow.Instance.RoleShow(clotherid[1], 1, 16);
                        Curselclo = clotherid[1];
                        Playroleaudio();
                    }
                    break;
                }
            }
        }
    }
}
