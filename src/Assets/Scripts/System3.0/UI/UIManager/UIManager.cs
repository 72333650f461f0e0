/*
 * Loads each window by name from its prefab once, keeps it in a name-keyed table, and parents it
 * under the normal or the top root. Later shows and hides reuse the same object until a close asks
 * to destroy it. Three collections are kept in step: loaded windows, names shown and not yet
 * closed, and the showing order, which GetShowingUI filters to windows still showing. A static
 * event hub calls handlers in registration order. Awake sets the instance, builds any missing
 * roots and the UI camera, and keeps the object across level loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理器
/// 
/// 界面按名字打开：Resources/UI/名字 的预设（根节点挂着同名的 UIBase 子类），
/// 第一次打开时创建并挂到对应的根节点下，之后隐藏/显示复用，CloseUI(name, false) 时只隐藏，CloseUI(name) 时销毁
/// 同时提供界面之间通讯的事件中心
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// 界面挂载的根节点
    /// </summary>
    public enum UIRootType
    {
        Normal,     //普通界面
        Top,        //顶层界面（提示框、引导、加载等）
    }

    /// <summary>
    /// Set in Awake by the last manager to wake, and cleared on destroy only if it still points to
    /// that manager.
    /// </summary>
    public static UIManager Instance { get { return _instance; } }
    private static UIManager _instance;

    #region Inspect
    /// <summary>
    /// 普通界面的根节点（场景里没有指定时自动创建）
    /// </summary>
    public Transform UIRoot;

    /// <summary>
    /// 顶层界面的根节点（场景里没有指定时自动创建）
    /// </summary>
    public Transform UIRoot_Top;
    #endregion

    //已加载的界面
    private Dictionary<string, UIBase> _uiDict = new Dictionary<string, UIBase>();
    //ShowUI 过还没有 CloseUI 的界面
    private HashSet<string> _openedUI = new HashSet<string>();
    //界面显示的先后顺序，最后显示的在最后
    private List<UIBase> _showOrder = new List<UIBase>();

    //界面事件
    private static Dictionary<UIEventType, List<Action<UIEventType, object>>> _eventHanders =
        new Dictionary<UIEventType, List<Action<UIEventType, object>>>();

    #region life

    void Awake()
    {
        _instance = this;
        if (UIRoot == null)
        {
            // The UI camera is created only when this code builds the normal root; a root assigned
            // in the scene gets no camera from here.
            UIRoot = CreateRoot("UIRoot", GlobalEnumDefine.LayerIdFor2DUI);
            CreateCamera(UIRoot, "2DUICamera");
        }
        if (UIRoot_Top == null)
        {
            UIRoot_Top = CreateRoot("UIRoot_Top", GlobalEnumDefine.LayerIdFor2DUI_Top);
        }
        //界面跨场景存在
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private Transform CreateRoot(string rootName, int layer)
    {
        GameObject root = new GameObject(rootName);
        root.layer = layer;
        root.transform.parent = transform;
        root.AddComponent<global::UIRoot>();
        return root.transform;
    }

    /// <summary>
    /// 2D界面相机，两个根节点的界面都由它显示和接收点击
    /// </summary>
    private void CreateCamera(Transform root, string cameraName)
    {
        GameObject camObj = new GameObject(cameraName);
        camObj.layer = root.gameObject.layer;
        camObj.transform.parent = root;
        Camera cam = camObj.AddComponent<Camera>();
        // One camera draws both UI layers. Clearing only depth keeps what lower-depth cameras
        // drew, and depth 10 draws the UI after them.
        cam.cullingMask = 1 << GlobalEnumDefine.LayerIdFor2DUI | 1 << GlobalEnumDefine.LayerIdFor2DUI_Top;
        cam.clearFlags = CameraClearFlags.Depth;
        cam.depth = 10;
        camObj.AddComponent<UICamera>();
    }

    #endregion

    #region 界面

    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="name">界面名字（预设名/类名）</param>
    /// <param name="param">传给界面的参数，界面里用 _parameterExtend 取</param>
    /// <param name="visibleLevel">挂在哪个根节点下</param>
    public UIBase ShowUI(string name, object param = null, UIRootType visibleLevel = UIRootType.Normal)
    {
        Transform root = visibleLevel == UIRootType.Top ? UIRoot_Top : UIRoot;
        UIBase ui = GetUI(name);
        if (ui == null)
        {
            GameObject prefab = AssetLoader.Instance.LoadUI(name);
            if (prefab == null)
            {
                Debuger.LogError("UIManager.ShowUI: 找不到界面预设 " + name);
                return null;
            }
            GameObject go = Instantiate(prefab) as GameObject;
            ui = go.GetComponent<UIBase>();
            if (ui == null)
            {
                Debuger.LogError("UIManager.ShowUI: 预设上没有界面脚本 " + name);
                Destroy(go);
                return null;
            }
            AssetLoader.AttachObject_Obj(go, root.gameObject);
            _uiDict[name] = ui;
        }
        else if (ui.transform.parent != root)
        {
            // A window loaded under one root and later shown with the other level is moved to the
            // new root.
            AssetLoader.AttachObject_Obj(ui.gameObject, root.gameObject);
        }

        // The name counts as opened even when the window's OnShow declines to show, so a later
        // CloseUI still calls its OnHide.
        _openedUI.Add(name);
        try
        {
            ui.DoShow(name, param);
        }
        finally
        {
            //界面的 OnShow 出错（异常照常抛出）时，已经显示的界面同样记入显示顺序
            if (ui && ui.IsShowing)
            {
                // Removing then adding moves a window shown again to the end. For example, showing
                // A, B, then A again gives the order B, A.
                _showOrder.Remove(ui);
                _showOrder.Add(ui);
            }
        }

        // A window whose OnShow declined to show raises no OnShowUI event, but it is still
        // returned.
        if (ui && ui.IsShowing)
        {
            UIEventNotify(UIEventType.OnShowUI, ui.transform);
        }
        return ui;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="name">界面名字</param>
    /// <param name="destroy">true 销毁界面，false 只隐藏（下次显示复用）</param>
    public void CloseUI(string name, bool destroy = true)
    {
        UIBase ui = GetUI(name);
        if (ui == null)
            return;

        // Only a window that was opened is hidden. Closing one that was never shown skips OnHide,
        // but with destroy it is still disposed and destroyed.
        bool opened = _openedUI.Remove(name);
        if (destroy)
        {
            _uiDict.Remove(name);
        }

        if (opened)
        {
            ui.DoHide();
        }

        if (destroy)
        {
            // A hide-only close leaves the window in _showOrder; GetShowingUI skips it because
            // IsShowing is false.
            _showOrder.Remove(ui);
            if (ui)
            {
                ui.DoDispose();
                Destroy(ui.gameObject);
            }
        }
    }

    /// <summary>
    /// 关闭所有界面
    /// </summary>
    /// <param name="destroy">true 销毁所有已加载的界面</param>
    public void CloseAllUI(bool destroy = false)
    {
        // The keys are copied first because CloseUI with destroy removes entries from the
        // dictionary.
        List<string> names = new List<string>(_uiDict.Keys);
        foreach (string name in names)
        {
            // Without destroy, only opened windows are hidden. With destroy, every loaded window
            // is closed and destroyed.
            if (destroy || _openedUI.Contains(name))
            {
                CloseUI(name, destroy);
            }
        }
    }

    /// <summary>
    /// 界面是否正在显示
    /// </summary>
    public bool IsShowing(string name)
    {
        UIBase ui = GetUI(name);
        return ui != null && ui.IsShowing;
    }

    /// <summary>
    /// 取已加载的界面（显示或隐藏中），没有加载返回null
    /// </summary>
    public UIBase GetUI(string name)
    {
        UIBase ui;
        if (_uiDict.TryGetValue(name, out ui))
        {
            // A window whose GameObject was destroyed elsewhere compares equal to null under
            // Unity's equality, so its stale entries are purged here.
            if (ui != null)
                return ui;
            //界面物体已经被销毁
            _uiDict.Remove(name);
            _openedUI.Remove(name);
        }
        return null;
    }

    /// <summary>
    /// 正在显示的界面，按显示先后排列（最后显示的在最后）
    /// </summary>
    public List<UIBase> GetShowingUI()
    {
        List<UIBase> list = new List<UIBase>();
        // Destroyed windows are dropped from the order before filtering, so they do not pile up
        // there.
        _showOrder.RemoveAll(delegate(UIBase ui) { return ui == null; });
        foreach (UIBase ui in _showOrder)
        {
            if (ui.IsShowing)
                list.Add(ui);
        }
        return list;
    }

    /// <summary>
    /// 设置物体及所有子物体的层
    /// </summary>
    public static void SetLayerRecursively(GameObject go, int layer)
    {
        if (go == null)
            return;
        go.layer = layer;
        // Enumerating a Transform visits its direct children, and the recursion covers the deeper
        // levels.
        foreach (Transform child in go.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    #endregion

    #region 事件

    /// <summary>
    /// 注册界面事件
    /// </summary>
    public static void RegisterUIEventHander(UIEventType eventType, Action<UIEventType, object> hander)
    {
        if (hander == null)
            return;
        List<Action<UIEventType, object>> list;
        if (!_eventHanders.TryGetValue(eventType, out list))
        {
            list = new List<Action<UIEventType, object>>();
            _eventHanders[eventType] = list;
        }
        // Duplicates are not checked, so a handler registered twice is called twice per notify.
        list.Add(hander);
    }

    /// <summary>
    /// 注销界面事件
    /// </summary>
    public static void UnregisterUIEventHander(UIEventType eventType, Action<UIEventType, object> hander)
    {
        List<Action<UIEventType, object>> list;
        if (hander != null && _eventHanders.TryGetValue(eventType, out list))
        {
            // List.Remove drops only the first matching entry, so a twice-registered handler needs
            // two unregisters.
            list.Remove(hander);
        }
    }

    /// <summary>
    /// 派发界面事件
    /// </summary>
    public static void UIEventNotify(UIEventType eventType, object param = null)
    {
        List<Action<UIEventType, object>> list;
        if (!_eventHanders.TryGetValue(eventType, out list) || list.Count == 0)
            return;

        //处理过程中可能注册/注销
        Action<UIEventType, object>[] handers = list.ToArray();
        for (int i = 0; i < handers.Length; i++)
        {
            //前面的处理里被注销的不再调用
            if (!list.Contains(handers[i]))
                continue;
            // For example, if the first handler unregisters the second, the second is skipped. A
            // handler registered during this notify is not in the copy and waits for the next one.
            handers[i](eventType, param);
        }
    }

    #endregion
}
