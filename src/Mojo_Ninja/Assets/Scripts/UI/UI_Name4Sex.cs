/*
 * Name dialog variant that also needs a gender choice before closing. It reuses UI_Name's table
 * keys, input handling and CloseUI. It adds three flags: whether a choice counts as made, which
 * gender was picked, and whether to send the choice as a tracking event after closing.
 */
using System;
using UnityEngine;
using System.Collections;

public class UI_Name4Sex : UI_Name 
{
    /// <summary>
    /// 显示名称
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="src">默认的名称</param>
    public static void ShowName(string title, string[] src, Action<string> mBackback)
    {
        Hashtable table = new Hashtable();
        table.Add(UI_Name.KEY_TITLE, title);
        table.Add(UI_Name.KEY_SRC, src);
        table.Add(UI_Name.KEY_EVENT_CALLBACK, mBackback);
        UIManager.Instance.ShowUI(typeof(UI_Name4Sex).Name, table, UIManager.UIRootType.Normal);
    }

    #region ============== override

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        base.Init();
    }

    protected override void OnShow()
    {
        base.OnShow();
        
        // Reset on every show so a previous choice does not carry over.
        mIsSelected = mIsTalkingData = false;
    }

    protected override void OnHide()
    {
        base.OnHide();
        
    }

    protected override void Dispose()
    {
        base.Dispose();

        
    }

    #endregion

    #region ============== private function

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        // The base handles ButtonOk and ButtonRandom first, so those still work in this view.
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name.Equals("0_Sprite_Btn_Man"))
        {
            mIsSelected = mIsTalkingData = true;
            mIsMan = true;
        }
        else if (clickedObj.name.Equals("1_Sprite_Btn_WoMan"))
        {
            mIsSelected = mIsTalkingData = true;
            mIsMan = false;
        }
        else if (clickedObj.name.Equals("ButtonClose"))
        {
            if (mIsSelected)
            {
                CloseUI();

                // The event is sent after CloseUI even when the name was rejected and the dialog
                // stayed open.
                if (mIsTalkingData)
                {
                    JavaCommunication.Instance.OnTDEvent(mIsMan ? "选择男性玩家" : "选择女性玩家");
                }
            }
            else
            {
                // After this warning the next close goes through without an event, using the last
                // mIsMan value (false if no gender was ever picked).
                UI_TipFrame.ShowTip("提示", "请选择性别", 1);

                mIsSelected = true;
                mIsTalkingData = false;
            }
        }
    }

    private bool mIsSelected;
    private bool mIsMan;
    private bool mIsTalkingData;
    #endregion
}
