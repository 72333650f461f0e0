/*
 * Loads assets from Unity's Resources folders by joining a folder constant with an asset name, and
 * passes every loaded object through AssetBufferBase.OnFitDevice before returning it. Asynchronous
 * requests are only deferred: LoadAssetAsy queues a closure, a coroutine started in Awake works
 * through the queue, and each closure then loads synchronously. UI prefabs are kept in a
 * dictionary keyed by name. Static helpers parent an instantiated object under a node, build scene
 * and background names from resource names, and wrap Unity's async level loading. Instance is
 * assigned in Awake, so calls made through it before this component wakes find null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 资源加载者，统一入口做平台适配
/// 
/// 对异步加载不了的对象，需要使用替代方案
/// </summary>
public class AssetLoader : MonoBehaviour
{
    #region 静态定义
    public const string Prefix = "Assets/";
    public const string UIPath = "UI/";
    public const string ConfigPath = "ConfigFiles/";
    public const string AudioPath = "Prefabs/Audios/";
    public const string InteractPath = "Prefabs/Items/";
    public const string PrefabPath = "Prefabs/";
    public const string PlayerPath = "Prefabs/Players/";
    public const string PetPath = "Prefabs/Pets/";
    public const string EffectPath = "Prefabs/Effects/";
    //是按照资源搜索路径进行搜索的，如果有重复的名字可能会出问题
    public const string DefaultPath = "";

    /// <summary>
    /// Seconds of waiting per asset that the preload coroutines yield after filling their pools,
    /// e.g. 40 names give 40 × 0.01 = 0.4 s.
    /// </summary>
    public const float loadInterval = 0.01f;

    /// <summary>
    /// Null until Awake runs; the static resource managers reach the loader through this property.
    /// </summary>
    public static AssetLoader Instance { get { return _Instance; } }
    private static AssetLoader _Instance;
    #endregion
    //对loadui的缓存[最好使用AssetLoader的接口]
    private Dictionary<string, GameObject> _uiCache = new Dictionary<string, GameObject>();
    //异步load第一个问题缓存队列
    private Queue<Action> _loadCache = new Queue<Action>();

    #region life

    void Awake()
    {
        _Instance = this;
        // Starts the queue pump that runs every closure passed to LoadAssetAsy.
        StartCoroutine("OnLoadAssetAsy");
    }

    void OnDestroy()
    {
        _uiCache.Clear();
        _loadCache.Clear();
    }

    private IEnumerator OnLoadAssetAsy()
    {
        while (true)
        {
            // While the queue has entries the loop keeps invoking without yielding, so every
            // queued load runs in the same frame, including loads enqueued by callbacks along the
            // way; it yields one frame only when the queue is empty.
            if (_loadCache.Count > 0)
            {
                Action pop = _loadCache.Dequeue();
                pop.Invoke();
            }
            else
                yield return null;
        }
    }
    #endregion

    //对异步操作，暂时只能返回几个对象创建
    //对象是被unload掉的
    #region itf

    public UnityEngine.Object LoadAsset(string name, string path) { return LoadAsset<UnityEngine.Object>(name, path); }

    public T LoadAsset<T>(string name, string path) where T : UnityEngine.Object
    {
        // The resource path is the folder plus the name, e.g. "Prefabs/Effects/" + "fx" gives
        // "Prefabs/Effects/fx". For assets that are not GameObjects, such as materials or text,
        // the as-cast hands OnFitDevice null.
        var obj = Resources.Load<T>(path + name);
        AssetBufferBase.OnFitDevice(obj as GameObject);
        return obj;
    }

    //异步系列一定要判定IsNull
    public void LoadAssetAsy(string name, string path, Action<UnityEngine.Object> callback)
    {
        // The closure captures name and path, and the load and callback happen on a later pass of
        // the queue coroutine, not during this call; a null callback still takes a queue slot but
        // loads nothing.
        _loadCache.Enqueue(() =>
        {
            if (callback != null)
                callback(LoadAsset(name, path));
        });
    }

    public GameObject LoadUI(string name)
    {
        // A failed load stores null under the name, and later calls return that cached null
        // without trying again.
        if (!_uiCache.ContainsKey(name))
            _uiCache[name] = LoadAsset(name, UIPath) as GameObject;
        return _uiCache[name];
    }

    /// <summary>
    /// 直接加载预设达到创建对象目的
    /// </summary>
    public GameObject LoadPreAsset(string name)
    {
        return LoadAsset(name, PrefabPath) as GameObject;
    }

    public Material LoadMaterial(string name, string path)
    {
        return LoadAsset(name, path) as Material;
    }
    #endregion

    #region extend

    /// <summary>
    /// 从prefab加载并进行父节点挂载
    /// 
    /// 对UI部分有很多操作需要在attach之后做，可以使用重载的版本
    /// </summary>
    public static GameObject AttachObject(GameObject prefab, GameObject parentObj, bool setLayer = true)
    {
        // Instantiates a fresh copy, so the prefab itself is never reparented.
        var go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        return AttachObject_Obj(go, parentObj, setLayer);
    }

    public static GameObject AttachObject_Obj(GameObject go, GameObject parentObj, bool setLayer = true)
    {
        Transform tran = parentObj.transform;
        if (tran == null)
        {
            return null;
        }

        go.transform.parent = tran;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        // Setting transform.parent keeps the world transform, so the local values are overwritten
        // afterwards; the scale then multiplies the object's own local scale by the parent's lossy
        // scale on each axis, e.g. 2 under a parent whose lossy scale is 0.5 gives 1.
        go.transform.localScale = new Vector3(go.transform.localScale.x * tran.transform.lossyScale.x,
            go.transform.localScale.y * tran.transform.lossyScale.y, go.transform.localScale.z * tran.transform.lossyScale.z);

        if (setLayer)
        {
            // Gives the attached object the parent's layer, so it is drawn by the same camera.
            NGUITools.SetLayer(go, parentObj.layer);
        }
        return go;
    }

    #endregion

    #region scene

    public static string GetSceneTypeName(string resName)
    {
        // The scene type is the text before the first underscore, e.g. "forest_01" gives "forest";
        // a name without an underscore gives "noname".
        int index = resName.IndexOf("_");
        if (index != -1)
        {
            return resName.Substring(0, index);
        }
        return "noname";
    }

    public static string GetBackgroundName(string resName)
    {
        // E.g. "forest_01" gives "forest_bg", and a name without an underscore gives "noname_bg".
        return GetSceneTypeName(resName) + "_bg";
    }

    /// <summary>
    /// 加载场景 fileName为.unity
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public IEnumerator LoadScene(string fileName, bool additive, System.Action<GameObject> callBack = null)
    {
        // Yielding the AsyncOperation suspends the coroutine until the level finishes loading, and
        // only then is the callback run.
        if (additive)
            yield return Application.LoadLevelAdditiveAsync(fileName);
        else
            yield return Application.LoadLevelAsync(fileName);
        // The callback always receives null; it only signals that loading has finished.
        if (callBack != null) callBack(null);
    }


    #endregion

}
