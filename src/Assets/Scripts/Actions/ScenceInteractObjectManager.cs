/*
 * Loads a level's interactive objects from a data file when the "Load_Interact_Objects" event
 * arrives, then streams them in and out as the local player moves along z. AddObjects reads the
 * file, records revive and spawn points, and passes every other entry to AddObject. AddObject
 * either configures an item at once into createdQueue (abysses, anything loaded in guide or boss
 * state, and clouds) or defers it into readyQueue with a DoLoad delegate. LateUpdate loads the
 * head of readyQueue once it is within forwardMax ahead of the player, moving it to doneQueue, and
 * recycles the head of doneQueue once it is more than backMax behind. Clear hands every queued
 * item back to InteractAssetManager.
 */
using UnityEngine;
using System.Collections;
using GameCommon;
using System.Collections.Generic;

[RequireComponent(typeof(DontDestroy))]
public class ScenceInteractObjectManager : MonoBehaviour
{
    /// <summary>
    /// Id counter. AddObjects resets it to 0 on each load and AddObject pre-increments it, so ids
    /// within one load start at 1.
    /// </summary>
    static int _Guid = 0;
    /// <summary>
    /// Parent for streamed items, created lazily by AddObject or CreatItem. LateUpdate does nothing
    /// while it is missing or inactive, so SetVisible(false) also pauses streaming.
    /// </summary>
    GameObject allRoot;
    Transform mTrans;
    List<InteractConfig> _InteractDefines = new List<InteractConfig>();
    /// <summary>
    /// LateUpdate tests only the head of this queue, so an item waits behind the one in front of it
    /// even if it is already close.
    /// </summary>
    private Queue<ScenceInteractItem> readyQueue = new Queue<ScenceInteractItem>(); // 读完出队
    private Queue<ScenceInteractItem> doneQueue = new Queue<ScenceInteractItem>(); // 出对摧毁
    /// <summary>
    /// GetItemsByType does not look in this queue; only Clear drains it.
    /// </summary>
    private Queue<ScenceInteractItem> createdQueue = new Queue<ScenceInteractItem>(); // 已经实例化好的

    public List<Vector3> revivePoints = new List<Vector3>();
    public Vector3 spawnPoint = Vector3.zero;
    public Vector3 endPoint = Vector3.zero;
    /// <summary>
    /// Assigned in Start, so Instance is null until this component's Start has run.
    /// </summary>
    static ScenceInteractObjectManager _Instance = null;
    public static ScenceInteractObjectManager Instance { get { return _Instance; } }

    public Transform cachedTransform {
        get {
            // Caches the local player's transform, not this object's. It is fetched again whenever
            // the cached one is unset or destroyed.
            if (!mTrans) { mTrans = GameFlow.Instance.LocalPlayerObj.transform; }
            return mTrans;
        }
    }

    public void SetVisible(bool b)
    {
        if (allRoot)
        {
            allRoot.SetActive(b);
        }
    }

