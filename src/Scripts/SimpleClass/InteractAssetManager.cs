/*
 * Pooled singleton for interactive scene objects. PreLoadAsset collects every non-empty resource
 * name from the "InteractConfig" rows and fills the pools, with GetInitCount giving more clones to
 * selected names. CreateItem takes a model from its pool by name, or the placeholder pool when the
 * name is unknown. ScenceInteractItem wrappers come from GetII, which reuses a cached wrapper or
 * makes a new hidden GameObject. RecycleItem returns the wrapper's model to its pool and destroys
 * the wrapper unless keepSII is set.
 */
using GameCommon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对场景交互物体的资源管理
/// 提供静态的非mono单例
/// </summary>
public class InteractAssetManager : AssetPoolingBase
{
    /// <summary>
    /// Wrappers that GetII hands out again before creating new ones.
    /// </summary>
    private Queue<ScenceInteractItem> siiCache = new Queue<ScenceInteractItem>();

    static InteractAssetManager() { Instance = new InteractAssetManager(); }

    public static InteractAssetManager Instance { get; private set; }

    protected override void LoadAsset(string name, System.Action<UnityEngine.Object> callback, bool isUrgent, bool insertTop)
    {
        AssetLoader.Instance.LoadAssetAsy(name, AssetLoader.InteractPath, (o) =>
        {
            if (callback != null)
                callback(o);
        });
    }

    public IEnumerator PreLoadAsset()
    {
        List<InteractConfig> configs = DataFileManager.Instance.GetData<InteractConfig>("InteractConfig");

        List<string> nameList = new List<string>();
        //预加载是可以同时加场景和预制  这样不会让整体时间更久
        foreach (InteractConfig config in configs)
        {
            foreach (string res in config.resList)
            {
                //备选为Null的可能
                if (string.IsNullOrEmpty(res))
                {
                    continue;
                }
                nameList.Add(res);
            }
        }
        InitPool(nameList, 3);
        // Waits 0.01 s per collected name, so a config with 30 names waits 0.3 s.
        yield return new WaitForSeconds(AssetLoader.loadInterval * nameList.Count);
    }

    #region toolkit

    //需要改变初始化池子大小的修改这个函数
    public override int GetInitCount(string resName)
    {
        // Exact names give 20, 6 or 8 clones, any name containing "monster" gives 8, and
        // everything else gives 3.
        if (resName.Equals("res_05_coin") || resName.Equals("res_06_silvercoin") || resName.Equals("res_07_coppercoin"))
        {
            return 20;
        }
        else if (resName.Equals("organ_18_zhuankuai"))
        {
            return 6;
        }
        else if (resName.Equals("organ_03_tanhuang"))
        {
            return 8;
        }
        else if (resName.Contains("monster"))
        {
            return 8;
        }
        return 3;
    }

    #endregion

    #region interact

    /// <summary>
    /// 需要传入modelName
    /// 创建对象，不带挂载
    /// </summary>
    /// <param name="modelName"></param>
    /// <returns></returns>
    public GameObject CreateItem(string modelName, Vector3 initPos = default(Vector3))
    {
        // Unknown names fall back to a placeholder object, so callers always get an object at
        // initPos, never null.
        if (!IsPoolingObject(modelName))
        {
            modelName = emptyPoolingKey;
        }
        return PullOutPool(modelName, initPos);
    }

    /// <summary>
    /// 进行被强制回收的情况
    /// </summary>
    public void RecycleItem(ScenceInteractItem sii, bool keepSII = false)
    {
        if (!sii)
        {
            return;
        }
        // A wrapper flagged as pooled is ignored, so recycling it twice does nothing.
        if (sii.isPooling)
        {
            return;
        }
        // Only a model whose name matches a pool goes back; other models are left as they are.
        if (sii.modelObj != null && IsPoolingObject(sii.modelObj.name))
        {
            PushInPool(sii.modelObj);
        }

        // Without keepSII the wrapper's GameObject is destroyed.
        if (!keepSII)
            RecycleSII(sii);
    }

    //是obj的逻辑做出的回收 传入的为对象
    public void RecycleItem(GameObject obj)
    {
        if (!obj)
        {
            return;
        }
        // Only objects carrying a ScenceInteractItem can be recycled; anything else is logged as
        // an error and left alone.
        var sii = obj.GetComponent<ScenceInteractItem>();
        if (sii)
        {
            RecycleItem(sii);
        }
        else
        {
            Debuger.LogError("Recycle Item Is Not ScenceInteractItem!");
        }
    }

    public void RecycleItem(GameObject obj, float delay)
    {
        // Delays the same recycle by the given seconds through the shared timer.
        CustomerUpdateMono.Instance.SetTimer(delay, () =>
        {
            RecycleItem(obj);
        });
    }

    #region sii operation

    /// <summary>
    /// 获取可交互拥有的item，带回收机制的item
    /// 对于eii在操作中存在改变颜色情况的思考?
    /// 所以需要逻辑对着色器的变化进行选择取舍
    /// 但是生成几率整体很低就可以无伤去控制导致存在的显示BUG
    /// </summary>
    public ScenceInteractItem GetII()
    {
        ScenceInteractItem sii;
        if (siiCache.Count > 0)
        {
            sii = siiCache.Dequeue();
            // Clearing the flag marks a reused wrapper as in use, so RecycleItem handles it again.
            sii.isPooling = false;
        }
        else
        {
            // New wrappers start inactive; the caller activates them.
            GameObject targetObj = new GameObject("[Interact Item]");
            sii = targetObj.AddComponent<ScenceInteractItem>();
            sii.gameObject.SetActive(false);
        }
        return sii;
    }

    /// <summary>
    /// 进行sii的资源回收
    /// </summary>
    private void RecycleSII(ScenceInteractItem sii)
    {
        UnityEngine.Object.Destroy(sii.gameObject);
    }

    #endregion
    #endregion


    public override void Clear()
    {
        // Clears the pools through the base first, then drops the cached wrappers.
        base.Clear();
        siiCache.Clear();
    }
}
