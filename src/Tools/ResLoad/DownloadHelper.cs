/*
 * Loads scenes and item prefabs, either from Resources and built-in scenes or as asset bundles
 * downloaded from urlRoot, and reports results through callbacks. Item requests that arrive during
 * a load wait in a queue, which the running load drains one by one. isLoading marks that a load is
 * in progress. LoadScene cancels everything pending before it starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DownloadHelper : MonoBehaviour
{
    [HideInInspector]
    public bool isLoading;

    private WWW www;

    [HideInInspector]
    public string url = string.Empty;

    public string urlRoot = "http://203.0.113.164:6061/";

    [HideInInspector]
    public string extName = ".assetbundle";

    public bool localLoad = true;

    private IEnumerator OnLoadScene(string name, Action callback)
    {
        isLoading = true;
        if (!localLoad)
        {
            // The bundle is fetched first, so the level of the same name can be loaded from it.
            url = urlRoot + "/Scene/" + name + extName;
            this.www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(this.www.error))
            {
                Debuger.LogError(this.www.error);
                isLoading = false;
                // On error the callback still runs, so the caller learns that the load ended.
                if (callback != null)
                    callback();
                yield break;
            }
            yield return this.www.assetBundle;
            yield return Application.LoadLevelAsync(name);
            // Unload(false) releases the bundle but keeps objects already loaded from it.
            this.www.assetBundle.Unload(false);
        }
        else
        {
            yield return Application.LoadLevelAsync(name);
            if (GetBackground() != string.Empty)
                yield return Application.LoadLevelAdditiveAsync(GetBackground());
        }
        isLoading = false;
        if (callback != null)
            callback();
    }
    private string GetBackground()
    {
        return string.Empty;
    }
    private IEnumerator OnLoadItem(string name, Action<GameObject> callback)
    {
        isLoading = true;
        if (!localLoad)
        {
            url = urlRoot + "/Items/" + name + extName;
            this.www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(this.www.error))
            {
                Debuger.LogError(this.www.error);
                if (callback != null)
                    callback(null);
            }
            else
            {
                yield return this.www.assetBundle;

                // The bundle's main asset is handed over as the prefab. Callers get null if it is
                // not a GameObject.
                GameObject prefab = this.www.assetBundle.mainAsset as GameObject;
                if (callback != null)
                    callback(prefab);

                this.www.assetBundle.Unload(false);
            }
        }
        else
        {
            try
            {
                // Local items come from Resources under Prefabs/Items. An exception is reported as
                // a null prefab.
                GameObject prefab = Resources.Load<GameObject>("Prefabs/Items/" + name);
                if (callback != null)
                    callback(prefab);
            }
            catch
            {
                if (callback != null)
                    callback(null);
            }
        }
        // One queued request is dequeued and run to completion. That nested run dequeues the next,
        // so the whole queue drains before isLoading is cleared.
        if (downloadCache.Count > 0)
        {
            LoadData data = downloadCache.Dequeue();
            yield return StartCoroutine(OnLoadItem(data.name, data.callback));
        }
        isLoading = false;
    }
    public void LoadScene(string name, Action callback = null)
    {
        if (!string.IsNullOrEmpty(name))
        {
            // A previous download is disposed, and its bundle is unloaded only when it finished
            // without error.
            if (this.www != null)
            {
                if (this.www.isDone && string.IsNullOrEmpty(this.www.error))
                    this.www.assetBundle.Unload(false);
                this.www.Dispose();
            }
            // Stopping coroutines and clearing the queue drops every pending item load along with
            // its callback.
            StopAllCoroutines();
            downloadCache.Clear();
            StartCoroutine(OnLoadScene(name, callback));
        }
    }

    public class LoadData
    {
        public string name;
        public Action<GameObject> callback;
    }

    private Queue<LoadData> downloadCache = new Queue<LoadData>();
    public void LoadItem(string name, Action<GameObject> callback = null)
    {
        if (!string.IsNullOrEmpty(name))
        {
            // While busy, requests are queued in order instead of starting a second coroutine.
            if (isLoading)
            {
                downloadCache.Enqueue(new LoadData { name = name, callback = callback });
            }
            else
            {
                StartCoroutine(OnLoadItem(name, callback));
            }
        }
    }
}
