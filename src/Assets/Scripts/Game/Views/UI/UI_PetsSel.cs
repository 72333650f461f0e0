/*
 * Builds a selection grid of pets for one pet category chosen by the extended show parameter. On
 * show it closes the UI_Pets view, opens the coin view, maps the parameter to a PetType, a label
 * sprite name and a position id, then rebuilds the grid. Each pet ID gets one UI_PetItem showing
 * its model and either its level with a team button or a locked state with a price. One extra item
 * with no pet closes the grid. The return button swaps the two views back, and the show button
 * toggles a flag that is broadcast to listeners.
 */
using GameCommon;
using System.Collections.Generic;
using UnityEngine;

public class UI_PetsSel : UIBase
{
    /// <summary>
    /// Label sprite names, picked by InsData: index 0 for Mount, 1 for Skill, 2 for
    /// PropertyAddtion.
    /// </summary>
    private string[] pettypename = new string[] { "UI_PetsSel_Ji", "UI_PetsSel_Skill", "UI_PetsSel_Pro" };

    private PetType pt;

    public GameObject PetGrid;

    private GameObject petitemobj;

    private string pettype;

    /// <summary>
    /// Position id 1, 2 or 3 matching pt; each item gets it as PosID, and GetPetState uses it to
    /// pick the button to show.
    /// </summary>
    private int ptid;

    /// <summary>
    /// Reset to false on every show, so the first click on UI_ShowProBtn always broadcasts true.
    /// </summary>
    private bool IsShowPetskill;

    /// <summary>
    /// Holds only the model created last in SetPetDescript, which is the one OnHide destroys.
    /// </summary>
    private GameObject showpet;

    #region Override Interface

    protected override void Init()
    {
        base.Init();
        // Prefab loaded once here and cloned for every grid item, including the trailing extra
        // item.
        petitemobj = AssetLoader.Instance.LoadPreAsset("UI_PetItem");
    }

    protected override void OnShow()
    {
        base.OnShow();
        IsShowPetskill = false;
        UIManager.Instance.CloseUI("UI_Pets", false);
        UIManager.Instance.ShowUI(typeof(UI_Coin).Name, null, UIManager.UIRootType.Normal);
        // InsData must run first: SetPetDescript reads pt, pettype and ptid.
        InsData();
        SetPetDescript();
    }

    #endregion Override Interface

    //初始化ptype状态
    private void InsData()
    {
        // If the parameter is null or matches none of the three strings, pt, pettype and ptid keep
        // whatever they held before.
        if (_parameterExtend != null)
        {
            if (_parameterExtend == "PetType.Mount")
            {
                pt = PetType.Mount;
                pettype = pettypename[0];
                ptid = 1;
            }
            else if (_parameterExtend == "PetType.Skill")
            {
                pt = PetType.Skill;
                pettype = pettypename[1];
                ptid = 2;
            }
            else if (_parameterExtend == "PetType.PropertyAddtion")
            {
                pt = PetType.PropertyAddtion;
                pettype = pettypename[2];
                ptid = 3;
            }
        }
    }

