/*
 * Drives the endless run. On the first entry it builds a queue of normal scene ids and preloads
 * the first MaxCount of them. Three queues move together: GetNextLoad takes the next id to load
 * and records it, with its file suffix, so that GetNextRun and GetNextFile later hand them out in
 * the same order. Run turns distance into 40-unit segments through overrunCount, and each change
 * of segment makes the next run id's scene current. Exit saves the player's position and distance
 * so a later entry can carry on from there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameCommon;
using static GameCommon.SceneData;
using UnityEngine;

public class G_EndlessMode : G_BaseMode
{
    public G_EndlessMode(long id)
        : base(id)
    {
    }

    /// <summary>
    /// Number of scenes preloaded on the first entry.
    /// </summary>
    public const int MaxCount = 5;
    public const int MinCount = 3;

    public static int StartIndex = 0;

    private Queue<EndlessLogic> loadQueue = new Queue<EndlessLogic>();
    private Queue<int> runQueue = new Queue<int>();
    private Queue<string> fileQueue = new Queue<string>();

    private float lastOverrun = 0.0f;
    /// <summary>
    /// Starts at -1 so the first Run, which computes floor(0/40) = 0, counts as a change and makes
    /// the first run id's scene current.
    /// </summary>
    private int _overrunCount = -1;
    private GameObject npc;
    private int playerId;

    public override void Reset()
    {
        base.Reset();

        startPos = new Vector3(0.0f, 0.0f, 4.0f);
        lastOverrun = 0.0f;

        UI_ActionPro.ClearUserCount();
    }

    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);

        // Each scene root that becomes ready adds its length, so a nonzero totalDistance marks a
        // later entry into this mode.
        SceneAssetManager.Instance.OnSceneReady = root =>
            {
                totalDistance += root.length;
            };

        // first time enter this mode
        if (totalDistance == 0)
        {
            CreateLoadQueue();
            List<int> preLoads = new List<int>();
            // Five GetNextLoad calls also fill runQueue and fileQueue in the order the scenes were
            // loaded.
            for (int i = 0; i < MaxCount; i++)
            {
                preLoads.Add(GetNextLoad());
            }

            SceneAssetManager.Instance.LoadScenes(preLoads.ToArray(), () =>
                {
                    OnBegin(owner);
                    // play camera animation
                    CameraControl.BeginCA(CameraControl.CANames.CA_Begin);
                });
        }
        else
        {
            // Returning from guide mode keeps the current background. Any other previous state
            // replaces it.
            if (GameFlow.Instance.GetLastState() != (long)GameFlowState.E_GuideMode)
            {
                SceneAssetManager.Instance.RePlaceBackground();
            }
            SceneAssetManager.Instance.currentType = SceneType.Normal;
            // Restores the distance saved in Exit, so the segment count carries on instead of
            // starting again at zero.
            overrunDistance = lastOverrun;
            OnBegin(owner);
        }
    }

    private void OnBegin(GameFlow owner)
    {
        Debuger.Log("G_EndlessMode:OnBegin");

        pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();

        pb.PawnContorl.Reset();
        pb.transform.position = startPos + Vector3.up * 0.1f;
        pb.transform.rotation = Quaternion.identity;

        pb.ResetPetPosition();
        pb.CreateStaticEffect();
        FollowCameraBase.SetCamera(FollowCameraBase.CamType.Normal, pb.transform, 0.0f);

        pb.PawnContorl.OnMoveDelta = v =>
            {
                // Only forward (z) movement adds distance, so sideways or vertical moves do not
                // count.
                overrunDistance += v.z;
                GameFlow.Instance.OneTurnData.meters = (int)overrunDistance;

                UIManager.UIEventNotify(UIEventType.ShowDisctance, GameFlow.Instance.OneTurnData.meters);

                GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.RunOverMeter, GameFlow.Instance.OneTurnData.meters);

                int score = RewardAssetManager.Instance.CurrentScore();
                GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.GetPoints, score);
                GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.GetScore, score);
                GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.RunOverMeter, GameFlow.Instance.OneTurnData.meters);

                // Falling below a height of -20 kills the player.
                if (pb.PawnContorl.lastPos.y < -20)
                {
                    pb.Dead();
                }
            };

        // close loading after some secs
        owner.StartCoroutine(CloseLoading());

        if (npc != null)
        {
            UnityEngine.Object.Destroy(npc);
        }

        pb.transform.position = startPos;
        pb.SetState((long)StateMachine.StateType.Run);

        // RollControl is added at most once, and not when the previous state is guide mode.
        if (owner.GetLastState() != (long)GameFlowState.E_GuideMode && !pb.gameObject.GetComponent<RollControl>())
        {
            pb.gameObject.AddComponent<RollControl>();
        }
    }

    IEnumerator CloseLoading()
    {
        // With GuideProgress nonzero, the loading screen stays up for 2 seconds. At zero it closes
        // at once.
        if (SaveDataManager.GuideProgress != 0)
        {
            yield return new WaitForSeconds(2.0f);
        }

        // 如果显示加载开始，必须同时显示加载结束
        UIManager.Instance.CloseUI("UI_Loading", false);
    }

    public override void Run(GameFlow owner)
    {
        // Nothing runs until OnBegin or Resume has set pb and it has a movement controller.
        if (pb == null || pb.PawnContorl == null)
        {
            return;
        }

        base.Run(owner);

        // Example: overrunDistance 95 gives floor(2.375) = 2. The setter only acts when this value
        // changes, and each change takes exactly one run id, even if the distance crossed several
        // 40-unit boundaries in one frame.
        overrunCount = Mathf.FloorToInt(overrunDistance / 40f);

        if (owner.OneTurnData.isRewardTime && pb.CurrentState == (long)StateMachine.StateType.Run
            && !pb.RelayOrGhostState
            && pb.CurrentState != (long)StateMachine.StateType.DeadFall
            && !pb.ringRoadState
            && !pb.RideState)
        {
            // The flag is cleared before TransferControl is added, so a reward leads to only one
            // switch into travel mode.
            owner.OneTurnData.isRewardTime = false;
            owner.gameObject.AddComponent<TransferControl>().IntoTravelMode();
        }
    }

    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);

        if (!pb)
        {
            return;
        }

        // Saved so the next OnBegin can place the player here, unless Reset overwrites startPos
        // first.
        startPos = pb.transform.position;
        lastOverrun = overrunDistance;

        SceneAssetManager.Instance.OnSceneReady = null;
    }

    /// <summary>
    /// Rebinds a player to this mode without loading any scenes. Its movement callback reports
    /// distance and meters but no score.
    /// </summary>
    public void Resume(PlayerBehaviour _pb)
    {
        pb = _pb;
        AudioController.Instance.SetAudioSource(pb.gameObject);
        pb.ResetPetPosition();

        pb.PawnContorl.enablePawnMove = true;

        (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;

        FollowCameraBase.SetCamera(FollowCameraBase.CamType.Normal, pb.transform, 0.0f);

        pb.PawnContorl.OnMoveDelta = v =>
            {
                overrunDistance += v.z;
                GameFlow.Instance.OneTurnData.meters = (int)overrunDistance;

                UIManager.UIEventNotify(UIEventType.ShowDisctance, GameFlow.Instance.OneTurnData.meters);

                GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.RunOverMeter, GameFlow.Instance.OneTurnData.meters);
                GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.RunOverMeter, GameFlow.Instance.OneTurnData.meters);

                if (pb.PawnContorl.lastPos.y < -20)
                {
                    pb.Dead();
                }
            };

        // Distance is set again from the player's world z, so the next Run works out the segment
        // from the actual position.
        overrunDistance = pb.transform.position.z;

        pb.SetState((long)StateMachine.StateType.Run);
    }

    private void CreateLoadQueue()
    {
        loadQueue.Clear();
        runQueue.Clear();
        fileQueue.Clear();

        _overrunCount = -1;

        DataFileManager.Instance.ClearCache("EndlessLogic");
        var datas = DataFileManager.Instance.GetData<EndlessLogic>("EndlessLogic");

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < datas.Count; ++i)
        {
            // Only version-2 rows are used. Each row expands into every id in its normal scene
            // group, and all of them share the row's suffix and loop flag.
            if (datas[i].version != 2)
            {
                continue;
            }

            int[] ids = SceneAssetManager.Instance.GetSceneGroup(SceneType.Normal, datas[i].id, false);
            for (int j = 0; j < ids.Length; j++)
            {
                loadQueue.Enqueue(new EndlessLogic { id = ids[j], fileSuffix = datas[i].fileSuffix, loopFlag = datas[i].loopFlag });
            }

            sb.AppendFormat("{0},", datas[i].id);
        }
        Debuger.Log("loadQueue:" + sb.ToString());


        int[] forcedSceneIds = GameFlow.Instance.loadQueue;
        // A non-empty forced list from GameFlow replaces the data-driven queue entirely. Every
        // forced entry loops and has an empty suffix.
        if (forcedSceneIds.Length > 0)
        {
            loadQueue.Clear();
            for (int i = 0; i < forcedSceneIds.Length; i++)
            {
                loadQueue.Enqueue(new EndlessLogic { id = forcedSceneIds[i], fileSuffix = string.Empty, loopFlag = true });
            }
        }
    }

    /// <summary>
    /// Looping entries go back to the tail, so the queue cycles, while non-looping ones are used
    /// once. Example: with [A loop, B no-loop] the calls return A, B, A, A and so on. When the
    /// queue is empty it returns 1 and records nothing for GetNextRun or GetNextFile.
    /// </summary>
    public int GetNextLoad()
    {
        if (loadQueue.Count > 0)
        {
            EndlessLogic logic = loadQueue.Dequeue();
            if (logic.loopFlag)
            {
                loadQueue.Enqueue(logic);
            }
            runQueue.Enqueue(logic.id);
            fileQueue.Enqueue(logic.fileSuffix);

            return logic.id;
        }
        return 1;
    }

    public int GetNextRun()
    {
        if (runQueue.Count > 0)
        {
            return runQueue.Dequeue();
        }

        // Falls back to 1, the same as GetNextLoad's empty case.
        return 1;
    }

    public string GetNextFile()
    {
        if (fileQueue.Count > 0)
        {
            return fileQueue.Dequeue();
        }

        return string.Empty;
    }

    public int overrunCount
    {
        get
        {
            return _overrunCount;
        }
        set
        {
            if (_overrunCount != value)
            {
                _overrunCount = value;
                OnEnterNewRoad(GetNextRun());
            }
        }
    }

    /// <summary>
    /// Makes the cached root for this id the current one, updates the cache, loads that root's
    /// background for the current distance and sends "Enter_New_Scene" with the root's resource
    /// name.
    /// </summary>
    private void OnEnterNewRoad(int id)
    {
        SceneRoot root = SceneAssetManager.Instance.FindRootInCache(id, SceneType.Normal);
        SceneAssetManager.Instance.SceneRootNow = root;
        SceneAssetManager.Instance.UpdateCache(false);

        // 加载当前场景背景
        SceneAssetManager.Instance.LoadBackground(root, overrunDistance);

        // 场景切换的回调,事件中心
        GlobalEvent.Instance.Notify("Enter_New_Scene", root.resName);
    }
}
