/*
 * Shows a reward popup with up to three slots, each made of an icon, an "X"-prefixed count and a
 * name looked up from the icon's sprite name. ShowMsg packs its arguments into a dictionary and
 * hands it to UIManager. OnShow reads the dictionary back from _parameterExtend, stores the
 * callback and fills the slots. A click on BtnOK hides the panel first and then runs the stored
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_BuysuccessToget : UIBase 
{	
	/// <summary>
	/// Rewards, Rewardcount and Rewardname are parallel arrays: index i of each forms one slot, so
	/// SetUIMsg needs them to have the same length.
	/// </summary>
	public UISprite[] Rewards;
    public UILabel[] Rewardcount;
    public UILabel[] Rewardname;

    public UISprite Tipsprite;
    Action mCallback;

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "BtnOK")
        {
           this.Hide();
            if (mCallback != null)
            {
                mCallback();
            }
        }
    }

    /// <summary>
    /// 显示多种物体
    /// </summary>
    /// <param name="Img">图片数组</param>
    /// <param name="Count"> 数量数组</param>
    /// <param name="callback"> 关闭回调 </param>
    /// <param name="Tipname"> 显示图片文字Spriten </param>
    public static void ShowMsg(string[] Img, string[] Count, Action callback = null, string Tipname = "UI_GetRewardFont")
    {
        // Img and Count must each hold at least three entries. Slot n reads the keys "Img"+n and
        // "Count"+n, so a caller leaves a slot unused by passing an empty image name.
        Dictionary<string, object> t = new Dictionary<string, object>();
        t["Img1"] = Img[0];
        t["Img2"] = Img[1];
        t["Img3"] = Img[2];

        t["Count1"] = Count[0];
        t["Count2"] = Count[1];
        t["Count3"] = Count[2];

        t["callback"] = callback;
        t["Tipname"] = Tipname;
        
        UIManager.Instance.ShowUI(typeof(UI_BuysuccessToget).Name, t, UIManager.UIRootType.Top);
    }

    private void SetUIMsg(Dictionary<string, object> dict)
    {
        for (int i = 0; i < Rewards.Length; i++)
        {
            string img = dict["Img" + (i + 1)].ToString();
            // An empty image name hides the whole slot, and the count is read only for slots that
            // are shown.
            if (string.IsNullOrEmpty(img))
            {
                Rewards[i].gameObject.active = false;
                Rewardcount[i].gameObject.active = false;
                Rewardname[i].gameObject.active = false;
            }
            else
            {
                
                Rewards[i].spriteName = img;
                Rewardcount[i].text = "X" + dict["Count" + (i + 1)].ToString();
                Rewardname[i].text = RewardAssetManager.Instance.GetRewardTypeNameForUI(Rewards[i].spriteName);

                Rewards[i].gameObject.active = true;
                Rewardcount[i].gameObject.active = true;
                Rewardname[i].gameObject.active = true;
            }
            Rewards[i].MakePixelPerfect();
        }
        Tipsprite.spriteName = dict["Tipname"].ToString();
        // Slot visibility has just changed, so the parent grid is laid out again to close the gaps
        // left by hidden slots.
        Rewards[0].parent.GetComponent<UIGrid>().Reposition();
        Rewards[0].parent.GetComponent<UIGrid>().repositionNow = true;
    }

    protected override void OnShow()
    {
        base.OnShow();
        Dictionary<string, object> t = (Dictionary<string, object>)_parameterExtend;
        mCallback = (Action)t["callback"];
        SetUIMsg(t);

        AudioController.Instance.Play(GameCommon.SoundID.ShowProps, false, 2);
    }

    protected override void OnHide()
    {
        base.OnHide();
    
    }
}