    //设置精灵信息
    private void SetPetDescript()
    {
        //如果已经初始化则摧毁
        for (int i = 0; i < PetGrid.transform.GetChildCount(); i++)
        {
            // Destroy is deferred to the end of the frame, so the child count and indices stay
            // stable while this loop runs.
            GameObject.Destroy(PetGrid.transform.GetChild(i).gameObject);
        }

        //获取精灵数据
        List<int> PetIDS = PetAssetManager.Instance.GetDataIDS(pt);
        for (int i = 0; i < PetIDS.Count; i++)
        {
            UI_PetItem item = NGUITools.AddChild(PetGrid, petitemobj).GetComponent<UI_PetItem>();
            // Every button state starts hidden; exactly one is turned on below, depending on level
            // and team state.
            foreach (var VARIABLE in item.BtnState)
            {
                VARIABLE.gameObject.SetActive(false);
            }
            item.ID = PetIDS[i];
            item.PosID = ptid;
            //显示模型
            showpet = PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(item.ID), 5, false);
            showpet.transform.parent = item.Petposobj.transform;
            showpet.transform.localPosition = Vector3.zero;
            item.ShowPetPro.spriteName = pettype;
            int Petlevel = PetAssetManager.Instance.GetPetLevel(PetIDS[i]);
            // A level above zero counts as unlocked; zero or less takes the locked branch and
            // shows a price.
            if (Petlevel > 0)
            {
                //如果是上阵就显示上阵替补下阵显示下阵
                if (PetAssetManager.Instance.GetPetState(ptid, PetIDS[i]))
                {
                    // BtnState index 2 when GetPetState reports the pet as on this position, index
                    // 1 otherwise; index 0 is used only for locked pets.
                    item.BtnState[2].gameObject.SetActive(true);
                }
                else
                {

                    item.BtnState[1].gameObject.SetActive(true);
                }
                //显示等级
                item.PetLV.text = "LV" + Petlevel.ToString();
                //隐藏购买金额
                item.Buypetforpay.gameObject.SetActive(false);
            }
            //有未解锁的精灵
            else
            {
                //显示未解锁状态
                item.BtnState[0].gameObject.SetActive(true);
                //获取价格
                KeyValuePair<PetFoodData.CostType, int> pric = PetAssetManager.Instance.GetCostPrice(item.ID);
                // Only Diamond and Coin set the currency icon; any other cost type leaves the
                // prefab's sprite name as it is.
                if (pric.Key == PetFoodData.CostType.Diamond)
                {
                    item.Buypetforpay.spriteName = "Diamond";
                }
                else if (pric.Key == PetFoodData.CostType.Coin)
                {
                    item.Buypetforpay.spriteName = "Coin";
                }
                // For a locked pet the level label is reused to show the price amount.
                item.PetLV.text = pric.Value.ToString();
            }
            // The skill list is attached only when the level is not zero.
            if (PetAssetManager.Instance.GetPetLevel(PetIDS[i])!=0)
            {
                item.petskillfont = PetAssetManager.Instance.GetSkillList(PetIDS[i]);
            }
           
        }

        //创建最后一个特殊的一个Gridhu的sprite
        UI_PetItem LastItem = NGUITools.AddChild(PetGrid, petitemobj).GetComponent<UI_PetItem>();
        // Trailing item: no pet model, no buttons and no base, only the category label and the
        // ShowPet sprite.
        foreach (var VARIABLE in LastItem.BtnState)
        {
            VARIABLE.gameObject.SetActive(false);
        }
        //隐藏精灵底座
        LastItem.bottom.SetActive(false);
        //显示字体
        LastItem.ShowPetPro.spriteName = pettype;
        //显示最后的一个sprite
        LastItem.ShowPet.gameObject.SetActive(true);
        //刷新Grid
        PetGrid.GetComponent<UIGrid>().Reposition();
        // Reposition lays the children out now; repositionNow makes the grid lay them out again on
        // its next update, once the destroyed children are gone.
        PetGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    //按钮控制类（除关闭以外）
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "ReturnButton")
        {
            AudioController.Instance.Play(SoundID.ReturnKey, false, 6);
            // Closes this view and reopens UI_Pets, the reverse of what OnShow does.
            UIManager.Instance.CloseUI("UI_PetsSel",false);
            UIManager.Instance.ShowUI("UI_Pets", null, UIManager.UIRootType.Normal);
        }
        //点击显示精灵加成属性
        else if (clickedObj.name == "UI_ShowProBtn")
        {
            // Flips the flag and broadcasts the new value through UIEventType.IsShowPetskill.
            if (IsShowPetskill)
            {
                IsShowPetskill = false;
                UIManager.UIEventNotify(UIEventType.IsShowPetskill, false);
            }
            else
            {
                IsShowPetskill = true;
                UIManager.UIEventNotify(UIEventType.IsShowPetskill, true);
            }
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Only the last created model is destroyed here; the grid items themselves stay until the
        // next SetPetDescript clears PetGrid.
        if (showpet != null)
        {
            GameObject.Destroy(showpet);
        }
    }
}
