/*
 * Lays out one list item per data entry, stacked downward cellHeight apart. Item objects are
 * reused across setData calls, and spare ones are hidden rather than destroyed. setData hands each
 * entry and its index to the item's BaseListItem. The index setter moves the content so the chosen
 * entry sits at the top, then tells each item in use that the list has stopped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 滚动列表的内容：挂在 UIScrollView 下，按数据生成列表项（BaseListItem），竖直排列
/// 列表项复用，数据少了多余的项隐藏
/// </summary>
public class AdvenceListContent : MonoBehaviour
{
    #region Inspect
    /// <summary>
    /// 列表项的父节点（没有指定时就是自己）
    /// </summary>
    public GameObject area;

    /// <summary>
    /// 列表项模板，身上挂 BaseListItem 的子类
    /// </summary>
    public GameObject item;

    /// <summary>
    /// 每一项的高度
    /// </summary>
    public float cellHeight = 80f;
    #endregion

    private List<GameObject> mItems = new List<GameObject>();
    private List<object> mDatas = new List<object>();
    private int mIndex;

    void Awake()
    {
        // Without an assigned parent, items are created under this object itself.
        if (area == null)
        {
            area = gameObject;
        }
    }

    /// <summary>
    /// 设置列表数据，每个数据一项
    /// </summary>
    public void setData(List<object> datas)
    {
        mDatas = datas != null ? datas : new List<object>();
        if (item == null)
        {
            Debuger.LogWarning("AdvenceListContent: 没有列表项模板 " + name);
            return;
        }

        for (int i = 0; i < mDatas.Count; i++)
        {
            GameObject go;
            if (i < mItems.Count)
            {
                go = mItems[i];
            }
            else
            {
                go = NGUITools.AddChild(area, item);
                mItems.Add(go);
            }
            go.name = i.ToString();
            go.SetActive(true);
            // Item i sits at y = -cellHeight·i. For example, with the default 80 the third item (i
            // = 2) sits at -160.
            go.transform.localPosition = new Vector3(0f, -cellHeight * i, 0f);

            BaseListItem listItem = go.GetComponent<BaseListItem>();
            if (listItem != null)
            {
                listItem.OnSetItemData(i, mDatas[i]);
            }
        }
        // Surplus items stay in mItems for later reuse. For example, with 5 made and 3 entries,
        // items 3 and 4 are hidden.
        for (int i = mDatas.Count; i < mItems.Count; i++)
        {
            mItems[i].SetActive(false);
        }
    }

    /// <summary>
    /// 定位到第 index 项（移到列表顶端），定位后列表停止
    /// </summary>
    public int index
    {
        get { return mIndex; }
        set
        {
            // The value is clamped to the data range, or to 0 when there is no data. For example,
            // index 7 with 5 entries becomes 4, and the content moves up to y = 320 at 80 per
            // cell.
            mIndex = Mathf.Clamp(value, 0, Mathf.Max(0, mDatas.Count - 1));
            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(pos.x, cellHeight * mIndex, pos.z);
            OnStoped();
        }
    }

    private void OnStoped()
    {
        // Only items that currently show data are told, not hidden spares.
        for (int i = 0; i < mDatas.Count && i < mItems.Count; i++)
        {
            BaseListItem listItem = mItems[i].GetComponent<BaseListItem>();
            if (listItem != null)
            {
                listItem.OnStopedList();
            }
        }
    }
}