    void Start()
    {
        _Instance = this;
        _InteractDefines = DataFileManager.Instance.GetData<InteractConfig>("InteractConfig");
        // Paired with the Unsubscribe in OnDestroy.
        GlobalEvent.Instance.Subscribe("Load_Interact_Objects", OnEvent);
    }
    void OnDestroy()
    {
        GlobalEvent.Instance.Unsubscribe("Load_Interact_Objects", OnEvent);
    }
    void OnEvent(string eventId, object para)
    {
        if ("Load_Interact_Objects" == eventId)
        {
            // A payload that is not a SceneRoot reaches AddObjects as null.
            StartCoroutine("AddObjects", para as SceneRoot);
        }
    }
    /// <summary>
    /// World-z distance ahead of the player within which a ready item is loaded: 15 in the endless
    /// state, 30 otherwise.
    /// </summary>
    int forwardMax
    {
        get
        {
            if (GameFlow.Instance.CurrentState == (long)GameFlowState.E_Endless)
            {
                return 15;
            }
            else
            {
                return 30;
            }
        }
    }
    /// <summary>
    /// How far behind the player, in z, a loaded item must fall before it is recycled: 15 in the
    /// endless state, 40 otherwise.
    /// </summary>
    int backMax
    {
        get
        {
            if (GameFlow.Instance.CurrentState == (long)GameFlowState.E_Endless)
            {
                return 15;
            }
            else
            {
                return 40;
            }
        }
    }
    void LateUpdate()
    {
        if (!GameFlow.Instance)
        {
            return;
        }
        if (!GameFlow.Instance.LocalPlayerObj)
        {
            return;
        }
        if (!allRoot || !allRoot.activeInHierarchy)
        {
            return;
        }
        // Streaming pauses in guide mode, and in boss mode when playing Level mode. Items added
        // during guide or boss states are configured up front by AddObject.
        if (GameFlow.Instance.CurrentState == (long)GameFlowState.E_GuideMode ||
            (GameFlow.Instance.CurrentState == (long)GameFlowState.E_BossMode && GameFlow.Instance.mode == GameFlow.GameMode.Level))
        {
            return;
        }
        // At most one item loads per frame. Example, endless state: player at z=100 and head at
        // z=112 gives 12 < 15, so it loads; a head at z=120 waits.
        if (readyQueue.Count != 0)
        {
            ScenceInteractItem item = readyQueue.Peek();
            float zOffset = (readyQueue.Peek().worldPos.z - cachedTransform.position.z);
            if (zOffset < forwardMax)
            {
                // DoLoad dequeues from readyQueue itself, which removes this same peeked item.
                item.DoLoad();
            }
        }
        // At most one item is recycled per frame, and a null head is simply dropped. Example,
        // non-endless: player at z=200 and item at z=155 gives 45 > 40, so it is recycled.
        if (doneQueue.Count != 0)
        {
            ScenceInteractItem item = doneQueue.Peek();
            if (item == null)
            {
                doneQueue.Dequeue();
            }
            else
            {
                float zOffset = (cachedTransform.position.z - item.worldPos.z);
                if (zOffset > backMax)
                {
                    InteractAssetManager.Instance.RecycleItem(doneQueue.Dequeue());
                }
            }
        }
    }
    /// <summary>
    /// Returns every item in all three queues to InteractAssetManager and empties revive points.
    /// spawnPoint, endPoint and allRoot are left unchanged.
    /// </summary>
    public void Clear()
    {
        while (readyQueue.Count > 0)
        {
            InteractAssetManager.Instance.RecycleItem(readyQueue.Dequeue());
        }
        while (doneQueue.Count > 0)
        {
            InteractAssetManager.Instance.RecycleItem(doneQueue.Dequeue());
        }
        while (createdQueue.Count > 0)
        {
            InteractAssetManager.Instance.RecycleItem(createdQueue.Dequeue());
        }
        readyQueue.Clear();
        doneQueue.Clear();
        createdQueue.Clear();

        revivePoints.Clear();
    }

