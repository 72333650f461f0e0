/*
 * One entry in a pet list. Clicking an owned pet (level not 0) opens the pet detail UI for it.
 * Clicking an unowned one pays through GameFlow, unlocks the pet and asks for a name through
 * UI_Name. The entry also listens for IsShowPetskill to show its skill labels, then raises
 * Playlveffect for the skill items.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UI_PetItem : MonoBehaviour 
{
    public UISprite ShowPet; 
	public UISprite ShowPetPro;
    /// <summary>
    /// Index 1 is the state shown once the pet is owned; Buypet hides every other entry.
    /// </summary>
    public UIButton[] BtnState;
    public UILabel PetLV;
    [HideInInspector]
    public List <string> petskillfont;
   [HideInInspector]
   public int ID;
   [HideInInspector]
   public int PosID;
    public UISprite Buypetforpay;

    public GameObject Petposobj;
    public GameObject bottom;

    public GameObject skillfontgrid;
    public GameObject[] skillfont;
    void Awake()
    {
         
        // Registered once per instance; OnEvent then runs on every IsShowPetskill notification.
        UIManager.RegisterUIEventHander(UIEventType.IsShowPetskill, OnEvent);
    }
	// Use this for initialization
	void Start () {
	}
    void OnEnable()
    {
       
       
     
    }
    void OnDisable()
    {


    }
   
    public void Clickit() 
    {
        AudioController.Instance.Play(GameCommon.SoundID.PressKey, false, (int)GameCommon.SoundPriority.Static);
        if (PetAssetManager.Instance.GetPetLevel(ID) != 0)
        {
            UIManager.Instance.CloseUI("UI_PetsSel", false);

            // Passed through static fields, so they are set before UI_Pets is shown.
            UI_Pets.ID = ID;
            UI_Pets.posID = PosID;
            UIManager.Instance.ShowUI("UI_Pets", null);
        }
        else
        {
            // The pay type comes from the currency sprite's name; any other sprite keeps 2.
            int type = 2;
            if (Buypetforpay.spriteName == "Diamond")
            {
                type = (int)PayType.Diamond;
            }
            else if (Buypetforpay.spriteName == "Coin")
            {
                type = (int)PayType.Coin;
            }
            // The label text is parsed as Pay's second argument; a label that is not a whole
            // number throws.
            if (GameFlow.Pay(type, int.Parse(PetLV.text)))
            {
                BuypetToTD();

                Petposobj.SetActive(false);
                Buypet();

                //系统给一个默认的名字，玩家可以自己给宠物改名
                string[] src = new string[30] { "Neo", "Shadow", "Roller", "King", "Sandy", "Don", "Martin", "Mikey", "Winston", "Alex", "米小涛", "小跟班", "随风如云", "柏拉图图", "路人甲", "泷泽", "萱萱", "绯色琉璃", "牛奶糖", "荷包蛋", "肉小瘦", "棉花糖", "向乞丐求面包", "桐少", "南笙几梦", "锅大侠", "战神", "小海绵哟", "倔强的小草", "苍月" };

                // The callback rejects filtered names itself because UI_Name calls it even for
                // those; they get a tip and the dialog stays open, while empty names do nothing.
                UI_Name.ShowName("宠物的名字", src, (x) => 
                {
                    if (UI_Name.IsSensitiveTxt(x))
                    {
                        UI_TipFrame.ShowTip("提示", "不能包含敏感词汇", 1);
                        return;
                    }
                    if (!string.IsNullOrEmpty(x) && x.Length > 0)
                    {
						PetAssetManager.Instance.NameSetting(this.ID, x);

                        string fileName = PetAssetManager.Instance.GetModel(this.ID);
                        //显示购买界面
                        UI_BuySuccess.ShowGameObject((int)BuyModule.Pet, fileName,()=> 
                        {
                            // Polls petset every 10 s, starting after 0.3 s, until no tip frame is
                            // showing.
                            this.InvokeRepeating("petset", 0.3f, 10f);
                        },"宠物购买成功");

                        
                    }
                });

               //购买宠物数据统计
                RecordStatistics();
            }
        }
	}
    void BuypetToTD()
    {//购买宠物次数
        // Keyed by ID; other IDs send no event.
        if(ID==1)
        {
            JavaCommunication.Instance.OnTDEvent("点击购买企鹅次数");
        }
        else if(ID==2)
        {
            JavaCommunication.Instance.OnTDEvent("点击购买狼次数");
            
        }
        else if(ID==3)
        { 
           
        JavaCommunication.Instance.OnTDEvent("点击购买猫次数");
        }
    }
    void RecordStatistics()//记录第一次购买宠物
    {
        // Keyed by PosID, not ID; other values record nothing.
        if (PosID == 1)
        {
            UI_Statistics.RecordUserFirstTimePayGoods("狼");
        }
        else if (PosID == 2)
        {
            UI_Statistics.RecordUserFirstTimePayGoods("企鹅");
        }
        else if (PosID == 3)
        {
            UI_Statistics.RecordUserFirstTimePayGoods("猫");
        }
    }

	void Buypet()
    {
        Petposobj.SetActive(false);
        // Ownership is later read back through GetPetLevel, so which branch a later click takes
        // depends on this upgrade.
        PetAssetManager.Instance.Upgrade(this.ID,1);
        PetAssetManager.Instance.ChangePet(this.PosID, this.ID);
        BtnState[1].gameObject.SetActive(true);
        for (int i = 0; i < BtnState.Length; i++)
        {
            if (i != 1)
            {
                BtnState[i].gameObject.SetActive(false);

            }
        }
	}
    void petset()
    {
       // Once no tip frame is open, the slot object is shown again and the repeat stops.
       if(!UIManager.Instance.IsShowing(typeof(UI_TipFrame).Name))
       {
           Petposobj.SetActive(true);
           this.CancelInvoke("petset");
       }

    }
    void InsData()
    {
        // Needs skillfont to have at least as many slots as petskillfont has entries. For example,
        // 2 entries and 4 slots show slots 0 and 1 if their text is non-empty, and hide slots 2
        // and 3.
        for (int i = 0; i < this.petskillfont.Count; i++)
        {
            skillfont[i].SetActive(false);
            if (!string.IsNullOrEmpty(petskillfont[i]))
            {
                skillfont[i].gameObject.SetActive(true);
                skillfont[i].transform.GetChild(0).GetComponent<UILabel>().text = petskillfont[i];
            }
        }
        for (int i = 0; i < this.skillfont.Length; i++)
        {
            if (i >= petskillfont.Count)
            {
                skillfont[i].SetActive(false);
            }
        }
        // Lets each UI_PetSkillItem resize its highlight for the new text.
        UIManager.UIEventNotify(UIEventType.Playlveffect, true);

    }
    private void OnEvent(UIEventType eventType, System.Object parma)
    {
        if (eventType == UIEventType.IsShowPetskill && skillfontgrid != null)
        {
            // The parameter must be a bool; true shows skills only for owned pets, false always
            // hides them.
            if ((bool)parma)
            {
                if (PetAssetManager.Instance.GetPetLevel(ID) != 0)
                {
                    skillfontgrid.gameObject.SetActive(true);
                    this.InsData();
                }

            }
            else
            {
                skillfontgrid.gameObject.SetActive(false);
            }
        }
        
    }
	void Update () {
        
    
    }
    
}
