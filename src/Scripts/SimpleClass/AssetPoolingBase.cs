/*
 * Keeps per-name queues of inactive GameObject clones under a root object that is created on first
 * use, for subclasses that spawn many copies of the same asset. PushInPool reparents an object,
 * restores the local scale and position first recorded for its name, deactivates it and enqueues
 * it, and it records instance IDs so that the same object is not pushed twice. PullOutPool
 * dequeues an object, except when only one is left; then it clones that last one, so a filled
 * queue never runs empty. InitPool clears all pools, requests each name through the base GetAsset
 * and fills GetInitCount clones when each asset arrives. IsPoolingObject also makes sure the
 * "empty_object" placeholder pool exists before answering.
 */
using GameCommon;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源对象池类 -> 主要是批量生成的对象 item、effect
/// 资源系统继承此类方便对这方面内容的管理
/// 
/// 统一size的池子概念
/// </summary>
public class AssetPoolingBase : AssetBufferBase
{
    /// <summary>
    /// Name of the placeholder pool that holds bare GameObjects, used when a requested name has no
    /// pool.
    /// </summary>
    protected const string emptyPoolingKey = "empty_object";

    //池子的根节点
    protected GameObject cacheRoot;
    /// <summary>
    /// Keyed by GameObject name, so a pooled clone must carry the exact resource name rather than
    /// Unity's "(Clone)" suffix; OnInitCache and PullOutPool set it.
    /// </summary>
    protected Dictionary<string, Queue<GameObject>> itemCache = new Dictionary<string, Queue<GameObject>>();
    //对象池中的对象id缓存
    protected List<int> InPoolingList = new List<int>();

    //对于入池对象对象进行名称key缓存
    protected Dictionary<string, Vector3> savedScaleDict = new Dictionary<string, Vector3>();
    protected Dictionary<string, Vector3> savedPosDict = new Dictionary<string, Vector3>();

    #region extend

    /// <summary>
    /// Loads nothing at this level; subclasses override it with their own folder.
    /// </summary>
    protected override void LoadAsset(string name, Action<UnityEngine.Object> callback = null, bool isUrgent = false, bool insertTop = false) { }

    //往池子里放
    protected void PushInPool(GameObject go)
    {
        // An object already in a pool is ignored, so pushing twice does not enqueue it twice.
        if (InPoolingList.Contains(go.GetInstanceID()))
        {
            return;
        }

        // The root is created only in play mode.
        if (cacheRoot == null && Application.isPlaying)
        {
            cacheRoot = new GameObject("PoolingRoot_" + GetType().Name);
        }

        //挂载
        go.transform.parent = cacheRoot.transform;

        //保证保存的缩放比样式统一
        if (!savedScaleDict.ContainsKey(go.name))
        {
            // The first object seen for a name sets the reference scale, and every later push of
            // that name is reset to it; the position block below works the same way.
            savedScaleDict[go.name] = go.transform.localScale;
        }
        else
        {
            go.transform.localScale = savedScaleDict[go.name];
        }

        //对物体进行移动一致化的操作
        if (!savedPosDict.ContainsKey(go.name))
        {
            savedPosDict[go.name] = go.transform.localPosition;
        }
        else
        {
            go.transform.localPosition = savedPosDict[go.name];
        }

        // Pooled objects stay inactive until PullOutPool activates them.
        go.SetActive(false);

        //缓存添加
        InPoolingList.Add(go.GetInstanceID());
        if (!itemCache.ContainsKey(go.name))
            itemCache[go.name] = new Queue<GameObject>();

        //添加到缓存队列
        itemCache[go.name].Enqueue(go);
    }

    /// <summary>
    /// 从池子中取出对象
    /// </summary>
    protected GameObject PullOutPool(string name, Vector3 initPos)
    {
        GameObject go = null;
        //对列长度为1的情况进行缓存重用
        if (itemCache[name].Count == 1)
        {
            go = (GameObject)GameObject.Instantiate(itemCache[name].Peek());
            go.name = name;
        }
        else
        {
            go = itemCache[name].Dequeue();
            // Forgetting the ID lets this object be pushed back later.
            InPoolingList.Remove(go.GetInstanceID());
        }
        // Sets the world position before activation; EffectAssetManager then overrides the
        // placement.
        go.transform.position = initPos;
        go.SetActive(true);
        return go;
    }

    protected bool IsPoolingObject(string name)
    {
        // On the first call three placeholders are pooled; later, if the head placeholder has been
        // destroyed (Unity's null), the queue is emptied and refilled with one new placeholder.
        if (!itemCache.ContainsKey(emptyPoolingKey))
        {
            //当未缓存的时候，直接创建空物体
            for (int i = 0; i < 3; i++)
            {
                PushInPool(new GameObject(emptyPoolingKey));
            }
        }
        else if (itemCache[emptyPoolingKey].Peek() == null)
        {
            //当空数据被销毁
            itemCache[emptyPoolingKey].Clear();
            PushInPool(new GameObject(emptyPoolingKey));
        }

        // The answer only reflects whether a queue exists for the name, not how many objects it
        // holds.
        return itemCache.ContainsKey(name);
    }
    #endregion

    #region itf
    //需要改变初始化池子大小的修改这个函数
    public virtual int GetInitCount(string resName)
    {
        // Default number of clones created per asset when a pool is filled; subclasses override
        // it.
        return 3;
    }

    //重载决定初始化集合
    public virtual void InitPool(List<string> nameList, int minCount)
    {
        // Re-initialising drops every earlier pool and destroys the old root along with its pooled
        // children.
        Clear();

        int count = nameList.Count;
        for (int i = 0; i < count; i++)
        {
            //减少胡乱加载资源带来的消耗
            GetAsset(nameList[i], (obj) => { OnInitCache(obj); });
        }
    }

    private void OnInitCache(UnityEngine.Object obj)
    {
        // Assets that failed to load leave no pool, so IsPoolingObject stays false for that name.
        if (!obj)
        {
            return;
        }

        for (int j = 0; j < GetInitCount(obj.name); j++)
        {
            var cloneObj = GameObject.Instantiate(obj) as GameObject;
            // Renaming the clone makes its pool key the asset name, not "name(Clone)".
            cloneObj.name = obj.name;

            PushInPool(cloneObj);
        }
    }
    public override string ToString()
    {
        return string.Format("[AssetPoolingBase]");
    }

    //清除
    public virtual void Clear()
    {
        // Destroying the root also destroys every pooled child, since they are all parented under
        // it.
        base.Clear();
        itemCache.Clear();
        savedScaleDict.Clear();
        InPoolingList.Clear();
        if (cacheRoot)
            UnityEngine.Object.Destroy(cacheRoot);
        cacheRoot = null;
    }

    public bool ContainsKey(string key)
    {
        return itemCache.ContainsKey(key);
    }
    #endregion
}
