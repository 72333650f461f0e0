/*
 * Caches loaded Unity objects by name and merges concurrent requests for one name into a single
 * load. GetAsset answers from the cache, queues the callback on a load already in flight, or
 * starts LoadAsset. It starts LoadAsset with a completion handler that stores a non-null result
 * and then invokes every queued callback with it. The base LoadAsset returns null at once, so
 * subclasses provide the actual loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源缓冲基类：按名字缓存已加载的资源
/// 子类重写 LoadAsset 决定从哪里加载（音频、特效、道具、角色……）
/// 同一资源在加载完成前的多次请求只加载一次，完成后依次回调
/// </summary>
public class AssetBufferBase
{
    //已加载的资源
    private Dictionary<string, UnityEngine.Object> _assetCache = new Dictionary<string, UnityEngine.Object>();
    //加载中的资源及等待的回调
    private Dictionary<string, List<Action<UnityEngine.Object>>> _loading = new Dictionary<string, List<Action<UnityEngine.Object>>>();

    /// <summary>
    /// 子类实现的实际加载
    /// </summary>
    protected virtual void LoadAsset(string name, Action<UnityEngine.Object> callback, bool isUrgent, bool insertTop)
    {
        if (callback != null)
            callback(null);
    }

    /// <summary>
    /// 取资源，未缓存时加载（只预加载时可不传回调）
    /// </summary>
    public void GetAsset(string name, Action<UnityEngine.Object> callback = null, bool isUrgent = false)
    {
        if (string.IsNullOrEmpty(name))
        {
            if (callback != null)
                callback(null);
            return;
        }

        UnityEngine.Object asset;
        // A cached entry whose Unity object was destroyed compares equal to null and is reloaded
        // as if missing.
        if (_assetCache.TryGetValue(name, out asset) && asset != null)
        {
            if (callback != null)
                callback(asset);
            return;
        }

        List<Action<UnityEngine.Object>> waiting;
        if (_loading.TryGetValue(name, out waiting))
        {
            if (callback != null)
                waiting.Add(callback);
            return;
        }

        waiting = new List<Action<UnityEngine.Object>>();
        if (callback != null)
            waiting.Add(callback);
        _loading[name] = waiting;

        LoadAsset(name, (o) =>
        {
            List<Action<UnityEngine.Object>> callbacks;
            // If Clear ran during the load, the queue is gone; an empty list is used, so only the
            // caching step still happens.
            if (!_loading.TryGetValue(name, out callbacks))
            {
                callbacks = new List<Action<UnityEngine.Object>>();
            }
            // Removed before the callbacks run, so a callback that asks for the same name either
            // hits the cache or starts a new load.
            _loading.Remove(name);
            if (o != null)
            {
                _assetCache[name] = o;
            }
            else
            {
                Debuger.LogWarning(GetType().Name + ": asset not found: " + name);
            }
            foreach (Action<UnityEngine.Object> cb in callbacks)
            {
                cb(o);
            }
        }, isUrgent, false);
    }

    /// <summary>
    /// 清除缓存的资源
    /// </summary>
    public void Clear()
    {
        _assetCache.Clear();
        _loading.Clear();
    }

    /// <summary>
    /// 加载出的预设适配当前设备：材质重新指向本机的同名着色器
    /// </summary>
    public static void OnFitDevice(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        foreach (Renderer ren in obj.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material mat in ren.sharedMaterials)
            {
                if (mat != null && mat.shader != null)
                {
                    // Looks up the shader with the same name on this device and assigns it to the
                    // shared material, which affects every renderer that shares it.
                    mat.shader = Shader.Find(mat.shader.name);
                }
            }
        }
    }
}
