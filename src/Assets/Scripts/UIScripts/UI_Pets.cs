/*
 * Runs the pet care screen. On show it picks the pet and its slot, zooms the 3D main camera in and
 * spawns the selected pet plus the pets in the other two slots. It then fills the name, level and
 * intimacy bars, skill rows and desired food slots from PetAssetManager. The bars and number
 * labels move toward targets set in Writevalue through InvokeRepeating timers. When the level
 * target is exactly 1, LvUp upgrades the pet and starts PetEvolve, which plays an evolution
 * sequence when CanEvolve holds. The static ID and posID carry the chosen pet and slot between
 * showings and into PeteatFood.
 */
using UnityEngine;
using GameCommon;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI_Pets : UIBase
{
    /// <summary>
    /// Particle root whose materials get a render queue in OnShow; PetEvolve hides it for the
    /// length of an evolution and shows it again at the end.
    /// </summary>
    public GameObject Effect_AddFood;
    public UILabel Petname;
    public UILabel ProPetlevel;
    /// <summary>
    /// One toggle per slot, in slot order, because Writevalue switches on entry posID - 1.
    /// </summary>
    public UIToggle[] Petypedefault;
    /// <summary>
    /// Desired-food slots. Writevalue renames each used slot to a food type name, and Eatfood later
    /// finds the clicked slot by that name.
    /// </summary>
    public GameObject[] LevelFood;
    /// <summary>
    /// Parallel to LevelFood; the text holds the required amount of that slot's food and is parsed
    /// back to an int in IsEnoughFood.
    /// </summary>
    public UILabel[] LevelFoodCount;
    public UISprite[] CurpetIcon;
    /// <summary>
    /// Stock labels: entry i shows GetFoodCount(i + 1). Eatfood reads them by fixed index, so Apple
    /// is entry 0 and Prawn is entry 6.
    /// </summary>
    public UILabel[] FootCount;
    /// <summary>
    /// Food buttons whose colliders LVSliderControl turns off while a full level bar is filling;
    /// Insdata and the end of PetEvolve turn them back on.
    /// </summary>
    public GameObject[] havefood;
    public UISlider CurPetLVSlider;
    public UILabel CurPetLVlNum;
    public UISlider CurPetDearSlider;
    public UILabel CurPetDearlNum;
    /// <summary>
    /// Placeholder per slot, indexed by slot number minus one; GetIDinspets shows it when the slot
    /// holds none of the three known pets.
    /// </summary>
    public GameObject[] AddPetIcon;
    public GameObject Levelfonts;
    public GameObject Dearfonts;
    /// <summary>
    /// Slot number 1 to 3 of the shown pet. Because it is static it survives hiding, and GetPetID
    /// searches for a filled slot only while it is 0.
    /// </summary>
    public static int posID = 0;
    /// <summary>
    /// UI camera found in Insdata; a PeteatFood component is kept on it while the screen is open
    /// and removed in OnHide.
    /// </summary>
    private UICamera camera2d;
    /// <summary>
    /// Desired foods from the last Writevalue call made below max level; it keeps that old value at
    /// max level, and CheckLevelFoodsNumber reads it.
    /// </summary>
    private Dictionary<PetFoodData.FoodType, int> fooddi;


    public GameObject PetskillGrid;
    public GameObject[] skillfont;
    /// <summary>
    /// Level bar target, 0.4 + 0.6 * progress rounded to two decimals; a value of exactly 1 marks a
    /// full bar and triggers the upgrade paths.
    /// </summary>
    private float sliderval = 0;
    /// <summary>
    /// Intimacy bar target, computed with the same 0.4 to 1 mapping as the level bar.
    /// </summary>
    private float Dearval = 0;
    /// <summary>
    /// Camera local z and y as moved by the camera timers; -2.2 and 0.45 are the zoomed-out
    /// position, -1.7 and 0.35 the zoomed-in one.
    /// </summary>
    private float cameraPosz = -2.2f;
    private float cameraPosy = 0.45f;

    /// <summary>
    /// The shown pet, found by the "Boss" tag; GetPetobj refreshes it after each respawn.
    /// </summary>
    private GameObject petobj;
    /// <summary>
    /// Extra camera prefab created during the first evolution branch at the main camera's position.
    /// </summary>
    private GameObject camera3dpet;
    public UISprite Mask;

    private Animation _animation;
    private bool IsLVtoEvolve;

    /// <summary>
    /// Scales for the closing animation in Changescale: the window first grows to Maxscale, then
    /// shrinks to Minscale while fading out.
    /// </summary>
    public Vector3 Minscale = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 Maxscale = new Vector3(1.1f, 1.1f, 1.1f);
	
	//升级星星特效
	public GameObject effectjingyan;
	//心动值特效
	public GameObject effectDear;
	//经验条特效
	private GameObject effectJY;
    /// <summary>
    /// Experience effect loaded under effectDear; effectJY is a copy of it placed under
    /// effectjingyan, so one load serves both bars.
    /// </summary>
    private GameObject effectDr;
    public UISlider lvgressobj;
    public GameObject[] NumlvupEffect;
    public bool ISEvolve = false;
    public static bool Iscreateffect = false;
    /// <summary>
    /// Offset of the most recent skill level-up burst, computed in Playeffect from the label height
    /// and the '%' position.
    /// </summary>
    public static Vector3 npos;

    private Shader changecolor;
    private Shader InsColor;

    /// <summary>
    /// Three pet colliders, one active at a time, chosen by evolve level in Writevalue.
    /// </summary>
    public GameObject[] petcollider;
    /// <summary>
    /// Holds the pets of the two slots not on show; GetIDinspets writes at UncurselpetID, and
    /// DesUnselpets destroys them and resets that index.
    /// </summary>
    private GameObject[] UnCurselpet = new GameObject[2];
    private GameObject fruitobj;
    /// <summary>
    /// One anchor per skill row; Playeffect moves it and spawns the level-up burst under it.
    /// </summary>
    public GameObject[] effects;

    /// <summary>
    /// Static id of the shown pet; ids 1, 2 and 3 get their own analytics event and cry in
    /// PetlvUpToTD and PlayLvupAudio.
    /// </summary>
    public static int ID = 0;
    private GameObject maincamera3d;
    public GameObject mUIPetType;
    
    

    /// <summary>
    /// Target for the level number label, equal to progress * 100.
    /// </summary>
    private float MaxNum = 0;
    /// <summary>
    /// Number currently shown on the level label. It counts up by 5 and carries over between
    /// redraws unless it reached 100 or the pet was switched.
    /// </summary>
    private float count = 0;
    /// <summary>
    /// Rotation accumulator for effectjingyan, capped at progress * 44.
    /// </summary>
    private float lvval = 0;
    /// <summary>
    /// Rotation accumulator for effectDear, capped at intimacy * 44.
    /// </summary>
    private float dearval = 0;
    private GameObject UnselPet;
    public GameObject[] PetselPos;
    /// <summary>
    /// Pet id read for the slot GetIDinspets is placing.
    /// </summary>
    private int CurUnselpetID = 0;
    /// <summary>
    /// Next write index into UnCurselpet.
    /// </summary>
    private int UncurselpetID = 0;


    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// The order matters: GetPetID must set ID and posID before Insdata spawns the pet and
    /// Writevalue reads them.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        AudioController.Instance.Play(SoundID.UI_Pets, true, 1);
			
        GetPetID();
        Insdata();
        Writevalue();

        // Sets one render queue on the shared material of every particle renderer under
        // Effect_AddFood, so every object using those materials is affected.
        foreach (ParticleSystem vChild in Effect_AddFood.GetComponentsInChildren<ParticleSystem>())
        {
            vChild.renderer.sharedMaterial.renderQueue = 3666;
        }
    }


    /// <summary>
    /// Repositions the skill grid at once and also flags it to reposition on its next update.
    /// </summary>
    private void GridRefresh()
    {
        PetskillGrid.GetComponent<UIGrid>().Reposition();
        PetskillGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    #region 数据-campercontrol _animation
    /// <summary>
    /// Prepares the scene for the current ID and posID. It starts the camera zoom, resets the food
    /// panels, makes sure PeteatFood exists, spawns the pet and the bar effects, spawns the other
    /// slot pets, asks for a name if needed and restarts PetEvolve.
    /// </summary>
    private void Insdata()
    {
        maincamera3d = GameObject.FindGameObjectWithTag("MainCamera");
        // Both timers run side by side and each cancels itself at its limit. From -2.2, z steps by
        // 0.03 to -1.7 in 17 ticks; y steps by 0.006 from 0.45 to 0.35, also in 17 ticks, so about
        // 0.68 s at 0.04 s per tick.
        InvokeRepeating("CameraControlToin", 0.01f, 0.04f);
        InvokeRepeating("CameraControlToinHeight", 0.01f, 0.04f);

        UIManager.Instance.ShowUI(typeof(UI_Coin).Name, visibleLevel: UIManager.UIRootType.Normal);
        
        // Early in the guide (progress 3 or less), the coin and settings UIs are shown again by
        // name.
        if (SaveDataManager.GuideProgress <= 3)
        {
            UIManager.Instance.ShowUI("UI_Coin", visibleLevel: UIManager.UIRootType.Normal);
            UIManager.Instance.ShowUI("UI_Set", visibleLevel: UIManager.UIRootType.Normal);
        }
        // A zero-length tween sets alpha straight to 1, undoing the fade left by Changescale or by
        // the first evolution branch.
        TweenAlpha.Begin(this.gameObject, 0f, 1f);
        // Turns the food panels' containers back on in case PetEvolve turned them off; the loop
        // below hides every slot until Writevalue shows the ones in use.
        LevelFood[0].transform.parent.parent.gameObject.SetActive(true);
        havefood[0].transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < LevelFood.Length; i++)
        {
            LevelFood[i].gameObject.SetActive(false);
            LevelFoodCount[i].gameObject.SetActive(false);

        }

        camera2d = GameObject.FindObjectOfType<UICamera>();

        // If the component is missing it is added; if it survived, Delsavefood is called on it
        // instead.
        if (camera2d.GetComponent<PeteatFood>() == null)
        {
            camera2d.gameObject.AddComponent<PeteatFood>();
        }
        else
        {
            camera2d.GetComponent<PeteatFood>().Delsavefood();
        }
        


        for (int i = 0; i < havefood.Length; i++)
        {
            havefood[i].GetComponent<BoxCollider>().enabled = true;
        }
        // PeteatFood receives the pet id here, so GetPetID must already have run.
        PeteatFood.PetID = ID;
        UIManager.Instance.CloseUI(typeof(UI_TaskAndAchieve).Name, false);
        UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
        // The current role and pet are removed from the preview before the pet at posID is spawned
        // with the flag set to false.
        UI_Menu_PreShow.Instance.DesCurrentRole();
        UI_Menu_PreShow.Instance.DesCurrentPet();
        UI_Menu_PreShow.Instance.PetShow(ID, posID, false);
        // The pet is looked up by tag right after PetShow, so the code expects the spawn to be
        // findable in the same frame.
        petobj = GameObject.FindGameObjectWithTag("Boss");
        _animation = petobj.GetComponent<Animation>();
		
	    effectjingyan.SetActive(true);
        effectDear.SetActive(true);

        // Destroyed objects compare equal to null in Unity, so after OnHide destroys the pair this
        // runs again on the next show.
        if (effectDr == null)
        {
		// In the callback only the render queue line depends on the child count. The rotation, the
		// copy into effectJY, its zero position and its 360 scale run whenever the effect loads.
		EffectAssetManager.Instance.CreateEffect("UI_jingyan", effectDear.transform.GetChild(0),
			(GameObject o) => {
			effectDr = o;
			if(o.transform.childCount != 0)
				o.transform.GetChild(0).renderer.sharedMaterial.renderQueue = particleRenderQ;
				effectDr.transform.localEulerAngles = new Vector3(90, -180, 0);

                effectJY = Instantiate(effectDr, Vector3.zero, Quaternion.identity) as GameObject;
                effectJY.transform.parent = effectjingyan.transform.GetChild(0);
				effectJY.transform.localPosition = Vector3.zero;
                effectJY.transform.localEulerAngles = new Vector3(90, 0, 0);
                effectJY.transform.localScale = new Vector3(360, 360, 360);

			});
        }
		

        // All add-pet icons are hidden first; GetIDinspets shows the ones for empty slots again.
        for(int i = 0; i< AddPetIcon.Length; i++)
        {
            AddPetIcon[i].SetActive(false);
        }
        InsUnselPets();
        Setpetname();

        // Stopping by name before starting keeps a single PetEvolve running; the string overload
        // is what lets StopCoroutine find it by name.
        StopCoroutine("PetEvolve");
        StartCoroutine("PetEvolve");

        
    }

    /// <summary>
    /// Only when the pet has no stored name does it open UI_Name with a list of suggestions. The
    /// callback shows a tip for sensitive text; otherwise it stores the name and writes it to the
    /// label.
    /// </summary>
    private void Setpetname()
    {
        if (String.IsNullOrEmpty(PetAssetManager.Instance.GetName(ID)))
        {
            string[] petnames = new string[] { "Neo", "Shadow", "Roller", "King", "Sandy", "Don", "Martin", "Mikey", "Winston", "Alex", "米小涛", "小跟班", "随风如云", "柏拉图图", "路人甲", "泷泽", "萱萱", "绯色琉璃", "牛奶糖", "荷包蛋", "肉小瘦", "棉花糖", "向乞丐求面包", "桐少", "南笙几梦", "锅大侠", "战神", "小海绵哟", "倔强的小草", "苍月" };
            UI_Name.ShowName("宠物的名字", petnames, (string x) =>
            {
                if (UI_Name.IsSensitiveTxt(x))
                {
                    UI_TipFrame.ShowTip("提示", "不能包含敏感词汇", 1);
                }
                else if (!String.IsNullOrEmpty(x) && x.Length > 0)
                {
                    PetAssetManager.Instance.NameSetting(ID, x);
                    Petname.text = PetAssetManager.Instance.GetName(ID);
                }
            });

        }
    }

    /// <summary>
    /// Each tick raises z by 0.03 and writes the whole local position using the shared cameraPosy,
    /// so together with the height timer the camera moves on both axes. At -1.7 it clamps and
    /// cancels itself.
    /// </summary>
    private void CameraControlToin()
    {
        if (maincamera3d != null)
        {
            cameraPosz += 0.03f;
            if (cameraPosz >= -1.7f)
            {
                cameraPosz = -1.7f;
                maincamera3d.transform.localPosition = new Vector3(maincamera3d.transform.localPosition.x, cameraPosy, cameraPosz);
                CancelInvoke("CameraControlToin");
            }
            else
            {
                maincamera3d.transform.localPosition = new Vector3(maincamera3d.transform.localPosition.x, cameraPosy, cameraPosz);
            }
        }
    }

    /// <summary>
    /// Lowers y by 0.006 per tick, writing the shared cameraPosz; at 0.35 it clamps and cancels
    /// itself.
    /// </summary>
    private void CameraControlToinHeight()
    {
        if (maincamera3d != null)
        {
            cameraPosy -= 0.006f;
            if (cameraPosy <= 0.35f)
            {
                cameraPosy = 0.35f;
                maincamera3d.transform.localPosition = new Vector3(maincamera3d.transform.localPosition.x, cameraPosy, cameraPosz);
                CancelInvoke("CameraControlToinHeight");
            }
            else
            {
                maincamera3d.transform.localPosition = new Vector3(maincamera3d.transform.localPosition.x, cameraPosy, cameraPosz);
            }
        }
    }

    /// <summary>
    /// Moves z back by 0.03 per tick toward -2.2 and writes y as a fixed 0.45 instead of
    /// cameraPosy; at the limit it clamps and cancels itself.
    /// </summary>
    private void CameraControlToout()
    {
        if (maincamera3d != null)
        {
            cameraPosz -= 0.03f;
            if (cameraPosz <= -2.2f)
            {
                cameraPosz = -2.2f;
                maincamera3d.transform.localPosition = new Vector3(maincamera3d.transform.localPosition.x, 0.45f, cameraPosz);
                CancelInvoke("CameraControlToout");
            }
            else
            {
                maincamera3d.transform.localPosition = new Vector3(maincamera3d.transform.localPosition.x, 0.45f, cameraPosz);
            }
        }
    }

    /// <summary>
    /// Raises cameraPosy by 0.006 per tick back to 0.45 and cancels itself at that value.
    /// </summary>
    private void CameraControlTooutHeight()
    {
        if (maincamera3d != null)
        {
            cameraPosy += 0.006f;
            if (cameraPosy >= 0.45f)
            {
                cameraPosy = 0.45f;
                maincamera3d.transform.localPosition = new Vector3(maincamera3d.transform.localPosition.x, cameraPosy, cameraPosz);
                CancelInvoke("CameraControlTooutHeight");
            }
            else
            {
                maincamera3d.transform.localPosition = new Vector3(maincamera3d.transform.localPosition.x, cameraPosy, cameraPosz);
            }
        }
    }
    #endregion
    #region getpetID

    /// <summary>
    /// Only while posID is 0, it scans slots 1 to 3 and takes the first slot holding a pet id above
    /// 0, for example slot 2 if slot 1 is empty. If no slot holds a pet, ID and posID keep their
    /// values.
    /// </summary>
    private void GetPetID()
    {
        if (posID == 0)
        {

            for (int i = 1; i <= 3; i++)
            {
                if (PetAssetManager.Instance.GetPetIDInPos(i) > 0)
                {
                    ID = PetAssetManager.Instance.GetPetIDInPos(i);
                    posID = i;
                    break;
                }
            }
        }

    }
    #endregion

    /// <summary>
    /// Dispatches on the clicked object's name. UI_Pet_Emotion_Util.DeleteAll runs after every
    /// click, whichever branch was taken.
    /// </summary>
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name == "ReturnButton")
        {
            AudioController.Instance.Play(SoundID.ReturnKey, false, 6);
            if (maincamera3d != null)
            {
                // The zoom-out timers tick every 0.02 s, twice as fast as the zoom-in, so they
                // need about 17 ticks or 0.34 s.
                InvokeRepeating("CameraControlToout", 0.01f, 0.02f);
                InvokeRepeating("CameraControlTooutHeight", 0.01f, 0.02f);
            }
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");
        }
        else if (clickedObj.name == "UI_PetType_Change")
        {
            // The parent's name chooses which pet type the selection window UI_PetsSel opens for.
            if (clickedObj.transform.parent.name == "UI_PetType_Pro")
            {
                UIManager.Instance.ShowUI("UI_PetsSel", "PetType.PropertyAddtion", visibleLevel: UIManager.UIRootType.Normal);
            }
            else if (clickedObj.transform.parent.name == "UI_PetType_Ji")
            {
                UIManager.Instance.ShowUI("UI_PetsSel", "PetType.Mount", visibleLevel: UIManager.UIRootType.Normal);
            }
            else if (clickedObj.transform.parent.name == "UI_PetType_Skill")
            {
                UIManager.Instance.ShowUI("UI_PetsSel", "PetType.Skill", visibleLevel: UIManager.UIRootType.Normal);
            }
            
        }

        else if (clickedObj.name == "UI_PetType_Pro")
        {
            // The slot number equals the int value of the PetType member. An empty slot opens the
            // selection window; a filled one switches to that pet.
            if (PetAssetManager.Instance.GetPetIDInPos((int)PetType.PropertyAddtion) == 0)
            {
                UIManager.Instance.ShowUI("UI_PetsSel", "PetType.PropertyAddtion", visibleLevel: UIManager.UIRootType.Normal);
            }
            else
            {
                ID = PetAssetManager.Instance.GetPetIDInPos((int)PetType.PropertyAddtion);
                posID = (int)PetType.PropertyAddtion;
                // Switching respawns the pet from the slot. It also resets the bar effect
                // rotations and the level counter to 0 so the label counts up from zero for the
                // new pet.
                PetIns(false);
               
                effectjingyan.transform.localEulerAngles = Vector3.zero;
                effectDear.transform.localEulerAngles = Vector3.zero;
                count = 0;
                LvUpSkillItem();
                // The three food names are cleared before Writevalue writes one per desired food
                // by index; this must happen before the redraw.
                PeteatFood.fruit = new string[] { string.Empty, string.Empty, string.Empty };
                Writevalue();
                PeteatFood.SelCollider(ID);
                InsUnselPets();
            }
        }
        else if (clickedObj.name == "UI_PetType_Ji")
        {
            if (PetAssetManager.Instance.GetPetIDInPos((int)PetType.Mount) == 0)
            {
                UIManager.Instance.ShowUI("UI_PetsSel", "PetType.Mount", visibleLevel: UIManager.UIRootType.Normal);
            }

            else
            {
                ID = PetAssetManager.Instance.GetPetIDInPos((int)PetType.Mount);
                posID = (int)PetType.Mount;
                PetIns(false);
               
                effectjingyan.transform.localEulerAngles = Vector3.zero;
                effectDear.transform.localEulerAngles = Vector3.zero;
                count = 0;
                LvUpSkillItem();
                PeteatFood.fruit = new string[] { string.Empty, string.Empty, string.Empty };
                Writevalue();
                PeteatFood.SelCollider(ID);
                InsUnselPets();
            }
        }
        else if (clickedObj.name == "UI_PetType_Skill")
        {
            if (PetAssetManager.Instance.GetPetIDInPos((int)PetType.Skill) == 0)
            {
                UIManager.Instance.ShowUI("UI_PetsSel", "PetType.Skill", visibleLevel: UIManager.UIRootType.Normal);
            }

            else
            {
                ID = PetAssetManager.Instance.GetPetIDInPos((int)PetType.Skill);
                posID = (int)PetType.Skill;
                PetIns(false);
                
                effectjingyan.transform.localEulerAngles = Vector3.zero;
                effectDear.transform.localEulerAngles = Vector3.zero;
                count = 0;
                LvUpSkillItem();
                PeteatFood.fruit = new string[] { string.Empty, string.Empty, string.Empty };
                Writevalue();
                PeteatFood.SelCollider(ID);
                InsUnselPets();
            }
        }
        else if (clickedObj.name.Equals("UI_AddFoodbtn"))
        {
           
            // Opens the shop on its food page and sends a click-count event through
            // JavaCommunication.
            UI_Shop.Show(UI_Shop.UI_Shop2_Type.Food);

            JavaCommunication.Instance.OnTDEvent("点击补充食物次数", string.Empty);
        }
        UI_Pet_Emotion_Util.DeleteAll();
    }

    /// <summary>
    /// Pops the window to Maxscale in 0.07 s, then shrinks and fades it, and hides it 0.17 s after
    /// the start. It then restores the menu UIs and background music. The scale is reset to one for
    /// the next show, while the alpha of 0 is undone by Insdata.
    /// </summary>
    private IEnumerator Changescale()
    {
        AudioController.Instance.Play(SoundID.UI_Back, false, 2);
        TweenScale.Begin(gameObject, 0.07f, Maxscale);
        yield return new WaitForSeconds(0.07f);
        TweenScale.Begin(gameObject, 0.1f, Minscale);
        TweenAlpha.Begin(gameObject, 0.15f, 0);
        yield return new WaitForSeconds(0.1f);
        this.Hide();
        AudioController.Instance.Play(SoundID.Background_UI, true, 1);
        UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
        UIManager.Instance.ShowUI(typeof(UI_Menu).Name, visibleLevel: UIManager.UIRootType.Normal);
        UIManager.Instance.ShowUI(typeof(UI_Set).Name, visibleLevel: UIManager.UIRootType.Normal);
        UIManager.Instance.ShowUI(typeof(UI_Coin).Name, visibleLevel: UIManager.UIRootType.Normal);
        this.gameObject.transform.localScale = Vector3.one;
    }

    
    #region 重绘-自动推送
    /// <summary>
    /// Redraws the whole screen for ID from PetAssetManager. It also starts the bar and number
    /// timers toward fresh targets and checks whether every desired food is done. It runs on show,
    /// on pet switch, after each feeding and after each level-up.
    /// </summary>
    private void Writevalue()
    {
        if (petobj != null)
        {
            PeteatFood.Curpet = petobj;
        }

        Petname.text = PetAssetManager.Instance.GetName(ID);
        if (Petypedefault != null)
        {
            for (int i = 0; i < Petypedefault.Length; i++)
            {
                Petypedefault[i].value = false;
            }
            // Needs posID between 1 and 3, since it indexes the toggle at posID - 1.
            Petypedefault[posID - 1].value = true;
        }
        // Picks one collider by evolve level: below 2 uses index 0, 2 to 4 uses index 1, and 5 or
        // more uses index 2. For example, level 3 uses index 1.
        if (PetAssetManager.Instance.GetEvolveLevel(ID) < 2)
        {
            petcollider[0].SetActive(true);
            for (int i = 0; i < petcollider.Length; i++)
            {
                if (i != 0)
                {
                    petcollider[i].SetActive(false);
                }
            }
        }
        else if (PetAssetManager.Instance.GetEvolveLevel(ID) >= 2 && PetAssetManager.Instance.GetEvolveLevel(ID) < 5)
        {
            petcollider[1].SetActive(true);
            for (int i = 0; i < petcollider.Length; i++)
            {
                if (i != 1)
                {
                    petcollider[i].SetActive(false);
                }
            }
        }
        else if (PetAssetManager.Instance.GetEvolveLevel(ID) >= 5)
        {
            petcollider[2].SetActive(true);
            for (int i = 0; i < petcollider.Length; i++)
            {
                if (i != 2)
                {
                    petcollider[i].SetActive(false);
                }
            }
        }
        for (int i = 0; i < LevelFood.Length; i++)
        {
            LevelFood[i].gameObject.SetActive(false);
        }
        int CurFood = 0, LevelFoodi = 0;
        ProPetlevel.text = PetAssetManager.Instance.GetPetLevel(ID).ToString();
        // Below max level, each desired food in turn takes the next slot. The slot is renamed to
        // the food type, and every child but the first is destroyed. The food model is then loaded
        // by that name from Prefabs/Items and attached, with its count shown. Destroy is deferred
        // to the end of the frame, so the old children still exist during this loop.
        if (PetAssetManager.Instance.GetPetLevel(ID) < PetAssetManager.Instance.GetMaxLevel(ID))
        {
            fooddi = PetAssetManager.Instance.GetDesiredFoods(ID);
            foreach (KeyValuePair<PetFoodData.FoodType, int> pair in fooddi)
            {
                LevelFood[CurFood].gameObject.SetActive(true);
			    LevelFood[CurFood].name = pair.Key.ToString();
                for (int i = 0; i < LevelFood[CurFood].transform.childCount; i++)
                {
                    if (i != 0)
                        Destroy(LevelFood[CurFood].transform.GetChild(i).gameObject);
                }
                fruitobj = NGUITools.AddChild(LevelFood[CurFood], AssetLoader.Instance.LoadAsset(LevelFood[CurFood].name, "Prefabs/Items/") as GameObject);
                fruitobj.transform.localPosition = new Vector3(0, 0, -17);
                fruitobj.transform.localScale = new Vector3(220, 220, 220);
                PeteatFood.fruit[CurFood] = pair.Key.ToString();
                LevelFoodCount[CurFood].gameObject.SetActive(true);
                // LevelFoodi rises in step with CurFood, so the count label and the slot share an
                // index.
                LevelFoodCount[LevelFoodi].text = pair.Value.ToString();

                CurFood = CurFood + 1;
                LevelFoodi = LevelFoodi + 1;
            }
            for (int i = 0; i < fooddi.Count; i++)
            {
                LevelFood[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < LevelFood.Length; i++)
            {
                LevelFood[i].gameObject.SetActive(false);
            }
        }

        // Stock labels are refreshed here, which is also what IsEnoughFood later parses.
        for (int i = 0; i < FootCount.Length; i++)
        {
            FootCount[i].text = PetAssetManager.Instance.GetFoodCount(i+1).ToString();
        }
        // Hides the intimacy effect while the bar sits at or below its 0.4 floor;
        // DearSliderControl makes it active again on its first tick.
        if (CurPetDearSlider.value <= 0.4f)
        {
            effectDear.SetActive(false);
        
        }

        // Example: progress 0.5 gives 0.70. Rounding through "F2" makes the target exactly 1 once
        // progress is at least about 0.992, for example 0.995 gives 0.997, which becomes "1.00",
        // so the equality checks against 1 can match.
        float lvs = 0.6f * PetAssetManager.Instance.GetLevelProgress(ID) + 0.4F;
        sliderval = float.Parse(lvs.ToString("F2"));
        InvokeRepeating("LVSliderControl", 0.01f, 0.1f);
        // LVNumChange counts the label up from its current count toward this percentage.
        MaxNum = PetAssetManager.Instance.GetLevelProgress(ID) * 100;
        InvokeRepeating("LVNumChange", 0.01f, 0.1f);
        float de = 0.6f * PetAssetManager.Instance.GetPetIntimate(ID) + 0.4F;
        Dearval = float.Parse(de.ToString("F2"));
        InvokeRepeating("DearSliderControl", 0.01f, 0.1f);
        // The intimacy number is written at once, without a count-up.
        CurPetDearlNum.text = (PetAssetManager.Instance.GetPetIntimate(ID) * 100).ToString();
        CheckLevelFoodsNumber();

    }

    /// <summary>
    /// Calls PeteatFood.FinishEmotion when no desired food has a remaining amount above 0. An empty
    /// map counts as all fed, and a null map (no redraw below max level yet) skips the check.
    /// </summary>
    void CheckLevelFoodsNumber()
    {
        if (fooddi != null)
        {
            bool havAllfood = true;
            foreach (KeyValuePair<PetFoodData.FoodType, int> pair in fooddi)
            {
                int v = pair.Value;
                if (v > 0)
                {
                    havAllfood = false;
                    break;
                }
            }
           
            if (havAllfood)
            {
                PeteatFood.FinishEmotion();
            }
        }
    }

    /// <summary>
    /// Playeffect must run first: it compares the labels' old text with the new skill strings
    /// before this loop overwrites them. Rows beyond the number of skills are hidden, and non-empty
    /// skills get their text and icon.
    /// </summary>
    private void LvUpSkillItem()
    {
        List<string> skills = PetAssetManager.Instance.GetSkillList(ID);

        Playeffect(skills);
        for (int i = 0; i < skills.Count; i++)
        {
            skillfont[i].SetActive(false);
            if (!string.IsNullOrEmpty(skills[i]))
            {
                skillfont[i].SetActive(true);
                skillfont[i].transform.GetChild(0).GetComponent<UILabel>().text = skills[i];
                skillfont[i].gameObject.GetComponent<UI_PetSkillItem>().SetskillIcon();
            }


        }
        for (int i = 0; i < skillfont.Length; i++)
        {
            if (i >= skills.Count)
            {
                skillfont[i].SetActive(false);
            }
        }
        UIManager.UIEventNotify(UIEventType.Playlveffect, true);
    }

    /// <summary>
    /// Fires a burst on each skill row whose label changed into a new string that shares its prefix
    /// (12 characters for long skills, 2 for short ones). Unchanged rows get nothing.
    /// </summary>
    private void Playeffect(List<string> skills)
    {
        if (skills != null)
        {
           
            for (int i = 0; i < skills.Count; i++)
            {
                if (skills[i].Length > 12)
                {
                    if (skillfont[i].transform.GetChild(0).GetComponent<UILabel>().text == skills[i])
                    {

                    }
                    else 
                    if (skillfont[i].transform.GetChild(0).GetComponent<UILabel>().text.Contains(skills[i].Substring(0, 12)) == true)
                    {
                        // Places the burst below the label and to the right of the '%'. Example:
                        // label height 50 and '%' at index 5 give (60, -30). A '%' at index 0 or
                        // 1, or none at all (IndexOf returns -1), falls back to index 7 here and 3
                        // for short skills.
                        int YY = -(skillfont[i].transform.GetChild(0).GetComponent<UILabel>().height - 20);

                        int index = skills[i].IndexOf("%");
                        if (index <= 1)
                        {
                            index = 7;
                        }
                        int XX = 10 * (index+1);
                        npos = new Vector3(XX, YY, 0);
                        // The burst is parented to the row's anchor and destroyed after 1 s.
                        EffectAssetManager.Instance.CreateEffect("LvUP_boom_xiao", effects[i].transform, o => {

                            Destroy(o, 1f);

                        });

                        effects[i].transform.localPosition = npos;
                    }
                }
                else
                {
                    if (skills[i] != null && skills[i] != string.Empty)
                    {
                        if (skillfont[i].transform.GetChild(0).GetComponent<UILabel>().text == skills[i])
                        {

                        }
                        else if (skillfont[i].transform.GetChild(0).GetComponent<UILabel>().text.Contains(skills[i].Substring(0, 2)))
                        {
                            // In the short-skill branch the label text is updated before
                            // measuring, so the height used is the new text's height.
                            skillfont[i].transform.GetChild(0).GetComponent<UILabel>().text = skills[i];
                            int YY = -(skillfont[i].transform.GetChild(0).GetComponent<UILabel>().height - 20);
                            int index = skills[i].IndexOf("%");
                            if (index <= 1)
                            {
                                index = 3;
                            }
                            int XX = 10 * (index + 1);
                            npos = new Vector3(XX, YY, 0);
                            effects[i].transform.localPosition = npos;
                            EffectAssetManager.Instance.CreateEffect("LvUP_boom_xiao", effects[i].transform, o => {

                                Destroy(o, 1f);

                            });
                          
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every 0.1 s the shown number rises by 5 until it reaches MaxNum, then it clamps and stops.
    /// Example: MaxNum 37 shows 5, 10 … 35, then 37 on the eighth tick. A full 100 resets the count
    /// to 0 for the next level, and a MaxNum of 0 shows 0 and stops at once.
    /// </summary>
    private void LVNumChange()
    {
        if (MaxNum != 0)
        {
            count += 5;
            CurPetLVlNum.text = count.ToString();
            if (count >= MaxNum)
            {
                count = MaxNum;
                CurPetLVlNum.text = count.ToString();
                if (MaxNum >= 100)
                {
                    count = 0;
                }
                CancelInvoke("LVNumChange");
            }
        }
        else
        {
            CurPetLVlNum.text = MaxNum.ToString();
            CancelInvoke("LVNumChange");
        }
    }

    /// <summary>
    /// Runs only when CanEvolve holds, with guide buttons disabled meanwhile. EvolveChoosen selects
    /// one of two sequences. Whether or not an evolution ran, the end re-enables the food
    /// colliders, refreshes the skill rows and shows Effect_AddFood again. It re-enables the
    /// buttons unless guide mode is open.
    /// </summary>
    IEnumerator PetEvolve()
    {
        if (PetAssetManager.Instance.CanEvolve(ID))
        {
            Effect_AddFood.gameObject.SetActive(false);
            ((GameFlow.Instance.GetState((long)GameFlowState.E_GuideMode) as G_GuideMode)).SetAllButtonEnable(false, string.Empty);
            if (PetAssetManager.Instance.EvolveChoosen(ID) == 1)
            {
                // First sequence: the other pets are removed, and the window fades out over 1 s.
                // The food panels, coin, settings and bar effects are hidden, a mask is shown and
                // part of the pet is faded to white.
                DesUnselpets();
                var ta = TweenAlpha.Begin(this.gameObject, 1f, 0f);
                ta.SetOnFinished(() =>
                {
                    Destroy(ta);
                });
                LevelFood[0].transform.parent.parent.gameObject.SetActive(false);
                havefood[0].transform.parent.gameObject.SetActive(false);
                UIManager.Instance.CloseUI("UI_Coin", false);
                UIManager.Instance.CloseUI("UI_Set", false);
                effectjingyan.SetActive(false);
                effectDear.SetActive(false);
                UIManager.Instance.ShowUI("UI_Mask", visibleLevel: UIManager.UIRootType.Normal);
                if (petobj != null)
                {
                    petobj.transform.GetChild(1).gameObject.AddComponent<UnlitTextureColor>().BeginHalf();
                }
                camera3dpet = Instantiate(AssetLoader.Instance.LoadAsset("3DPetEvolve", "Prefabs/")) as GameObject;
                // The 2 s wait and the shakes happen only when the main camera was found;
                // otherwise the sequence goes straight to the sound and effect.
                if (maincamera3d != null)
                {
                    camera3dpet.transform.localPosition = maincamera3d.transform.localPosition;
                    yield return new WaitForSeconds(2.0f);
                    CameraShake.SetShake(camera3dpet, 1f, false, 0.03f, false);
                    CameraShake.SetShake(maincamera3d, 1f, false, 0.03f, false);
                }
                AudioController.Instance.Play(SoundID.PetEvolve, false, 2);
                EffectAssetManager.Instance.CreateEffect("jinhua_02", new Vector3(petobj.transform.position.x, petobj.transform.position.y + 0.3f, petobj.transform.position.z), o =>
                    {
                        EffectAssetManager.Instance.DestroyEffect(o, 4f);
                    });

                yield return new WaitForSeconds(1.2f);
                // The pet is respawned with the flag set to true, and GetPetobj starts polling
                // after 0.1 s. The 1 s wait lets it pick up the new pet before the evolved
                // animation.
                PetIns(Istowhite: true);
                yield return new WaitForSeconds(1f);
                if (petobj != null)
                {
                    petobj.GetComponent<PetFaceControl>().enabled = false;
                    _animation = petobj.GetComponent<Animation>();
                    _animation.CrossFade("evolved");
                    _animation["evolved"].wrapMode = WrapMode.Once;
                    _animation["evolved"].speed = 0.8f;
                    // Waits frame by frame until the single "evolved" play, at 0.8 speed, ends,
                    // then blends back to "stand".
                    while (_animation.IsPlaying("evolved"))
                    {
                        yield return null;
                    }
                    _animation.CrossFade("stand");
                    petobj.GetComponent<PetFaceControl>().enabled = true;
                }

                // This sequence ends by opening UI_SelSkill for the pet. The window, mask and
                // panels stay as they were, and no Evolve call is made here.
                UIManager.Instance.ShowUI("UI_SelSkill", ID, visibleLevel: UIManager.UIRootType.Normal);

                if (PetAssetManager.Instance.GetEvolveLevel(ID) >= (int)PetAssetManager.EvolveLevel.Pet_large)
                {
                    GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.GetFinalShapePet, 1);
                }
            }
            else if (PetAssetManager.Instance.EvolveChoosen(ID) == 2)
            {
                // Second sequence: the same fade and hiding, with the effect parented to the pet
                // at a 0.1 height. After respawning it calls Evolve directly, then restores the
                // mask, the UIs, a 0.5 s fade-in, the other pets and the food panels.
                DesUnselpets();
                var ta = TweenAlpha.Begin(this.gameObject, 1f, 0f);
                ta.SetOnFinished(() =>
                {
                    Destroy(ta);
                });
                LevelFood[0].transform.parent.parent.gameObject.SetActive(false);
                havefood[0].transform.parent.gameObject.SetActive(false);
                UIManager.Instance.ShowUI("UI_Mask", visibleLevel: UIManager.UIRootType.Normal);
                UIManager.Instance.CloseUI("UI_Coin", false);
                UIManager.Instance.CloseUI("UI_Set", false);
                EffectAssetManager.Instance.CreateEffect("jinhua_02", petobj.transform, o =>
                    {
                        o.transform.localPosition = new Vector3(0f, 0.1f, 0f);
                        EffectAssetManager.Instance.DestroyEffect(o, 4f);
                    });
                yield return new WaitForSeconds(1.5f);
                PetIns(Istowhite: true);
                PetAssetManager.Instance.Evolve(ID, 0, 0, true);
                yield return new WaitForSeconds(1.3f);
                if (petobj != null)
                {
                    petobj.GetComponent<PetFaceControl>().enabled = false;
                    _animation = petobj.GetComponent<Animation>();
                    _animation.CrossFade("evolved");
                    _animation["evolved"].wrapMode = WrapMode.Once;
                    _animation["evolved"].speed = 0.8f;
                    while (_animation.IsPlaying("evolved"))
                    {
                        yield return null;
                    }
                    _animation.CrossFade("stand");
                    petobj.GetComponent<PetFaceControl>().enabled = true;
                }
                UIManager.Instance.CloseUI("UI_Mask", false);
                UIManager.Instance.ShowUI("UI_Coin", visibleLevel: UIManager.UIRootType.Normal);
                UIManager.Instance.ShowUI("UI_Set", visibleLevel: UIManager.UIRootType.Normal);
                TweenAlpha.Begin(this.gameObject, 0.5f, 1f); 
                InsUnselPets();
                LevelFood[0].transform.parent.parent.gameObject.SetActive(true);
                havefood[0].transform.parent.gameObject.SetActive(true);
                if (camera3dpet != null)
                {
                    Destroy(camera3dpet);
                }
                if (PetAssetManager.Instance.GetEvolveLevel(ID) >= (int)PetAssetManager.EvolveLevel.Pet_large)
                {
                    GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.GetFinalShapePet, 1);
                }
                yield return new WaitForSeconds(0.5f);
            }
           
        }
        // Reached after either sequence or when no evolution is possible, so it runs on every
        // start of PetEvolve.
        for (int i = 0; i < havefood.Length; i++)
        {
            havefood[i].gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        LvUpSkillItem();
        if (!G_GuideMode.IsOpenGuideMode)
        {
            ((GameFlow.Instance.GetState((long)GameFlowState.E_GuideMode) as G_GuideMode)).SetAllButtonEnable(true, string.Empty);
        }
        Effect_AddFood.gameObject.SetActive(true);

        StopCoroutine("PetEvolve");
     
    }
    
    /// <summary>
    /// With Istowhite true it respawns ID with the flag set to true. Otherwise it respawns whatever
    /// pet id the slot posID holds, with the flag set to false. Either way, GetPetobj then polls
    /// every 0.3 s for the new pet.
    /// </summary>
    private bool PetIns(bool Istowhite = true)
    {
        bool IsCanevolve = false;
        if (Istowhite)
        {
            UI_Menu_PreShow.Instance.DesCurrentPet();
            UI_Menu_PreShow.Instance.PetShow(ID, posID, true);

        }
        else
        {
            int PetID = PetAssetManager.Instance.GetPetIDInPos(posID);
            UI_Menu_PreShow.Instance.DesCurrentPet();
            UI_Menu_PreShow.Instance.PetShow(PetID, posID, false);
        }

        InvokeRepeating("GetPetobj", 0.1f, 0.3f);


        return IsCanevolve;
    }

    /// <summary>
    /// Polls the "Boss" tag until a pet exists. It then hands the pet to PeteatFood, caches its
    /// Animation and stops polling.
    /// </summary>
    private void GetPetobj()
    {
        petobj = GameObject.FindGameObjectWithTag("Boss");
        if (petobj != null)
        {
            PeteatFood.Curpet = petobj;
            _animation = petobj.GetComponent<Animation>();
            CancelInvoke("GetPetobj");
        }
    }
    /// <summary>
    /// Every 0.1 s the bar rises by 0.03 and the rotation by 2.2, capped at progress * 44. Example:
    /// from 0.4 to a 0.7 target takes 10 ticks, and 22 degrees is reached on the same tick. A bar
    /// above a lower target clamps down on its first tick.
    /// </summary>
    private void LVSliderControl()
    {
        effectjingyan.SetActive(true);
        CurPetLVSlider.value += 0.03f;
        lvval += 2.2f;

        if (lvval >= (PetAssetManager.Instance.GetLevelProgress(ID)*44f))
            lvval = (PetAssetManager.Instance.GetLevelProgress(ID) * 44f);

        // While the target is full, the food buttons and guide buttons stay disabled until the
        // level-up path turns them back on.
        if (sliderval == 1)
        {
            for (int i = 0; i < havefood.Length; i++)
            {
                havefood[i].gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            ((GameFlow.Instance.GetState((long)GameFlowState.E_GuideMode) as G_GuideMode)).SetAllButtonEnable(false, string.Empty);
        }
        if (CurPetLVSlider.value >= sliderval)
        {
            CurPetLVSlider.value = sliderval;

            // A full bar resets to the 0.4 floor and clears the rotation. It calls LvUp only while
            // this screen is showing; otherwise OnHide completes the upgrade through Gotolvup.
            if (sliderval == 1)
            {
                lvval = 0f;
                IsLVtoEvolve = true;
                CurPetLVSlider.value = 0.4f;
                if (UIManager.Instance.IsShowing("UI_Pets"))
                {
                    LvUp();
                }
            }
            
            CancelInvoke("LVSliderControl");
        }
      
        // The effect turns clockwise by the rotation past 6 degrees, so it stays still for the
        // first three ticks.
        if (lvval >= 6f)
        {
            effectjingyan.transform.localEulerAngles = new Vector3(0f, 0f, -(lvval - 6f));
        }
    }

    /// <summary>
    /// Upgrades the pet and plays the level-up feedback: the sound coroutine, bursts on the level
    /// label and in the scene, and the "upgrade" clip if the pet has one. At guide progress 3 the
    /// display order of the effects is changed. It starts PetEvolve in case the new level allows
    /// evolution, redraws, which restarts the bar timers from 0.4, and resets the level effect.
    /// </summary>
    private void LvUp()
    {
        if (UIManager.Instance.IsShowing("UI_Pets"))
        {
            StartCoroutine("PlayLvupAudio");
        }
        PetAssetManager.Instance.Upgrade(ID, -1);
        GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.PetSelected, ID);
        EffectAssetManager.Instance.CreateEffect("LvUP_boom_da", ProPetlevel.transform,
            (GameObject o) => {

			Destroy(o,1f);
			
			});
        
        EffectAssetManager.Instance.CreateEffect("LV_up_zi", new Vector3(0,0.7f,0), (GameObject p) =>
            {
                p.transform.localEulerAngles = new Vector3(90, -180, 0);
                if (SaveDataManager.GuideProgress == 3)
                {
                    UIManagerHelper.ChangeDisplayOrder_2D(p, 1);
                }
                Destroy(p, 3f);
        });
        if (_animation != null)
        {
            if (_animation["upgrade"] != null)
            {
                _animation.CrossFade("upgrade");
                StartCoroutine("Playani", "upgrade");
            }
        }
        else
        {
            // When no Animation is cached, the pet is looked up again by tag before trying the
            // clip.
            petobj = GameObject.FindGameObjectWithTag("Boss");
            _animation = petobj.GetComponent<Animation>();
            if (_animation["upgrade"] != null)
            {
                _animation.CrossFade("upgrade");
                StartCoroutine("Playani", "upgrade");
            }
        }
       
			EffectAssetManager.Instance.CreateEffect("LvUP_shengji",Vector3.zero,
			(GameObject o) => {
                if (SaveDataManager.GuideProgress == 3)
                {
                    UIManagerHelper.ChangeDisplayOrder_3D(o, 2);
                }
				Destroy(o,3f);
			});
        StartCoroutine("PetEvolve");
        Writevalue();
        
        effectjingyan.SetActive(false);

        effectjingyan.transform.localEulerAngles = Vector3.zero;

        PetlvUpToTD();
    }

    /// <summary>
    /// Upgrade without effects, used by OnHide when the screen closes while the level target is
    /// still full, so that level-up is applied.
    /// </summary>
    private void Gotolvup()
    {
        PetAssetManager.Instance.Upgrade(ID, -1);
        PetlvUpToTD();
        GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.PetSelected, ID);
    }

    /// <summary>
    /// Sends a per-pet level-up event for ids 1 to 3; other ids send nothing.
    /// </summary>
    private void PetlvUpToTD()
    {
        if (ID == 1)
        {

            JavaCommunication.Instance.OnTDEvent("升级企鹅次数", string.Empty);
        }
        else if (ID == 2)
        {

            JavaCommunication.Instance.OnTDEvent("升级狼次数", string.Empty);
        }
        else if (ID == 3)
        {

            JavaCommunication.Instance.OnTDEvent("升级猫次数", string.Empty);
        }
    }
    /// <summary>
    /// Plays the success sound, then after 1 s the cry that matches the pet id, using the young cry
    /// below evolve level 4 and the adult one from 4. Unknown ids get PenguinShoutnonage.
    /// </summary>
    private IEnumerator PlayLvupAudio()
    {
        AudioController.Instance.Play(SoundID.Success, false, 2);
        yield return new WaitForSeconds(1);
        if (ID == 1)
        {
            if (PetAssetManager.Instance.GetEvolveLevel(ID) < 4)
            {
                AudioController.Instance.Play(SoundID.PenguinShoutnonage, false, 2);
            }
            else
            {
                AudioController.Instance.Play(SoundID.PenguinShoutadult, false, 2);
            }
        }
        else if (ID == 2)
        {
            if (PetAssetManager.Instance.GetEvolveLevel(ID) < 4)
            {
                AudioController.Instance.Play(SoundID.WolfShoutnonage, false, 2);
            }
            else
            {
                AudioController.Instance.Play(SoundID.WolfShoutadult, false, 2);
            }
        }
        else if (ID == 3)
        {
            if (PetAssetManager.Instance.GetEvolveLevel(ID) < 4)
            {
                AudioController.Instance.Play(SoundID.CatShoutnonage, false, 2);
            }
            else
            {
                AudioController.Instance.Play(SoundID.CatShoutadult, false, 2);
            }
        }
        else 
        {
            AudioController.Instance.Play(SoundID.PenguinShoutnonage, false, 2);
        }
        StopCoroutine("PlayLvupAudio");
    }
    /// <summary>
    /// Waits each frame while the pet is missing or the clip is still playing. Then it sets "stand"
    /// to loop and blends into it.
    /// </summary>
    private IEnumerator Playani(string ani)
    {
        
        while (true)
        {
            if (petobj != null)
            {
                if (_animation != null)
                {
                    if (_animation.IsPlaying(ani)) yield return null;
                    else
                    {
                        _animation["stand"].wrapMode = WrapMode.Loop;
                        _animation.CrossFade("stand");
                       
                        break;
                    }
                }
            }
            else
            {
                yield return null;
            }
        }
        StopCoroutine("Playani");
    }
    /// <summary>
    /// Every 0.1 s the bar rises by 0.01 and the rotation by 0.75, capped at intimacy * 44.
    /// Example: intimacy 0.5 gives a 0.7 target reached in 30 ticks (3 s), with the 22 degree cap
    /// reached around the same time. This effect turns the opposite way to the level effect.
    /// </summary>
    private void DearSliderControl()
    {
		effectDear.SetActive(true);
        dearval += 0.75f;
        if (dearval >= (PetAssetManager.Instance.GetPetIntimate(ID)*44))
            dearval = (PetAssetManager.Instance.GetPetIntimate(ID) * 44);
        
		CurPetDearSlider.value += 0.01f;
        
        if (CurPetDearSlider.value >= Dearval)
        {
            CurPetDearSlider.value = Dearval;
            CancelInvoke("DearSliderControl");
        }
        if (dearval >= 6f)
        {
			effectDear.transform.localEulerAngles = new Vector3(0f, 0f, dearval - 6f);
        }
    }
    /// <summary>
    /// Each frame it keeps the level number 0.2 left of effectJY and the intimacy number 0.2 right
    /// of effectDear's first child, both 0.1 higher.
    /// </summary>
    private void FontMove()
    {
			float  zoff = 0.0f;
			if(effectJY != null)
            	Levelfonts.transform.position = new Vector3 (effectJY.transform.position.x - 0.2f, effectJY.transform.position.y + 0.1f, effectJY.transform.position.z + zoff);
			if(effectDear.transform.GetChild(0) != null)
			Dearfonts.transform.position = new Vector3(effectDear.transform.GetChild(0).position.x + 0.2f, effectDear.transform.GetChild(0).position.y + 0.1f, effectDear.transform.GetChild(0).position.z + zoff);
	}
    #endregion

    private void Update()
    {
        FontMove();
    }
    /// <summary>
    /// Leaves the preview pet in place while UI_SelSkill is showing and removes it otherwise. It
    /// removes PeteatFood, the bar effects and the other pets, and applies any pending level-up
    /// through Gotolvup. StopAllCoroutines also ends any running PetEvolve.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        if (!UIManager.Instance.IsShowing("UI_SelSkill"))
        {
            UI_Menu_PreShow.Instance.DesCurrentPet();
        }
        if (camera2d.GetComponent<PeteatFood>() != null)
        {
            Destroy(camera2d.GetComponent<PeteatFood>());
        }
        if (effectJY != null)
        {
			Destroy(effectJY);
			Destroy(effectDr);
		}
      
        DesUnselpets();
        if (sliderval == 1)
        {
            Gotolvup();
        }
        StopAllCoroutines();
    }

    /// <summary>
    /// 宠物食物数量分辨
    /// </summary>
    public void Eatfood(string Curclickfood)
    {

	        // Finds the slot whose name matches the food name and passes its stock label index,
	        // food type and slot index to IsEnoughFood. Names outside the seven listed do nothing.
	        // Writevalue then redraws the counts and checks for completion.
	        for (int i = 0; i < LevelFood.Length; i++)
	        {
	            if (LevelFood[i].name == Curclickfood)
	            {
	                if (LevelFood[i].name == "Apple")
	                {
	                    IsEnoughFood(0, PetFoodData.FoodType.Apple, i);
	                }
	                else if (LevelFood[i].name == "Watermelon")
	                {
	                    IsEnoughFood(1, PetFoodData.FoodType.Watermelon, i);
	                }
	                else if (LevelFood[i].name == "Milk")
	                {
	                    IsEnoughFood(2, PetFoodData.FoodType.Milk, i);
	                }
	                else if (LevelFood[i].name == "Cooky")
	                {
	                    IsEnoughFood(3, PetFoodData.FoodType.Cooky, i);
	                }
                    else if (LevelFood[i].name == "Leaf")
                    {
                        IsEnoughFood(4, PetFoodData.FoodType.Leaf, i);
                    }
                    else if (LevelFood[i].name == "Sardine")
                    {
                        IsEnoughFood(5, PetFoodData.FoodType.Sardine, i);
                    }
                    else if (LevelFood[i].name == "Prawn")
                    {
                        IsEnoughFood(6, PetFoodData.FoodType.Prawn, i);
                    }
	                break;
	            }
	        }
        Curclickfood = null;
        Writevalue();
    }

    /// <summary>
    /// Reads both amounts from the labels. Stock 0 opens a tip that offers the shop. If more is
    /// needed than is held, the stock is set to 0; otherwise it drops by the need. Feed gets the
    /// label's stock value, which still shows the amount from before FoodCountChanged. Example:
    /// need 3 with stock 5 leaves 2 and calls Feed with 5.
    /// </summary>
    private void IsEnoughFood(int i, PetFoodData.FoodType ft, int lvi)
	    {
	        if (int.Parse(FootCount[i].text.ToString()) != 0)
	        {
	            if (int.Parse(LevelFoodCount[lvi].text.ToString()) > int.Parse(FootCount[i].text.ToString()))
	            {
	                    PetAssetManager.Instance.FoodCountChanged(ft, 0,true);
                        PetAssetManager.Instance.Feed(ID, ft, int.Parse(FootCount[i].text.ToString()));
                        GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.PetFeed, ID);
	            }
	            else
	            {
	                int s = int.Parse(FootCount[i].text.ToString()) - int.Parse(LevelFoodCount[lvi].text.ToString());
	                
	                PetAssetManager.Instance.FoodCountChanged(ft,s,true);
                    PetAssetManager.Instance.Feed(ID, ft, int.Parse(FootCount[i].text.ToString()));
                    GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.PetFeed, ID);
                }
                // Marks PeteatFood as fed whenever there was any stock, in either branch.
                PeteatFood.Isenoughfood = true;
	        }
	        else
	        {
	
	            // The tip callback opens the food shop when confirmed and closes the tip in both
	            // cases.
	            UI_TipFrame.ShowTip("喂食", "食物不足，快去购买食物",2, (bool b) => {
	
	                if (b)
	                {
	                    UI_Shop.Show(UI_Shop.UI_Shop2_Type.Food);
	                }
	                UIManager.Instance.CloseUI(typeof(UI_TipFrame).Name, false);
	            });
	        }

	    }
    /// <summary>
    /// Clears the previous pets, then spawns one for each slot other than posID, so two at most,
    /// which matches UnCurselpet's size. A posID outside 1 to 3 spawns nothing.
    /// </summary>
    private void InsUnselPets()
    {
        DesUnselpets();
        if (posID == 1)
        {
            for (int i = 1; i <= 3; i++)
            {
                if (i != 1)
                {
                    GetIDinspets(i);
                }
             
            }
        }
        else if (posID == 2)
        {
            for (int i = 1; i <= 3; i++)
            {
                if (i != 2)
                {
                    GetIDinspets(i);
                }

            }
        }
        else if (posID == 3)
        {
            for (int i = 1; i <= 3; i++)
            {
                if (i != 3)
                {
                    GetIDinspets(i);
                }
         
            }
        }
    }

    /// <summary>
    /// For a Penguin, Wolf or Cat it creates the model and places it with a fixed position and
    /// scale per species and evolve level. The species decides the spot, right for Penguin, centre
    /// for Wolf, left for Cat, whatever the slot. It then stores the pet at the next UnCurselpet
    /// index; any other id shows that slot's add icon.
    /// </summary>
    private void GetIDinspets(int i)
    {
        CurUnselpetID = PetAssetManager.Instance.GetPetIDInPos(i);
        if (CurUnselpetID == (int)PetAssetManager.PetSystemName.Penguin)
        {
            UnselPet = PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(CurUnselpetID), 5, false);
            if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_born)
            {
                UnselPet.transform.position= new Vector3(0.4235429f, -1.182698f, 0f);
                UnselPet.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Baby)
            {
                UnselPet.transform.position = new Vector3(0.4322257f, -1.306802f, 0f);
                UnselPet.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Adolescence)
            {
                UnselPet.transform.position = new Vector3(0.4235429f, -1.182698f, 0f);
                UnselPet.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Adult)
            {
                UnselPet.transform.position = new Vector3(0.4309103f, -1.339259f, 0f);
                UnselPet.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_large)
            {
                UnselPet.transform.position = new Vector3(0.4183918f, -1.623914f, 0f);
                UnselPet.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }
            UnCurselpet[UncurselpetID] = UnselPet;
            UncurselpetID++;
        }
        else if (CurUnselpetID == (int)PetAssetManager.PetSystemName.Wolf)
        {
            UnselPet = PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(CurUnselpetID), 5, false);
            if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_born)
            {
                UnselPet.transform.position = new Vector3(-0.02239931f, -1.14443f, 0f);
                UnselPet.transform.localScale = new Vector3(2f, 2f, 2f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Baby)
            {
                UnselPet.transform.position = new Vector3(-0.01575843f, -1.151022f, 0f);
                UnselPet.transform.localScale = new Vector3(2f, 2f, 2f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Adolescence)
            {
                UnselPet.transform.position = new Vector3(-0.003090207f, -1.236872f, 0f);
                UnselPet.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Adult)
            {
                UnselPet.transform.position = new Vector3(0, -1.246688f, 0f);
                UnselPet.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_large)
            {
                UnselPet.transform.position = new Vector3(0, -1.236855f, 0f);
                UnselPet.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            UnCurselpet[UncurselpetID] = UnselPet;
            UncurselpetID++;
        }
        else if (CurUnselpetID == (int)PetAssetManager.PetSystemName.Cat)
        {
            UnselPet= PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(CurUnselpetID), 5, false);
            if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_born)
            {
                UnselPet.transform.position = new Vector3(-0.4656625f, -1.118532f, 0f);
                UnselPet.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Baby)
            {
                UnselPet.transform.position = new Vector3(-0.4656625f, -1.177957f, 0f);
                UnselPet.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Adolescence)
            {
                UnselPet.transform.position = new Vector3(-0.4656625f, -1.190258f, 0f);
                UnselPet.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_Adult)
            {
                UnselPet.transform.position = new Vector3(-0.4672966f, -1.345977f, 0f);
                UnselPet.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            else if (PetAssetManager.Instance.GetEvolveLevel(CurUnselpetID) == (int)PetAssetManager.EvolveLevel.Pet_large)
            {
                UnselPet.transform.position = new Vector3(-0.4892646f, -1.327549f, 0f);
                UnselPet.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
            }
            UnCurselpet[UncurselpetID] = UnselPet;
            UncurselpetID++;

        }
        else
        {
            AddPetIcon[i - 1].SetActive(true);
        }

    }

    /// <summary>
    /// Destroys both stored pets and resets the write index; the array entries themselves are not
    /// cleared, but destroyed objects compare equal to null.
    /// </summary>
    private void DesUnselpets()
    {
        if (UnCurselpet != null)
        {
            for (int i = 0; i < UnCurselpet.Length; i++)
            {
                Destroy(UnCurselpet[i]);
            }
            UncurselpetID = 0;
        }
    }
}
