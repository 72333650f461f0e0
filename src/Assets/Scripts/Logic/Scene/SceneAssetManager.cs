/*
 * Loads scene assets as additive Unity scenes, files each loaded SceneRoot in a list for its scene
 * type, and places each new root at the end marker of the previous root of the same type so the
 * pieces form a chain. Requests go through LoadScenes, which builds a queue of LoadData;
 * OnLoadScenes then runs OnLoadScene for each entry in order, waiting for one load to finish
 * before starting the next. OnLoadScene loads the asset, claims the new root with FindLoadedScene,
 * joins it to its chain, may swap the background root, and then sends load notifications. Scene
 * definitions come from _SceneDataList, which Start fills, and currentType and currentGroup steer
 * random picks. RemoveCache and Clear destroy roots and drop them from the lists.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using UnityEngine;

#endregion

public class SceneAssetManager : MonoBehaviour
{
    #region Nested type: LoadData

    /// <summary>
    /// One pending load request. OnLoadScenes waits interval seconds after the load finishes and
    /// then runs callback; type holds a SceneData.SceneType value as an int.
    /// </summary>
    public class LoadData
    {
        public bool active = false;
        /// <summary>
        /// When false, OnLoadScene loads the scene non-additively, preloads effect and interact
        /// assets, and also loads the background.
        /// </summary>
        public bool additive = true;
        public System.Action callback;
        public float interval = 0.0f;
        public string name = string.Empty;
        public string resName = string.Empty;
        public int type = (int) SceneData.SceneType.Normal;
    }

    #endregion

    #region Static Fields

    /// <summary>
    /// Assigned in Start, not Awake, so it is null until this component's Start has run.
    /// </summary>
    public static SceneAssetManager Instance = null;

    #endregion

    #region Fields

    /// <summary>
    /// Invoked last in OnLoadScene with the joined root, after the global load notifications.
    /// </summary>
    public System.Action<SceneRoot> OnSceneReady;
    /// <summary>
    /// The single background root. OnLoadBackground destroys and replaces it when the required
    /// background name changes; it is kept apart from the per-type lists.
    /// </summary>
    public SceneRoot rootBG;

    /// <summary>
    /// Definitions read from the "SceneList" data file; every lookup by id, name, group or type
    /// searches this list.
    /// </summary>
    private List<SceneData>
        _SceneDataList = new List<SceneData>();

    /// <summary>
    /// Normal roots in load order: index 0 is the oldest, and the last entry is the one the next
    /// Normal root attaches to.
    /// </summary>
    private List<SceneRoot>
        _SceneRootCache = new List<SceneRoot>();

    private List<SceneRoot>
        _SceneRootCache_Boss = new List<SceneRoot>();

    private List<SceneRoot>
        _SceneRootCache_Background = new List<SceneRoot>();

    private List<SceneRoot>
        _SceneRootCache_Reward = new List<SceneRoot>();

    private List<SceneRoot>
        _SceneRootCache_Travel = new List<SceneRoot>();

    #endregion

    #region Properties

    /// <summary>
    /// Set by LoadSceneGroup and started at 1 in Start; currentType filters GetRandomScene.
    /// </summary>
    public int currentGroup { get; set; }
    public SceneData.SceneType currentType { get; set; }
    /// <summary>
    /// Not assigned here. UpdateCache does nothing while it is null, and its index in the Normal
    /// list decides when the oldest root is unloaded.
    /// </summary>
    public SceneRoot SceneRootNow { get; set; }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Compares with ==, so combined flags such as All match no branch and return 0.
    /// </summary>
    public int GetCacheCount(SceneData.SceneType type)
    {
        if (type == SceneData.SceneType.Normal)
            return _SceneRootCache.Count;
        if (type == SceneData.SceneType.Travel)
            return _SceneRootCache_Travel.Count;
        if (type == SceneData.SceneType.Reward)
            return _SceneRootCache_Reward.Count;
        if (type == SceneData.SceneType.Boss)
            return _SceneRootCache_Boss.Count;
        if (type == SceneData.SceneType.Background)
            return _SceneRootCache_Background.Count;
        return 0;
    }

    /// <summary>
    /// Chooses the list from root.type, the int stamped by FindLoadedScene; returns -1 when the
    /// root is not in that list or the type is unmatched.
    /// </summary>
    public int GetCacheIndex(SceneRoot root)
    {
        var type = (SceneData.SceneType) root.type;
        if (type == SceneData.SceneType.Normal)
            return _SceneRootCache.IndexOf(root);
        if (type == SceneData.SceneType.Travel)
            return _SceneRootCache_Travel.IndexOf(root);
        if (type == SceneData.SceneType.Reward)
            return _SceneRootCache_Reward.IndexOf(root);
        if (type == SceneData.SceneType.Boss)
            return _SceneRootCache_Boss.IndexOf(root);
        if (type == SceneData.SceneType.Background)
            return _SceneRootCache_Background.IndexOf(root);
        return -1;
    }

    #endregion

    #region Methods

    private void Start()
    {
        // DataFileManager.Instance must be ready here, because the scene list is read in the same
        // call.
        Instance = this;
        currentGroup = 1;
        currentType = SceneData.SceneType.Normal;

        _SceneDataList = DataFileManager.Instance.GetData<SceneData>("SceneList");
    }

    /// <summary>
    /// 根据电脑性能，自动瞬加场景.
    /// </summary>
    /// <param name="count"></param>
    public void UpdateCacheAuto(int count)
    {
        // Below 50 fps one fewer scene is loaded, e.g. count 3 at 45 fps gives two loads and count
        // 1 gives none.
        if (FramesPerSecond.mInstance.fps < 50)
        {
            count--;
        }
        for (int i = 0; i < count; i++)
        {
            UpdateCache(true);
        }
    }

    /// <summary>
    /// Acts only in the endless state. It loads one more scene when loadNext is set and more than
    /// 40 meters have been covered, or whenever the Normal chain holds 3 or fewer roots. Without
    /// loadNext it also schedules a trim: after 0.8 s, if SceneRootNow is past index 0, the oldest
    /// Normal root is destroyed at once. For example, with [A,B,C,D] and SceneRootNow = B, index 1
    /// removes A.
    /// </summary>
    public void UpdateCache(bool loadNext = false)
    {
        if (SceneRootNow == null)
            return;
        if (GameFlow.Instance.CurrentState == (long) GameFlowState.E_Endless)
        {
            //加载
            if ((loadNext && GameFlow.Instance.OneTurnData.meters > 40) ||
                GetCacheCount(SceneData.SceneType.Normal) <= 3)
            {
                // The next id comes from the endless-mode state's GetNextLoad.
                LoadSceneNext(((G_EndlessMode) GameFlow.Instance.GetState((long) GameFlowState.E_Endless)).GetNextLoad());
            }

            //卸载
            if (!loadNext)
                CustomerUpdateMono.Instance.SetTimer(0.8f, () =>
                                                           {
                                                               // The index is read when the timer fires, not when
                                                               // it is scheduled, so loads that finish during the
                                                               // 0.8 s count.
                                                               int index = GetCacheIndex(SceneRootNow);
                                                               if (index > 0)
                                                               {
                                                                   RemoveCache(SceneData.SceneType.Normal, 0f);
                                                               }
                                                           });
        }
    }

    /// <summary>
    /// type is tested as bit flags. Each flagged list has its roots destroyed with no delay and is
    /// then emptied. stopAll stops every coroutine on this component, including a queued
    /// OnLoadScenes. Only a full All also clears interact objects and effects and unloads unused
    /// resources, while the forced full GC runs on every call. rootBG is left in place.
    /// </summary>
    public void Clear(SceneData.SceneType type = SceneData.SceneType.All, bool stopAll = false)
    {
        if ((type & SceneData.SceneType.Normal) > 0)
        {
            for (int i = 0; i < _SceneRootCache.Count; i++)
            {
                UnLoadScene(_SceneRootCache[i], 0.0f);
            }
            _SceneRootCache.Clear();
        }

        if ((type & SceneData.SceneType.Travel) > 0)
        {
            for (int i = 0; i < _SceneRootCache_Travel.Count; i++)
            {
                UnLoadScene(_SceneRootCache_Travel[i], 0.0f);
            }
            _SceneRootCache_Travel.Clear();
        }

        if ((type & SceneData.SceneType.Reward) > 0)
        {
            for (int i = 0; i < _SceneRootCache_Reward.Count; i++)
            {
                UnLoadScene(_SceneRootCache_Reward[i], 0.0f);
            }
            _SceneRootCache_Reward.Clear();
        }

        if ((type & SceneData.SceneType.Boss) > 0)
        {
            for (int i = 0; i < _SceneRootCache_Boss.Count; i++)
            {
                UnLoadScene(_SceneRootCache_Boss[i], 0.0f);
            }
            _SceneRootCache_Boss.Clear();
        }

        if ((type & SceneData.SceneType.Background) > 0)
        {
            for (int i = 0; i < _SceneRootCache_Background.Count; i++)
            {
                UnLoadScene(_SceneRootCache_Background[i], 0.0f);
            }
            _SceneRootCache_Background.Clear();
        }

        if (stopAll)
            StopAllCoroutines();

        if (type == SceneData.SceneType.All)
        {
            //清除可交互对象
            InteractAssetManager.Instance.Clear();
            //清除特效
            EffectAssetManager.Instance.Clear();

            Resources.UnloadUnusedAssets();
        }
        System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);
    }

    /// <summary>
    /// 根据场景组加载场景.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    /// <param name="groupId"></param>
    public void LoadSceneGroup(SceneData.SceneType type, System.Action callback, int groupId = -1)
    {
        // groupId -1 is stored as is and means "all groups of this type" in GetSceneGroup.
        currentGroup = groupId;
        currentType = type;
        // random = true shuffles the id order, so the group loads in a random sequence.
        int[] sceneGroup = GetSceneGroup(type, groupId, true);
        LoadScenes(sceneGroup, callback);
    }

    /// <summary>
    /// 根据场景id异步加载场景.
    /// </summary>
    /// <param name="ids">场景序列Id</param>
    public void LoadScenes(int[] ids, System.Action callback)
    {
        // Only the last entry gets the callback, so it runs once, after the whole batch has
        // loaded. For ids [5,8,9], only 9's entry carries it.
        var q = new Queue<LoadData>();
        for (var i = 0; i < ids.Length; i++)
        {
            SceneData sceneData = GetSceneData(ids[i]);
            var dataLoad = new LoadData
                           {
                               name = sceneData.name,
                               resName = sceneData.resName,
                               callback = i == ids.Length - 1 ? callback : null,
                               type = (int) sceneData.type
                           };

            if (sceneData.type == SceneData.SceneType.Normal)
            {
                //第一个正常场景清下shader.
                if (_SceneRootCache.Count == 0 && i == 0)
                {
                    dataLoad.additive = false;
                    Shader.WarmupAllShaders();
                }
                dataLoad.active = true;
            }
            else
            {
                dataLoad.active = true;
            }

            dataLoad.interval = 0;

            q.Enqueue(dataLoad);
        }

        // Started by name, which allows one argument and lets StopAllCoroutines or StopCoroutine
        // by name halt the queue.
        StartCoroutine("OnLoadScenes", q);
    }

    /// <summary>
    /// Loads run strictly one after another, so JoinNewScene sees the previous root already listed
    /// and FindLoadedScene meets one unclaimed root at a time.
    /// </summary>
    private IEnumerator OnLoadScenes(Queue<LoadData> data)
    {
        while (data.Count > 0)
        {
            LoadData load = data.Dequeue();
            yield return StartCoroutine("OnLoadScene", load);
            yield return new WaitForSeconds(load.interval);
            if (load.callback != null)
                load.callback();
        }
    }

    /// <summary>
    /// Picks the chain and its base offset: Normal at the origin, Travel at y 1000, Reward at 2000,
    /// Boss at 3000, keeping the chains apart. Other types, Background included, are neither placed
    /// nor recorded. The first root of a chain sits at the offset with no rotation; each later root
    /// copies the position and rotation of the previous last root's _endMark before it is appended.
    /// </summary>
    private void JoinNewScene(SceneRoot newRoot, int type)
    {
        var roots = new List<SceneRoot>();
        Vector3 offset = Vector3.zero;
        if (type == (int) SceneData.SceneType.Normal)
        {
            roots = _SceneRootCache;
        }
        else if (type == (int) SceneData.SceneType.Travel)
        {
            roots = _SceneRootCache_Travel;
            offset = Vector3.up * 1000;
        }
        else if (type == (int) SceneData.SceneType.Reward)
        {
            roots = _SceneRootCache_Reward;
            offset = Vector3.up * 2000;
        }
        else if (type == (int) SceneData.SceneType.Boss)
        {
            roots = _SceneRootCache_Boss;
            offset = Vector3.up * 3000;
        }
        else
        {
            return;
        }

        if (newRoot != null)
        {
            if (roots.Count > 0)
            {
                SceneRoot lastScene = roots[roots.Count - 1];
                if (lastScene._endMark == null)
                {
                    Debuger.LogError("_endMark is null!");
                }
                newRoot.transform.position = lastScene._endMark.position;
                newRoot.transform.rotation = lastScene._endMark.rotation;
            }
            else
            {
                newRoot.transform.position = offset;
                newRoot.transform.rotation = Quaternion.identity;
            }
            roots.Add(newRoot);
        }
        else
        {
            Debuger.LogError("Not Find SceneRoot!sceneName = " + newRoot.resName);
        }
    }

    /// <summary>
    /// Picks a random scene of currentType, optionally limited to a group, and starts its load
    /// directly, outside the queue and without a callback. active keeps its default false, so
    /// OnLoadScene deactivates the root after joining it.
    /// </summary>
    public void LoadSceneAuto(int group = -1)
    {
        SceneData scene = GetRandomScene(group);
        StartCoroutine("OnLoadScene",
                       new LoadData
                       {
                           name = scene.name,
                           resName = scene.resName,
                           additive = true,
                           type = (int) scene.type
                       });
    }

    public void LoadSceneNext(int id)
    {
        // A one-id batch with no callback; if the Normal chain is empty, it becomes the
        // non-additive first load.
        LoadScenes(new int[] { id }, null);
    }

    private IEnumerator OnLoadScene(LoadData data)
    {
        // Unity's Low background loading priority limits how much asynchronous loading work runs
        // per frame.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        if (data.additive)
        {
            yield return StartCoroutine(AssetLoader.Instance.LoadScene(data.resName, true));
        }
        else
        {
            // The non-additive path replaces the loaded scenes and then preloads effect and
            // interact assets before the root is claimed.
            yield return StartCoroutine(AssetLoader.Instance.LoadScene(data.resName, false));
            yield return StartCoroutine(EffectAssetManager.Instance.PreLoadAsset());
            yield return StartCoroutine(InteractAssetManager.Instance.PreLoadAsset());
            DataOwner_WhiteCat dummyCat = DataOwner_WhiteCat.InstanceObj; //添加白猫到场景;
        }

        // Relies on the new root being the SceneRoot whose resName is still empty.
        var root = FindLoadedScene(data.resName, data.type); //找到加载成功的场景
        JoinNewScene(root, root.type); //把该场景拼接到最后;

        MinimizeDC(root);

        if (!data.active)
        {
            root.gameObject.SetActive(false);
        }
        // The background is loaded on a non-additive first load, or for any load made in the
        // Reward state.
        if (!data.additive || GameFlow.Instance.CurrentState == (long) GameFlowState.E_Reward)
        {
            yield return StartCoroutine("OnLoadBackground", root);
        }

        ConfigScene(root);
        GlobalEvent.Instance.Notify("Load_Interact_Objects", root); //加载场景上支持交互的对象
        // Tells listeners whether this load was additive.
        GlobalEvent.Instance.Notify("Load_Scene_Ok_G", data.additive);

        if (OnSceneReady != null)
        {
            OnSceneReady(root);
        }
    }

    /// <summary>
    /// Clears the interact-object manager, then re-sends the load notification for each Normal root
    /// in chain order; roots of other types are not re-notified.
    /// </summary>
    public void ReLoadInteractObjects()
    {
        ScenceInteractObjectManager.Instance.Clear();
        _SceneRootCache.ForEach(root => { GlobalEvent.Instance.Notify("Load_Interact_Objects", root); });
    }

    /// <summary>
    /// 背景变化时，切换背景，运行中切换时显示黑屏.
    /// </summary>
    private IEnumerator OnLoadBackground(SceneRoot root)
    {
        // The background is swapped only when none exists or its name differs. In the endless
        // state the screen fades to black for 1 s; the 1 s wait happens in every state. Then the
        // old background is destroyed, the new one is loaded and claimed, and in the endless state
        // the screen fades back and the audio plays. Repositioning next to root happens on every
        // call, even without a swap.
        string backName = GetBackgroundName(root);

        if (rootBG == null || rootBG.resName != backName)
        {
            FollowCamera_BlackScreen blackScreen = FindObjectOfType<FollowCamera_BlackScreen>();
            if (blackScreen != null && GameFlow.Instance.CurrentState == (long) GameFlowState.E_Endless)
            {
                blackScreen.ToBlack(null, 1f);
            }

            yield return new WaitForSeconds(1f);

            if (rootBG != null)
            {
                Destroy(rootBG.gameObject);
            }

            yield return StartCoroutine(AssetLoader.Instance.LoadScene(backName, true));
            rootBG = FindLoadedScene(backName, (int) SceneData.SceneType.Background);
            rootBG.gameObject.name = "Root_BG";
            if (blackScreen != null && GameFlow.Instance.CurrentState == (long) GameFlowState.E_Endless)
            {
                blackScreen.ToClear(null, 1f);
            }
            if (GameFlow.Instance.CurrentState == (long) GameFlowState.E_Endless)
            {
                PlayBGAudio();
            }

            MinimizeDC(rootBG);
        }

        if (rootBG != null)
        {
            rootBG.SetBGPosition(root.transform.position);
        }
    }

    private void MinimizeDC(SceneRoot root)
    {
        // true includes inactive children, so deactivated roots are processed too.
        DrawCallMinimizer[] dcs = root.GetComponentsInChildren<DrawCallMinimizer>(true);
        for (int i = 0; i < dcs.Length; i++)
        {
            dcs[i].Begin();
        }
    }

    /// <summary>
    /// Does nothing until a background exists. It reloads when the name differs or overrun reaches
    /// the end of the background: at z 100 with length 500, overrun 600 gives roadAppend. With the
    /// same name, OnLoadBackground only repositions.
    /// </summary>
    public void LoadBackground(SceneRoot root, float overrun)
    {
        if (rootBG == null)
            return;
        string backName = GetBackgroundName(root);

        var roadAppend = overrun >= rootBG.transform.position.z + rootBG.length;
        if (!backName.Equals(rootBG.resName) || roadAppend)
        {
            StartCoroutine("OnLoadBackground", root);
        }

        // DayToNight weather updates every DayAndNight component in the loaded scenes.
        if (root.wType == SceneRoot.WeatherType.DayToNight)
        {
            DayAndNight[] DayAndNights = FindObjectsOfType<DayAndNight>();
            foreach (DayAndNight item in DayAndNights)
            {
                item.UpdateDayAndNight(true);
            }
        }
    }

    /// <summary>
    /// Day weather appends "_bg" to the scene type name; every other weather, DayToNight included,
    /// appends "_bg_ye".
    /// </summary>
    private string GetBackgroundName(SceneRoot root)
    {
        if (root.wType == SceneRoot.WeatherType.Day)
        {
            return AssetLoader.GetSceneTypeName(root.resName) + "_bg";
        }
        return AssetLoader.GetSceneTypeName(root.resName) + "_bg_ye";
    }

    /// <summary>
    /// 当过了船之后，既不用去陆地然后回来，也不用走了，而是回到船上.
    /// </summary>
    public void RePlaceBackground()
    {
        if (rootBG == null)
            return;
        // The position is reverted only when the previous state was Reward; the audio plays either
        // way.
        if (GameFlow.Instance.GetLastState() == (long) GameFlowState.E_Reward)
        {
            rootBG.RevertBGPosition();
        }
        rootBG.PlayBGAudio();
    }

    public void SetBGPosition(Vector3 offset)
    {
        if (rootBG != null)
        {
            // Shifts the background relative to where it is now, so repeated calls add up.
            rootBG.transform.position = rootBG.transform.position + offset;
        }

    }

    public void PlayBGAudio()
    {
        if (rootBG == null)
            return;
        rootBG.PlayBGAudio();
    }

    /// <summary>
    /// Any type with no branch, All for instance, falls back to the Normal list. The root is
    /// destroyed after delay but leaves the list at once, so indices shift right away; idx 0 is the
    /// oldest root. Only emptiness is checked before indexing.
    /// </summary>
    public void RemoveCache(SceneData.SceneType type, float delay = 1.0f, int idx = 0)
    {
        List<SceneRoot> list = _SceneRootCache;
        if (type == SceneData.SceneType.Normal)
        {
            list = _SceneRootCache;
        }
        else if (type == SceneData.SceneType.Travel)
        {
            list = _SceneRootCache_Travel;
        }
        else if (type == SceneData.SceneType.Reward)
        {
            list = _SceneRootCache_Reward;
        }
        else if (type == SceneData.SceneType.Boss)
        {
            list = _SceneRootCache_Boss;
        }
        else if (type == SceneData.SceneType.Background)
        {
            list = _SceneRootCache_Background;
        }
        if (list.Count > 0)
        {
            UnLoadScene(list[idx], delay);
            list.RemoveAt(idx);
        }
    }

    private void UnLoadScene(SceneRoot root, float delay = 1.0f)
    {
        if (root != null)
        {
            // Destruction is deferred by delay seconds; null roots are skipped.
            Destroy(root.gameObject, delay);
        }
    }

    /// <summary>
    /// Claims the first SceneRoot with an empty resName, since roots already claimed carry a name,
    /// and stamps its name and type. This is why loads run one after another, leaving a single
    /// unclaimed root at a time.
    /// </summary>
    public SceneRoot FindLoadedScene(string name, int type)
    {
        var roots = FindObjectsOfType<SceneRoot>();
        SceneRoot root = null;
        for (int i = 0; i < roots.Length; i++)
        {
            if (roots[i].resName == string.Empty)
            {
                root = roots[i];
                break;
            }
        }
        root.resName = name;
        root.type = type;
        return root;
    }

    /// <summary>
    /// Matches on both name and type and returns the first match, or null when none matches or the
    /// type has no list.
    /// </summary>
    public SceneRoot FindRootInCache(string name, SceneData.SceneType type)
    {
        if (type == SceneData.SceneType.Normal)
        {
            return _SceneRootCache.Find(o => o.resName == name && o.type == (int) type);
        }
        if (type == SceneData.SceneType.Travel)
        {
            return _SceneRootCache_Travel.Find(o => o.resName == name && o.type == (int) type);
        }
        if (type == SceneData.SceneType.Reward)
        {
            return _SceneRootCache_Reward.Find(o => o.resName == name && o.type == (int) type);
        }
        if (type == SceneData.SceneType.Boss)
        {
            return _SceneRootCache_Boss.Find(o => o.resName == name && o.type == (int) type);
        }
        if (type == SceneData.SceneType.Background)
        {
            return _SceneRootCache_Background.Find(o => o.resName == name && o.type == (int) type);
        }

        return null;
    }

    public SceneRoot FindRootInCache(int id, SceneData.SceneType type)
    {
        // Maps the id to its resName through GetSceneData before searching.
        string name = GetSceneData(id).resName;
        return FindRootInCache(name, type);
    }

    public SceneRoot GetNextSceneFromCache()
    {
        // Seeds from whole seconds since startup, so calls within the same second give the same
        // pick.
        UnityEngine.Random.seed = (int) Time.realtimeSinceStartup;
        // The int Range excludes its maximum, so with five roots r is 0, 1 or 2, and the two
        // newest roots are never taken. The chosen root leaves the list but is not destroyed, so
        // the caller now owns it.
        int r = UnityEngine.Random.Range(0, _SceneRootCache.Count - 2);
        if (r >= 0 && r < _SceneRootCache.Count)
        {
            SceneRoot sr = _SceneRootCache[r];
            _SceneRootCache.RemoveAt(r);
            return sr;
        }
        return null;
    }

    public SceneData GetRandomScene(int group = -1)
    {
        // Picks uniformly from currentType definitions, limited to one group unless group is -1.
        UnityEngine.Random.seed = (int) Time.realtimeSinceStartup;
        List<SceneData> list;
        if (group == -1)
            list = _SceneDataList.FindAll(f => f.type == currentType);
        else
            list = _SceneDataList.FindAll(f => f.group == group && f.type == currentType);
        int r = UnityEngine.Random.Range(0, list.Count);
        return list[r];
    }

    public int[] GetSceneGroup(SceneData.SceneType type, int groupId = -1, bool random = false)
    {
        var idList = new List<int>();
        // Ids come out in data-file order unless random shuffles them.
        List<SceneData> list = groupId == -1
                                   ? _SceneDataList.FindAll(f => f.type == type)
                                   : _SceneDataList.FindAll(f => f.group == groupId && f.type == type);
        list.ForEach(o => idList.Add(o.id));
        if (random)
        {
            Helper.RandomList(idList);
        }
        return idList.ToArray();
    }

    public SceneData GetSceneData(int id)
    {
        // List.Find returns the type's default when no id matches.
        SceneData data = _SceneDataList.Find(f => f.id == id);
        return data;
    }

    public SceneData GetSceneData(string name)
    {
        SceneData data = _SceneDataList.Find(f => f.name == name);
        return data;
    }

    public int GetSceneTypeCount()
    {
        // Counts the definitions whose type is Background.
        List<SceneData> list = _SceneDataList.FindAll(f => f.type == SceneData.SceneType.Background);
        return list.Count;
    }

    #endregion

    #region Methods

    private void ConfigScene(SceneRoot root)
    {
    }

    #endregion
}
