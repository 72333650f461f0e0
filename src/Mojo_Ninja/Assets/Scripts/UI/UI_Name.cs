/*
 * Name-entry dialog: ShowName packs a title, a list of suggested names and a result callback into
 * a Hashtable, and OnShow unpacks it. The input starts with a random suggestion, and the random
 * button draws another. The OK button passes the trimmed text to the callback. It closes the
 * dialog only when that text is non-empty and contains no filtered word.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// 用户名称输入控件
/// </summary>
public class UI_Name : UIBase 
{
    #region 参数

    /// <summary>
    /// Keys shared with UI_Name4Sex, which fills the same table to open its own view.
    /// </summary>
    protected static string KEY_TITLE = "title";
    protected static string KEY_SRC = "src";
    protected static string KEY_EVENT_CALLBACK = "eventCallback";
    #endregion

    #region 静态接口

    /// <summary>
    /// 显示名称
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="src">默认的名称</param>
    public static void ShowName(string title,string[] src, Action<string> mBackback)
    {
        Hashtable table = new Hashtable();
        table.Add(KEY_TITLE, title);
        table.Add(KEY_SRC, src);
        table.Add(KEY_EVENT_CALLBACK, mBackback);
        // The UI is looked up by the class name, so the registered view must carry that name.
        UIManager.Instance.ShowUI(typeof(UI_Name).Name, table,UIManager.UIRootType.Normal);
    }

    #endregion

    #region 构造



    #endregion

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

        InitParams();
        // One delegate is added per show; OnHide clears the list so repeated shows do not stack
        // them.
        mInput.onChange.Add(new EventDelegate(OnInputContent));
        mInput.value = GetRandomName(mSrc);
        NGUITools.BringForward(this.gameObject);

    }

    private void InitParams()
    {
        // With no parameter, the title, callback and name list keep their previous values; a
        // parameter that is not a Hashtable throws on the cast.
        if (_parameterExtend != null)
        {
            Hashtable table = (Hashtable)_parameterExtend;
            
            mLabelTitle.text = (string)table[KEY_TITLE];
            
            

            mBackback = (Action<string>)table[KEY_EVENT_CALLBACK];
            mSrc = (string[])table[KEY_SRC];
        }


    }



    /// <summary>
    /// 输入文字回调
    /// </summary>
    private void OnInputContent()
    {
        string name = mInput.value;
    }

    protected override void OnHide()
    {
        base.OnHide();

        Clear();
    }

    protected override void Dispose()
    {
        base.Dispose();
        
    }

    #endregion

    #region ============== private function

    private void Clear()
    {
        mInput.onChange.Clear();
        
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if(clickedObj.name.Equals("ButtonOk"))
        {
            CloseUI();
        }
        else if (clickedObj.name.Equals("ButtonRandom"))
        {
            mInput.value = GetRandomName(mSrc);
        }
    }

    

    protected void CloseUI()
    {
        // The callback always receives the trimmed text, even when it is empty or filtered, so
        // callers must reject such names themselves; the dialog stays open for them.
        string name = mInput.value.Trim();
        if (mBackback != null)
        {
            mBackback(name);
        }

        if (name.Length > 0 && !IsSensitiveTxt(name))
        {
            // UI_Name4Sex is closed too, since the subclass view is registered under its own name.
            UIManager.Instance.CloseUI(typeof(UI_Name4Sex).Name, true);
            UIManager.Instance.CloseUI(typeof(UI_Name).Name, true);
        }
    }


    public static bool IsSensitiveTxt(string txt)
    {
        
        return FiltersFontAssetManager.Instance.IsHasFiltersfont(txt);
    }
    private string GetRandomName(string[] array)
    {
        // A null or empty list yields null.
        if (array == null || array.Length < 1)
        {
            return null;
        }
        // Integer Range excludes the upper bound, so for 30 names the index runs from 0 to 29.
        int data = UnityEngine.Random.Range(0,array.Length);

        return array[data];
    }
    #region ============ 属性

    [SerializeField]
    UIInput mInput;//用户名输入域

    [SerializeField]
    UILabel mLabelTitle;//标题

    //设置回掉
    Action<string> mBackback;

    string[] mSrc;
    #endregion

    #endregion

   
}
