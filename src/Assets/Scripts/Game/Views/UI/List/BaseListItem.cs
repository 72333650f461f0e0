using UnityEngine;

/// <summary>
/// 列表（AdvenceListContent）中的一项，子类重写显示数据
/// </summary>
public class BaseListItem : MonoBehaviour
{
    /// <summary>
    /// 设置这一项显示的数据
    /// </summary>
    /// <param name="index">在列表中的序号</param>
    /// <param name="obj">数据</param>
    public virtual void OnSetItemData(int index, object obj)
    {
    }

    /// <summary>
    /// 列表停止滚动
    /// </summary>
    public virtual void OnStopedList()
    {
    }
}
