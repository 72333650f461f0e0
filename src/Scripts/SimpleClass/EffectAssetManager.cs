/*
 * Pooled singleton for effect objects. CreateEffectBase picks the name (at low quality, names
 * outside a keep-list become the placeholder), spends a per-name budget for two coin effects, and
 * then takes an object from the pool or loads and instantiates the asset. OnCreateEffect then
 * places the object in world space, under a parent, or under a named mount point below the player.
 * DestroyEffect gives back budget and returns the object to its pool or destroys it. PreLoadAsset
 * fills the pools and sets the coin budgets, and it must run before a coin effect is created,
 * because the budget dictionary indexer throws for missing keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对特效资源管理,提供静态的非mono单例
/// </summary>
public class EffectAssetManager : AssetPoolingBase
{
    static EffectAssetManager() { Instance = new EffectAssetManager(); }

    public static EffectAssetManager Instance { get; private set; }

    /// <summary>
    /// The enum names are used as child object names through ToString, e.g. mp_back looks for a
    /// child called "mp_back".
    /// </summary>
    public enum PlayerMountPoint : int
    {
        None,
        mp_back,
    }

    protected override void LoadAsset(string name, Action<UnityEngine.Object> callback, bool isUrgent, bool insertTop)
    {
        AssetLoader.Instance.LoadAssetAsy(name, AssetLoader.EffectPath, (o) =>
        {
            if (callback != null)
                callback(o);
        });
    }

    #region create
    //无parent时取得为全局坐标
    public void CreateEffect(string name, Vector3 pos, Action<GameObject> callback = null)
    {
        CreateEffectBase(name, callback, pos, null, null);
    }

    //有parent时取得为局部坐标
    public void CreateEffect(string name, Transform parent, Action<GameObject> callback = null)
    {
        CreateEffectBase(name, callback, null, parent, null);
    }

    //并挂载到player的对应位置上
    public void CreateEffect(string name, PlayerMountPoint pmp, Transform player, Action<GameObject> callback = null)
    {
        CreateEffectBase(name, callback, null, player, pmp);
    }

    /// <summary>
    /// Effects that are still created under the low quality level; every other name becomes the
    /// placeholder object.
    /// </summary>
    private List<string> includeList_Low = new List<string>
    { "BOSS_daodan_kongzhong","BOSS_die _1","BOSS_huoqiu","BOSS_huoqiu_2",
        "cd_yongquan_all","Hero_xitieshi","effect_cw_gj","Pet_gongji_1","effect_dianjin",
        "effect_fuhuo","effect_hudun_all","ggtx_feixing_all","paoku_eat_jinbi_effect_01_all",
        "UI_tilizhi","UI_tili_xiaohao", "pet_qie_bing_1","yanwu_siwang" };

    //吃金币特效数量限制状态缓存
    private const string coinEffectName1 = "paoku_eat_jinbi_effect_01_all";
    private const string coinEffectName2 = "Effect_chijinbi_piao";
    public Dictionary<string, int> coinEffectPool = new Dictionary<string, int>();

    private void CreateEffectBase(string name, Action<GameObject> callback, Vector3? pos, Transform parent, PlayerMountPoint? pmp)
    {
        //低质量下程序统称使用一个低面数的对象
        if (RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.Low && !includeList_Low.Contains(name))
        {
            name = emptyPoolingKey;
        }

        //特殊控制特效的数量总和
        if (name.Equals(coinEffectName1) || name.Equals(coinEffectName2))
        {
            // Budgets start at 6 and 4; once six of the first coin effect are alive the seventh
            // request returns without creating anything or calling the callback, until
            // DestroyEffect gives one back.
            if (Instance.coinEffectPool[name] <= 0)
            {
                return;
            }
            else
            {
                Instance.coinEffectPool[name] -= 1;
            }
        }

        // Pooled names are taken from the pool at the origin and then placed; otherwise the asset
        // is loaded and instantiated. That copy keeps Unity's "(Clone)" suffix, so DestroyEffect
        // later destroys it instead of pooling it.
        if (IsPoolingObject(name))
        {
            OnCreateEffect(PullOutPool(name, Vector3.zero), name, callback, pos, parent, pmp);
        }
        else
        {
            GetAsset(name, (o) =>
            {
                if (!o)
                    return;
                OnCreateEffect(GameObject.Instantiate(o) as GameObject, name, callback, pos, parent, pmp);
            });
        }
    }

    private void OnCreateEffect(GameObject obj, string name, Action<GameObject> callback, Vector3? pos, Transform parent, PlayerMountPoint? pmp)
    {
        // Checks run in order: a world position wins over a parent, a parent without a mount point
        // comes next, and the mount case last; if none applies the object keeps the transform it
        // already has.
        if (pos != null)
        {
            obj.transform.parent = null;
            obj.transform.position = (Vector3)pos;
            obj.transform.rotation = Quaternion.identity;
        }
        else if (parent != null && pmp == null)
        {
            obj.transform.parent = parent;
            //保证支持record的加载出来的特效以特效资源为定位
            obj.transform.localPosition = savedPosDict.ContainsKey(name) ? savedPosDict[name] : Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
        }
        else if (pmp != null && parent != null)
        {
            // Searches below the player for a child named after the mount point; when none is
            // found the effect is attached to the player itself.
            Transform mountPointFound = Helper.FindChildByName(parent, pmp.ToString());
            if (mountPointFound != null)
            {
                obj.transform.parent = mountPointFound;
            }
            else
            {
                obj.transform.parent = parent;
            }
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
        }

        // The callback receives the object in every branch above.
        if (callback != null)
            callback(obj);
    }
    #endregion

    #region destroy
    public void DestroyEffect(GameObject obj)
    {
        // Uses Unity's null check, so destroyed objects are also skipped.
        if (obj == null) return;
        //特殊控制特效的数量总和
        if (obj.name.Equals(coinEffectName1) || obj.name.Equals(coinEffectName2))
        {
            // Returns one unit of budget, whether or not the object goes back into a pool.
            Instance.coinEffectPool[obj.name] += 1;
        }

        if (IsPoolingObject(obj.name))
            PushInPool(obj);
        else
        {
            GameObject.Destroy(obj);
        }
    }

    public void DestroyEffect(GameObject obj, float t)
    {
        // Defers the same pooling logic by t seconds through the shared timer.
        CustomerUpdateMono.Instance.SetTimer(t, () =>
        {
            DestroyEffect(obj);
        });
    }
    #endregion

    public IEnumerator PreLoadAsset()
    {
        // The preload list is a JSON array in a TextAsset in the effects folder; each element's
        // ToString becomes a pool name.
        string data = AssetLoader.Instance.LoadAsset<TextAsset>("PreloadList", AssetLoader.EffectPath).text;
        ArrayList array = MiniJSON_ForGC.JsonDecode(data) as ArrayList;
        List<string> nameList = new List<string>();
        foreach (var item in array)
        {
            nameList.Add(item.ToString());
        }

        InitPool(nameList, 2);

        //初始化coinPool
        coinEffectPool.Clear();
        coinEffectPool[coinEffectName1] = 6;
        coinEffectPool[coinEffectName2] = 4;

        // Waits 0.01 s per name, e.g. 50 effects give 0.5 s.
        yield return new WaitForSeconds(AssetLoader.loadInterval * nameList.Count);
    }



    //需要改变初始化池子大小的修改这个函数
    public override int GetInitCount(string resName)
    {
        // Effects get two clones per pool instead of the base three.
        return 2;
    }
}
