using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 所有界面的基类，挂在 Resources/UI/ 下同名预设的根节点上
/// 
/// 生命周期由 UIManager 驱动：
///     Init        第一次显示前调用一次
///     OnShow      每次 ShowUI 调用（基类实现真正显示界面，子类可以不调 base 拒绝显示）
///     OnHide      每次 CloseUI 调用（基类实现真正隐藏界面，子类可以延后调 base，比如播完关闭动画）
///     Dispose     界面销毁前调用
/// 界面内控件的点击统一进入 OnClickEventEntry，子类按控件名字区分
/// </summary>
public class UIBase : MonoBehaviour
{
    /// <summary>
    /// ShowUI 传进来的参数
    /// </summary>
    protected object _parameterExtend;

    /// <summary>
    /// 界面上粒子特效使用的渲染队列，保证特效显示在界面之上（可在Inspector里调）
    /// </summary>
    public int particleRenderQ = 3100;

    /// <summary>
    /// 是否正在显示
    /// </summary>
    public bool IsShowing { get; private set; }

    //界面名字（ShowUI 使用的名字）
    private string _uiName;
    //是否已经初始化
    private bool _inited;
    //是否已经释放
    private bool _disposed;
    //已经接管点击的按钮
    private HashSet<UIButton> _listenedButtons = new HashSet<UIButton>();

    #region 供 UIManager 调用

    internal void DoShow(string uiName, object param)
    {
        _uiName = uiName;
        _parameterExtend = param;
        if (!_inited)
        {
            _inited = true;
            Init();
        }
        OnShow();
    }

    internal void DoHide()
    {
        OnHide();
    }

    internal void DoDispose()
    {
        if (_disposed)
            return;
        _disposed = true;
        Dispose();
    }

    //界面物体被销毁时（随管理器一起销毁等）同样释放
    void OnDestroy()
    {
        DoDispose();
    }

    #endregion

    #region 子类重写

    /// <summary>
    /// 初始化，只调用一次：接管界面内所有按钮和碰撞体的点击
    /// </summary>
    protected virtual void Init()
    {
        foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
        {
            ListenClick(button.gameObject);
        }
        foreach (Collider col in GetComponentsInChildren<Collider>(true))
        {
            ListenClick(col.gameObject);
        }
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    protected virtual void OnShow()
    {
        IsShowing = true;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    protected virtual void OnHide()
    {
        IsShowing = false;
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 界面销毁前的清理
    /// </summary>
    protected virtual void Dispose()
    {
        IsShowing = false;
    }

    /// <summary>
    /// 界面内控件被点击
    /// </summary>
    /// <param name="clickedObj">被点击的控件</param>
    public virtual void OnClickEventEntry(GameObject clickedObj)
    {
    }

    #endregion

    /// <summary>
    /// 关闭自己
    /// </summary>
    public void Hide()
    {
        UIManager.Instance.CloseUI(string.IsNullOrEmpty(_uiName) ? GetType().Name : _uiName, false);
    }

    /// <summary>
    /// 让控件的点击进入 OnClickEventEntry
    /// 有 UIButton 的走按钮的 onClick（按钮被禁用时不响应，onClick 被清掉后也不再进来），
    /// 其他控件走 UIEventListener
    /// </summary>
    public void ListenClick(GameObject widget)
    {
        if (widget == null)
            return;

        UIButton button = widget.GetComponent<UIButton>();
        if (button != null)
        {
            if (_listenedButtons.Contains(button))
                return;
            _listenedButtons.Add(button);
            GameObject go = widget;
            EventDelegate.Add(button.onClick, new EventDelegate(delegate { OnClickEventEntry(go); }));
        }
        else
        {
            UIEventListener listener = UIEventListener.Get(widget);
            listener.onClick -= OnClickEventEntry;
            listener.onClick += OnClickEventEntry;
        }
    }
}