    /// <summary>
    /// Waits one frame, then picks the file. In Level mode it takes the next name from the level
    /// state's fileQueue; otherwise it builds "lm_" + the scene's resName + the endless state's
    /// next file suffix. "Event_Load_Scene_Ok_G" is sent only when the file was found.
    /// </summary>
    IEnumerator AddObjects(SceneRoot sRoot)
    {
        yield return null;
        _Guid = 0;
        string fileName = string.Empty;
        if (GameFlow.Instance.mode == GameFlow.GameMode.Level)
        {
            fileName = (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).fileQueue.Dequeue();
        }
        else
        {
            fileName = "lm_" + sRoot.resName + (GameFlow.Instance.GetState((long)GameFlowState.E_Endless) as G_EndlessMode).GetNextFile();
        }
        DataOwner_InteractItem iiContainer = LMAssets.LoadFile(fileName);
        if (iiContainer == null)
        {
            Debuger.LogError("Not Find File:" + fileName);
            yield break;
        }
        // Positions are converted from sRoot's local space to world. Revive points accumulate
        // until Clear, and a later spawn point overwrites an earlier one.
        foreach (DataOwner_InteractItem.InteractItemWrapper item in iiContainer.items)
        {
            if (item.type == InteractItemType.RevivePoint)
            {
                this.revivePoints.Add(sRoot.transform.TransformPoint(item.position));
            }
            else if (item.type == InteractItemType.SpawnPoint)
            {
                this.spawnPoint = sRoot.transform.TransformPoint(item.position);
            }
            else
            {
                AddObject(item.GetII(), sRoot);
            }
        }

        GlobalEvent.Instance.Notify("Event_Load_Scene_Ok_G", null);
    }

    /// <summary>
    /// Takes a pooled item, gives it the next id, and converts ii.position from sRoot's local space
    /// to a world position.
    /// </summary>
    void AddObject(InteractItem ii, SceneRoot sRoot)
    {
        if (sRoot == null)
        {
            return;
        }

        if (allRoot == null)
        {
            allRoot = new GameObject("_ScenceInteractObjects");
        }

        ScenceInteractItem item = InteractAssetManager.Instance.GetII();
        item.id = ++_Guid;
        // These items are parented under the scene root itself, so they move with it rather than
        // with allRoot.
        if (ii.type == InteractItemType.Abyss || GameFlow.Instance.CurrentState == (long)GameFlowState.E_GuideMode ||
            GameFlow.Instance.CurrentState == (long)GameFlowState.E_BossMode)
        {
            item.transform.parent = sRoot.transform;
            item.worldPos = sRoot.transform.TransformPoint(ii.position);
            item.InnerData = ii;
            ConfigMode(item);
            createdQueue.Enqueue(item);
        }
        else if (ii.type == InteractItemType.Cloud)
        {
            // ConfigMode hands clouds straight back to InteractAssetManager.
            item.transform.parent = allRoot.transform;
            item.worldPos = sRoot.transform.TransformPoint(ii.position);
            item.InnerData = ii;
            ConfigMode(item);
            createdQueue.Enqueue(item);
        }
        else
        {
            item.transform.parent = allRoot.transform;
            item.worldPos = sRoot.transform.TransformPoint(ii.position);
            // Deferred load. LateUpdate calls it only on the head of readyQueue, which is why the
            // Dequeue here removes this same item.
            item.DoLoad = delegate
            {
                item.InnerData = ii;
                ConfigMode(item);
                doneQueue.Enqueue(readyQueue.Dequeue());
            };

            readyQueue.Enqueue(item);
        }
    }

    public InteractConfig GetObjectConfig(InteractItemType t)
    {
        // Returns the first config whose type matches, or null when none does.
        InteractConfig config = this._InteractDefines.Find(delegate(InteractConfig c) { return c.type == t; });
        return config;
    }

