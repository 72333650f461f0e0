/*
 * A ranking view that, after the base show, moves the list area left by half of the scroll panel's
 * clipRange.w plus 18 units, keeping its y and z.
 */
using UnityEngine;

public class UI_Rank_Loading : UI_Rank
{
    /// <summary>
    ///加载相关的类------》将排行榜模块的数据，MVC模式的表现层
    /// 纯粹表现功能层：
    ///     1：提供界面初始化
    /// </summary>

    protected override void Init()
    {
        base.Init();
    }
	
    protected override void OnShow()
    {
        base.OnShow();

        UIScrollView scrollView = scrollContent.transform.parent.GetComponent<UIScrollView>();

        float halfWidth = scrollView.panel.clipRange.w / 2;
        float set_y = scrollContent.area.transform.localPosition.y;
        float set_z = scrollContent.area.transform.localPosition.z;

        // Example: with clipRange.w at 400, x becomes -200 - 18 = -218.
        scrollContent.area.transform.localPosition = new Vector3(- halfWidth  - 18f, set_y, set_z);
    }
}
