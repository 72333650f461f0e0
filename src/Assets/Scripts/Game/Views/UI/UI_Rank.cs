/*
 * Shows a ranking list in a scroll view and centres it on the local player's row. Both loader
 * components are required on the object and fetched in Init. OnShow adds the pop scale effect,
 * loads rows from the local loader and broadcasts UIMenuPart false. OnHide clears the rows and
 * broadcasts UIMenuPart true. ButtonMe scrolls back to the player's row and ButtonRule opens the
 * rule view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
/// <summary>
/// 排行榜UI模块 0.0.1版本
/// </summary>
[RequireComponent(typeof(UI_Rank_LocalLoader))]
[RequireComponent(typeof(UI_Rank_NetWorkLoader))]
public class UI_Rank : UIBase
{
    [SerializeField]
    public AdvenceListContent scrollContent;

    private UI_Rank_LocalLoader mLocalLoader;

    private UI_Rank_NetWorkLoader mNetWorkLoader;

    /// <summary>
    /// Rows returned by the local loader; Clear empties this same list object on hide.
    /// </summary>
    private List<UI_Rank_ListItem.UI_Rank_ListItemData> mList = null;

    /// <summary>
    /// Index of the player's row in mList; a negative value means nothing is loaded into the scroll
    /// content.
    /// </summary>
    private int mMyIndex;

    public Vector3 Minscale = new Vector3(0.8f,0.8f,0.8f);

    public Vector3 Maxscale = new Vector3(1.1f, 1.1f, 1.1f);
       
    protected override void Init()
    {
        base.Init();
        mLocalLoader = GetComponent<UI_Rank_LocalLoader>();
        mNetWorkLoader  = GetComponent<UI_Rank_NetWorkLoader>();
    }

    protected override void OnShow()
    {
         base.OnShow();
         SetPopEffect();
         LoadData();
         UIManager.UIEventNotify(UIEventType.UIMenuPart, false);
    }

    private void LoadData()
    {
        mList = mLocalLoader.GetDataList();
        mMyIndex = mLocalLoader.GetMyIndex();

        // When the index is negative, the scroll content keeps whatever data it had before.
        if( mMyIndex >= 0)
        {
            // Copied into a List<object> because setData takes that type; the rows are the same
            // objects.
            List<object> lst = new List<object>();
            for (int i = 0,imax = mList.Count; i < imax; i++)
            {
                lst.Add(mList[i]);
            }
            scrollContent.setData(lst);

            // Runs after setData so the new children are the ones reset: each gets unit scale,
            // then the content and the scroll view go back to the origin before centring.
            FixScrollListBug();

            SetCenterMe();

        }
    }

    private void SetPopEffect()
    {
        if (gameObject.GetComponent<UIScaleControl>() == null)
        {
            gameObject.AddComponent<UIScaleControl>();
        }
    }

    private void SetCenterMe()
    {
        // ButtonMe calls this again to return to the player's row.
        scrollContent.index = mMyIndex;
    }

    private void FixScrollListBug()
    {
        for (int i = 0,imax = scrollContent.area.transform.childCount; i < imax; i++)
        {
            scrollContent.area.transform.GetChild(i).transform.localScale = Vector3.one;
        }
        scrollContent.transform.localPosition = Vector3.zero;
        scrollContent.transform.position = Vector3.zero;
        scrollContent.transform.parent.GetComponent<UIScrollView>().ResetPosition();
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

    private void Clear()
    {
        if(mList != null)
        {
            mList.Clear();
        }
        // Pairs with the false notify in OnShow.
        UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
    }


    #region Override Interface function

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name.Equals("ReturnButton"))
        {
            AudioController.Instance.Play(SoundID.ReturnKey, false, 6);
            // Restarted by name so repeated clicks do not overlap; the coroutine ends by calling
            // Hide.
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");
            UIManager.Instance.CloseUI(typeof(UI_Rank).Name, true);
        }
        else if(clickedObj.name.Equals("ButtonMe"))
        {
             SetCenterMe();
        }
        else if(clickedObj.name.Equals("ButtonRule"))
        {

            UIManager.Instance.ShowUI(typeof(UI_Rank_Rule).Name, null, UIManager.UIRootType.Normal);

        }
    }

    #endregion
  IEnumerator  Changescale()
    {
          AudioController.Instance.Play(SoundID.UI_Back, false, 2);
                TweenScale.Begin(gameObject, 0.07f, Maxscale);
        yield return new WaitForSeconds(0.07f);
        TweenScale.Begin(gameObject, 0.1f, Minscale);
        TweenAlpha.Begin(gameObject, 0.15f, 0);

        yield return new WaitForSeconds(0.1f);
        Hide();
    }

}
