/*
 * Popup that announces a purchase or reward. Each static Show method packs its arguments into a
 * Hashtable under the KEY_ constants and opens the panel through UIManager. OnShow reads the table
 * back from _parameterExtend and shows either a sprite icon, optionally from another atlas, or a
 * 3D item, effect or pet built from a name, with a count or free text below it. Clicking the
 * confirm button removes the built object, asks the currency panels to refresh, runs the caller's
 * callback and plays a short scale-and-fade before closing. OnHide restores the atlas and the
 * particle render queues changed on show.
 */
using UnityEngine;
using System.Collections;
using System;
public class UI_BuySuccess : UIBase
{
    #region Key
    const int mParticleLayer = 3017;

    private static string KEY_IMG_ICON = "Img_Icon";
    private static string KEY_IMG_UIATLAS = "Img_UIAtlas";
    private static string KEY_COUNT = "Count";
    private static string KEY_OBJ_NAME = "Obj_Name";
    private static string KEY_STRCOUNT = "Strcount";
    private static string KEY_CALLBACK = "CallBack";
    #endregion

    #region ShowImg
    /// <summary>
    /// Shows the icon from the given atlas on the Top root; the atlas is swapped onto Thing and put
    /// back in Reset.
    /// </summary>
    public static void ShowImg(string imgIcon, int count, UIAtlas mAtlas, Action callback = null)
    {
        Hashtable t = new Hashtable();
        t.Add(KEY_IMG_ICON, imgIcon);
        t.Add(KEY_COUNT, count);
        t.Add(KEY_IMG_UIATLAS, mAtlas);
        t.Add(KEY_CALLBACK, callback);
        UIManager.Instance.ShowUI(typeof(UI_BuySuccess).Name, t, UIManager.UIRootType.Top);
    }

    public static void ShowImg(string imgIcon, int count, Action callback = null)
    {
        Hashtable t = new Hashtable();
        t.Add(KEY_IMG_ICON, imgIcon);
        t.Add(KEY_COUNT, count);
        t.Add(KEY_CALLBACK, callback);
        UIManager.Instance.ShowUI(typeof(UI_BuySuccess).Name, t, UIManager.UIRootType.Top);
    }
    #endregion

    #region GameObjShow
    /// <summary>
    /// Adds no icon key, so OnShow takes the object branch; a non-null Strcount replaces the
    /// numeric count.
    /// </summary>
    public static void ShowGameObject(int count, string objname, Action callback = null, string Strcount = null)
    {
        Hashtable t = new Hashtable();
        t.Add(KEY_COUNT, count);
        t.Add(KEY_OBJ_NAME, objname);
        t.Add(KEY_CALLBACK, callback);
        t.Add(KEY_STRCOUNT, Strcount);
        UIManager.Instance.ShowUI(typeof(UI_BuySuccess).Name, t, UIManager.UIRootType.Normal);
    }
    #endregion

    #region StrImg
    /// <summary>
    /// Passes no count, so OnShow relies on Strcount being non-null to take the text branch.
    /// </summary>
    public static void ShowStrImg(string imgIcon, string Strcount, Action callback = null)
    {
        Hashtable t = new Hashtable();
        t.Add(KEY_IMG_ICON, imgIcon);
        t.Add(KEY_STRCOUNT, Strcount);
        t.Add(KEY_CALLBACK, callback);
        UIManager.Instance.ShowUI(typeof(UI_BuySuccess).Name, t, UIManager.UIRootType.Normal);
    }
    #endregion

    /// <summary>
    /// Targets for Changescale: the panel first grows to Maxscale, then shrinks to Minscale while
    /// fading out.
    /// </summary>
    public Vector3 Minscale = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 Maxscale = new Vector3(1.1f, 1.1f, 1.1f);

    #region BaseSetting
    public UISprite Thing;

    public UILabel ThingNum;

    public GameObject[] ParicalLihua;

    public UILabel ThingDescript;

    public UISprite Tipspritename;