    /// <summary>
    /// Attaches per-type behaviour to an item whose InnerData is already set.
    /// </summary>
    void ConfigMode(ScenceInteractItem item)
    {
        if (item == null)
        {
            return;
        }
        InteractItemType innerType = item.InnerData.type;
        switch (innerType)
        {
            case InteractItemType.Missile:
                item.gameObject.AddComponent<MissileControl>();
                break;
            case InteractItemType.RollingStone:
                break;
            case InteractItemType.ActivityBlock:
                item.gameObject.AddComponent<ActivityBlockControl>();
                break;
            case InteractItemType.BigMonster:
            case InteractItemType.SmallMonster:
                item.gameObject.AddComponent<MonsterControl>();
                break;
            case InteractItemType.CopperCoin:
            case InteractItemType.Coin:
            case InteractItemType.SilverCoin:
                break;
            case InteractItemType.Ponding:
                item.gameObject.AddComponent<PondingControl>();
                break;
            case InteractItemType.Watercart:
                item.gameObject.AddComponent<WatercartControl>();
                break;
            case InteractItemType.Transport:
                item.gameObject.AddComponent<TransportControl>();
                break;
            case InteractItemType.Rope:
                item.gameObject.AddComponent<RopeControl>();
                break;
            case InteractItemType.StoneFigures:
                item.gameObject.AddComponent<StoneFiguresControl>();
                break;
            case InteractItemType.TrvalPath:    // 特殊预设做特殊处理
                item.gameObject.tag = "CD_Path";
                item.gameObject.name = "CD_Path";
                break;
            case InteractItemType.Stalactite:
                item.gameObject.AddComponent<StalactiteControl>();
                break;
            case InteractItemType.BrickDisintegrate:
                item.gameObject.AddComponent<BrickDisintegrateControl>();
                break;
            case InteractItemType.Mushroom:
                // In boss state, the mushroom's skinned mesh is hidden while the object itself
                // stays.
                if (GameFlow.Instance.CurrentState == (long)GameFlowState.E_BossMode && item.GetComponentInChildren<SkinnedMeshRenderer>())
                {
                    item.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
                }
                break;
            case InteractItemType.Bramble:
                item.gameObject.AddComponent<BrambleControl>();
                break;
            case InteractItemType.Cloud:
                InteractAssetManager.Instance.RecycleItem(item);
                break;
            default:
                break;
        }
    }

    public List<ScenceInteractItem> GetItemsByType(InteractItemType type)
    {
        // Gathers streamed items only from the ready and done queues, skipping nulls and items
        // without data.
        List<ScenceInteractItem> list = new List<ScenceInteractItem>();
        list.AddRange(readyQueue);
        list.AddRange(doneQueue);
        list = list.FindAll(delegate(ScenceInteractItem f) { return f != null && f.InnerData != null && f.InnerData.type == type; });
        return list;
    }

    /// <summary>
    /// /编辑模式
    /// </summary>
    public ScenceInteractItem CreatItem(InteractItemType itemType, Vector3 worldPos, int modelId = -1)
    {
        // Builds a fresh InteractItem with a zero local transform, unit scale and a collider
        // param, then places it at worldPos under allRoot. ConfigMode is not called, and modelId
        // -1 becomes 0.
        if (allRoot == null)
        {
            allRoot = new GameObject("_ScenceInteractObjects");
        }

        ScenceInteractItem item = InteractAssetManager.Instance.GetII();
        InteractItem ii = new InteractItem();
        ii.type = itemType;
        ii.modelId = modelId == -1 ? 0 : modelId;
        ii.position = new Vector3(0, 0, 0);
        ii.rotation = new Vector3(0, 0, 0);
        ii.scale = new Vector3(1, 1, 1);
        ii.AddParam<IIParam_Collider>();
        item.worldPos = worldPos;
        item.InnerData = ii;
        item.transform.parent = allRoot.transform;
        createdQueue.Enqueue(item);

        if (itemType == InteractItemType.SceneStartPoint)
        {
            // SceneStartPoint gets a wide, thin box, 60 by 30 and only 0.2 deep along z. This
            // relies on the pooled item carrying a BoxCollider.
            item.gameObject.GetComponent<BoxCollider>().size = new Vector3(60, 30, 0.2f);
        }
        return item;
    }

    public class ZOrderComparer : IComparer<InteractItem>
    {
        /// <summary>
        /// Orders items by ascending local z; equal z compares as 0.
        /// </summary>
        public int Compare(InteractItem x, InteractItem y)
        {
            float tempX = x.position.z;
            float tempY = y.position.z;
            if (tempX > tempY)
                return 1;
            else if (tempX < tempY)
                return -1;
            else
                return 0;
        }
    }
}
