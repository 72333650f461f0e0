/*
 * Shows a modal tip with a title, content and either one or two buttons. ShowTip stores the button
 * mode in a static flag and passes title, content and callback through a dictionary to UIManager;
 * OnShow reads them back and picks the button layout. A Yes or No click hands true or false to the
 * callback, or just hides the frame when there is none.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameCommon;

public class UI_TipFrame : UIBase
{
    public GameObject OneBtnObj;
    public GameObject TwoBtnObj;
    public UILabel Content;
    public UILabel ContenToAbout;
    public UILabel Tiptext;
    public UISprite btnNo;
    public UISprite btnyes;
    
    private Action<bool> _callback;
    /// <summary>
    /// Static, so a Btncount other than 1 or 2 keeps the mode from the previous call.
    /// </summary>
    private static bool IsOneBtn = true;
    private string defbtnno = "未标题-1";

    public static void ShowTip(string tip, string content,int Btncount = 1,Action<bool> callback=null)
    {
        if (Btncount == 1)
        {
            IsOneBtn = true;
        }
        else if (Btncount == 2)
        {
            IsOneBtn = false;
        }
        Dictionary<string,object> dict = new Dictionary<string, object>();
        dict["tip"] = tip;
        dict["content"] = content;
        dict["callback"] = callback;
        UIManager.Instance.ShowUI(typeof(UI_TipFrame).Name,dict,UIManager.UIRootType.Top);
       
    }


    protected override void OnShow()
    {
        base.OnShow();
        Dictionary<string, object> dict = (Dictionary<string, object>)_parameterExtend;
        Tiptext.text = dict["tip"].ToString(); 
        // A null callback is stored as null, which makes both buttons simply hide the frame.
        _callback = (Action<bool>)dict["callback"];
        Setshowlabel(dict);
        if (IsOneBtn)
        {

            TwoBtnObj.SetActive(false);
            OneBtnObj.SetActive(true);
        }
        else if(!IsOneBtn)
        {
            TwoBtnObj.SetActive(true);
            OneBtnObj.SetActive(false);
            // During the first guide step in guide mode, the Yes button gets the SkipBtn sprite
            // and No takes the sprite Yes had before.
            if (SaveDataManager.GuideProgress == 1 && GameFlow.Instance.CurrentState == (long)GameFlowState.E_GuideMode)
            {
                defbtnno = btnyes.spriteName;
                btnyes.spriteName = "SkipBtn";
            }
            btnNo.spriteName = defbtnno;
        }
        
    }

    private void Setshowlabel(Dictionary<string,object > dict)
    {
        // While UI_Quality is open, content without the quit-game text goes to the alternate
        // label.
        if (UIManager.Instance.IsShowing(typeof(UI_Quality).Name) && !dict["content"].ToString().Contains("退出游戏"))
        {
            ContenToAbout.text = dict["content"].ToString();
            Content.gameObject.SetActive(false);
            ContenToAbout.gameObject.SetActive(true);
        }
        else
        {
            Content.text = dict["content"].ToString();

            Content.gameObject.SetActive(true);
            ContenToAbout.gameObject.SetActive(false);
        }
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if(clickedObj.name == "UI_TipFrame_BtnYes")
        {
            // With a callback the frame stays open; the callback decides whether to hide it.
            if(_callback!=null)
            {
				_callback(true);
            }
            else
            {
                Hide();
            }
        }
        else if(clickedObj.name == "UI_TipFrame_BtnNo")
        {
            if(_callback!=null)
            {
                _callback(false);
            }
            else
            {
                Hide();
            }
        }

        else if (clickedObj.name == "UI_TipFrame_BtnKnow")
        {
            UI_GiftSend.IsContinue = true;
            Hide();
        }
    }
}