    /// <summary>
    /// mTempAtlas keeps the atlas Thing had before a custom atlas was applied; mDefaultAtlas is
    /// captured once, in Init.
    /// </summary>
    UIAtlas mTempAtlas;
    UIAtlas mDefaultAtlas;
    Action mCallback;

    public UILabel ThingName;

    #endregion

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name == "UI_BuySucRightBtn")
        {
            // The built object may come from either asset manager, so removal goes through
            // EffectAssetManager first and falls back to a plain Destroy if that throws.
            if (mTempObj != null)
            {
                try
                {
                    EffectAssetManager.Instance.DestroyEffect(mTempObj);
                }
                catch (Exception)
                {
                    Destroy(mTempObj);
                }
            }
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);

            // Restarting by name stops any close animation already running, so a repeated click
            // does not run two at once.
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");

            if (mCallback != null)
            {
                // The callback runs right away, before the close animation finishes.
                mCallback();
            }
        }
    }
    /// <summary>
    /// Timing: the panel scales up for 0.07 s, then shrinks over 0.1 s while fading over 0.15 s. It
    /// closes 0.17 s after the click, before the fade has fully run.
    /// </summary>
    IEnumerator Changescale()
    {
        AudioController.Instance.Play(GameCommon.SoundID.UI_Back, false, 2);
        TweenScale.Begin(gameObject, 0.07f, Maxscale);
        yield return new WaitForSeconds(0.07f);
        TweenScale.Begin(gameObject, 0.1f, Minscale);
        TweenAlpha.Begin(gameObject, 0.15f, 0f);
        yield return new WaitForSeconds(0.1f);
        UIManager.Instance.CloseUI("UI_BuySuccess");

    }
    protected override void Init()
    {
        base.Init();
        mDefaultAtlas = Thing.atlas;
    }

    protected override void OnShow()
    {
        base.OnShow();
        SetPop();
        // One header sprite is used while UI_Shop or UI_GiftSend is showing, and another
        // otherwise.
        if (UIManager.Instance.IsShowing(typeof(UI_Shop).Name) || UIManager.Instance.IsShowing(typeof(UI_GiftSend).Name))
        {
            Tipspritename.spriteName = "UI_BuyScuFont";
        }
        else
        {


            Tipspritename.spriteName = "UI_GetRewardFont";
        }

        if (_parameterExtend != null)
        {
            Invoke("PlaySound", 0.1f);
            SetRenderQueue();
            SetBloodInUICoin(false);
            Hashtable t = (Hashtable)_parameterExtend;
            mCallback = (Action)t[KEY_CALLBACK];
            SetStrCount(t);

            // The key order sets precedence: an object name wins over an atlas, and an icon
            // without an atlas uses the default atlas.
            if (t.ContainsKey(KEY_OBJ_NAME))
            {
                //设备图片
                SetObj((string)t[KEY_OBJ_NAME]);
            }
            else if (t.ContainsKey(KEY_IMG_UIATLAS))
            {
                SetIcon((string)t[KEY_IMG_ICON], (UIAtlas)t[KEY_IMG_UIATLAS]);
            }
            else
            {
                SetIcon((string)t[KEY_IMG_ICON]);
            }
        }
    }
    private void SetPop()
    {
        if (this.gameObject.GetComponent<UIScaleControl>() == null)
        {
            this.gameObject.AddComponent<UIScaleControl>();

        }
    }
    private void SetStrCount(Hashtable table)
    {
        // A text count wins when its key is present and non-null. Otherwise Count is parsed from
        // its string form and shown as, for example, X5.
        if (table.ContainsKey(KEY_STRCOUNT) && table[KEY_STRCOUNT] != null)
        {
            ThingNum.gameObject.SetActive(false);
            ThingDescript.gameObject.SetActive(true);
            SetStrNum(table[KEY_STRCOUNT].ToString());
        }
        else
        {
            ThingNum.gameObject.SetActive(true);
            ThingDescript.gameObject.SetActive(false);
            SetNum(int.Parse(table[KEY_COUNT].ToString()));
        }
    }
    void PlaySound()
    {
        AudioController.Instance.Play(GameCommon.SoundID.ShowProps, false, 2);
    }
    GameObject mTempObj;
    GameObject pet;
    /// <summary> 设置物体图片 /// </summary>
    private void SetObj(string objName)
    {
        Thing.spriteName = null;
        // Names whose first three characters are "pet" become a pet model, so the name must be at
        // least three characters long for Substring.
        if (objName.Substring(0,3) != "pet")
        {
            if (IsModel(objName))
            {
                mTempObj = InteractAssetManager.Instance.CreateItem(objName, Vector3.zero);
                SetConfig(mTempObj);
            }
            else
            {
                // Effects arrive through a callback, so mTempObj is set only once creation
                // completes, and their particles are then moved to render queue 3020.
                EffectAssetManager.Instance.CreateEffect(objName, Vector3.zero, delegate(GameObject x)
                {
                    SetConfig(x);
                    SetParticeDepth(x, 3020);
                    mTempObj = x;
                });
            }
        }
        else
        {
            pet = PetAssetManager.CreatPet(objName, 5);
            pet.transform.localPosition = new Vector3(0, -0.1f, -0.4f);
        }
    }
    bool IsModel(string objName)
    {
        return InteractAssetManager.Instance.ContainsKey(objName);
    }
    /// <summary>
    /// Puts the built object in the icon's place: same parent and local position, no rotation, and
    /// a uniform scale of 360.
    /// </summary>
    void SetConfig(GameObject obj)
    {
        obj.transform.parent = Thing.transform.parent;
        obj.transform.localPosition = Thing.transform.localPosition;
        obj.transform.rotation = Quaternion.identity;
        obj.transform.localScale = new Vector3(360, 360, 360);
    }
    void SetParticeDepth(GameObject obj, int renderqueue)
    {
        // Recurses depth-first through every descendant; the ParticleSystem on the root object
        // itself is not touched.
        for (int i = 0, max = obj.transform.childCount; i < max; i++)
        {
            GameObject child = obj.transform.GetChild(i).gameObject;
            ParticleSystem ps = child.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.renderer.material.renderQueue = renderqueue;
            }
            SetParticeDepth(child, renderqueue);
        }
    }
    void SetNum(int count)
    {
        ThingNum.text = "X" + count.ToString();
    }
    void SetStrNum(string Strcount)
    {
        ThingDescript.text = Strcount;
    }

    void SetIcon(string iconName, UIAtlas mAtlas = null)
    {
        if (mAtlas != null)
        {
            // Only the atlas in use before the swap is kept, so that Reset can put it back on
            // hide.
            mTempAtlas = Thing.atlas;
            Thing.atlas = mAtlas;
        }
        else
        {
            Thing.atlas = mDefaultAtlas;
        }
        Thing.spriteName = iconName;

        Thing.MakePixelPerfect();
    }

    void SetRenderQueue()
    {
        // Only the direct children of the first ParicalLihua entry are changed: to particleRenderQ
        // here, and back to 3000 in Reset.
        for (int i = 0; i < ParicalLihua[0].transform.childCount; i++)
        {
            ParicalLihua[0].transform.GetChild(i).renderer.material.renderQueue = particleRenderQ;
        }
    }
    private void SetBloodInUICoin(bool isShow)
    {
        UIBase ui = UIManager.Instance.GetUI(typeof(UI_Coin).Name);
        if (ui != null)
        {
            UI_Coin UICoin = ui as UI_Coin;
        }
    }
    protected override void OnHide()
    {
        base.OnHide();
        // A pet is a separate object from mTempObj, so it is destroyed only here, when the panel
        // hides.
        if (pet != null)
            Destroy(pet);
        Reset();
        SetBloodInUICoin(true);
    }

    void Reset()
    {
        if (mTempAtlas != null)
        {
            Thing.atlas = mTempAtlas;
        }
        else
        {
            Thing.atlas = mDefaultAtlas;
        }
        for (int i = 0; i < ParicalLihua[0].transform.childCount; i++)
        {
            ParicalLihua[0].transform.GetChild(i).renderer.material.renderQueue = 3000;
        }
    }


}
