/*
 * Runs one level of the level mode as a state of the game flow. SetLevelId picks the level's data.
 * On a fresh Enter, the data's scenes load, each loaded scene's length is added to totalDistance,
 * and OnBegin then places the player at the spawn point, hooks distance and score reporting to its
 * movement, and moves on to running, the boss state or the guide state. Resume and ReStart set
 * isResume so the next Enter skips scene loading and reuses the loaded level. EndLevelGame plays
 * an optional victory sequence and hands off to the guide or run-end state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameCommon;

public class G_LevelMode: G_BaseMode
{
	/// <summary>
	/// File names of the current level, rebuilt from levelData.fileList on each fresh Enter and on
	/// ReStart so a new attempt starts from the first entry.
	/// </summary>
	public Queue<string> fileQueue;

	private List<LevelData> levelDatas;
	private LevelData levelData;

	/// <summary>
	/// When true, Enter goes straight to OnBegin and keeps the already loaded scenes. Resume sets
	/// it and Reset clears it.
	/// </summary>
	private bool isResume = false;
    /// <summary>
    /// When true, OnBegin does not attach a RollControl to the player.
    /// </summary>
    private bool isHideRoll = false;

	private int playerId;

    /// <summary>
    /// Where OnBegin places the player. Read from ScenceInteractObjectManager after scene loading,
    /// or passed in through Resume.
    /// </summary>
    private Vector3 spawnPoint = Vector3.zero;
    public G_LevelMode(long id) : base(id)
	{

	}

	public override void Reset()
	{
		base.Reset();

        isResume = false;
        isHideRoll = false;
        UI_ActionPro.ClearUserCount();
	}

    /// <summary>
    /// Falls back to Day when no level is selected, for example before SetLevelId or after a failed
    /// lookup.
    /// </summary>
    public LevelData.WeatherType GetWeatherType()
    {
        if (levelData != null)
        {
            return levelData.weatherType;
        }

        return LevelData.WeatherType.Day;
    }

    /// <summary>
    /// Switches the game into level mode and selects the level. The LevelData table is read once
    /// and cached in levelDatas.
    /// </summary>
    public void SetLevelId(int id)
    {
        GameFlow.Instance.mode = GameFlow.GameMode.Level;

        if (levelDatas == null)
        {
            levelDatas = DataFileManager.Instance.GetData<LevelData>("LevelData");
        }

        // List.Find returns null when no entry has this id, so Enter then builds its fallback
        // level with id 1.
        levelData = levelDatas.Find((LevelData f) => { return f.id == id; });
    }

    /// <summary>
    /// Reports 1 while no level data is set, which matches the id of the fallback level Enter
    /// builds.
    /// </summary>
    public int NowLevelId
    {
        get 
        {
            if (levelData != null)
                return levelData.id;

            return 1;
        }
    }


	public override void Enter(GameFlow owner)
	{
		base.Enter (owner);

        // Only a fresh start reloads scenes. A resume reuses the current scene and spawnPoint.
        if (!isResume)
        {

            // Fallback when no level was selected: a single scene 0 with one file, id 1.
            if (levelData == null)
            {
                levelData = new LevelData()
                {
                    id = 1,
                    sceneList = new List<int>() { 0 },
                    fileList = new List<string>() { "lm_haibian_00" }
                };

            }

            fileQueue = new Queue<string>(levelData.fileList);

            // Each scene root that becomes ready adds its length to the distance inherited from
            // the base mode. For example, two roots of 120 and 80 give 200.
            SceneAssetManager.Instance.OnSceneReady = delegate(SceneRoot root)
            {
                totalDistance += root.length;
            };

            SceneAssetManager.Instance.LoadScenes(levelData.sceneList.ToArray(),
                delegate()
                {
                    // The spawn point is read only after every scene has loaded, because the
                    // interact objects that supply it come from those scenes.
                    spawnPoint = ScenceInteractObjectManager.Instance.spawnPoint;
                    OnBegin(owner);
                    // The background is moved to z -175 only when the level has exactly that one
                    // file, as the fallback level does.
                    if (levelData.fileList.Count == 1 && levelData.fileList[0].Equals("lm_haibian_00"))
                    {
                        SceneAssetManager.Instance.SetBGPosition(new Vector3(0f, 0f, -175f));
                    }
                });
        }
        else
        {
            OnBegin(owner);
        }
	}

	private void OnBegin(GameFlow owner)
	{
		pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        pb.transform.position = spawnPoint;
        pb.transform.rotation = Quaternion.identity;
        pb.PawnContorl.Reset();
        pb.ResetPetPosition();
        FollowCameraBase.SetCamera(FollowCameraBase.CamType.Normal, pb.transform, 0f);
        pb.CreateStaticEffect();

        // Runs on every movement step. Only the forward (z) component counts as distance, so
        // sideways or vertical motion adds nothing.
        pb.PawnContorl.OnMoveDelta = (Vector3 v) =>
        {
            overrunDistance += v.z;

            // The cast truncates, so 12.9 metres shows as 12.
            GameFlow.Instance.OneTurnData.meters = (int)overrunDistance;
            UIManager.UIEventNotify(UIEventType.ShowDisctance, GameFlow.Instance.OneTurnData.meters);

            GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.RunOverMeter, GameFlow.Instance.OneTurnData.meters);

            int addPoints = RewardAssetManager.Instance.FinalScore();
            GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.GetPoints, addPoints);
            
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.GetScore, addPoints);
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.RunOverMeter, GameFlow.Instance.OneTurnData.meters);


            // A player who drops below y -20 has fallen off the course and is killed.
            if (pb.PawnContorl.lastPos.y < -20f)
            {
                pb.Dead();
            }
        };

        UIManager.Instance.CloseUI("UI_LoadingLevel", false);
        // Story mode hands a fresh start to the guide state. A resume always continues the run
        // directly.
        if (G_GuideMode.IsOpenStoryMode == false || isResume)
        {
            SceneAssetManager.Instance.PlayBGAudio();
            // Level 10 goes to the boss state instead of a normal run.
            if (NowLevelId == 10)
            {
                GameFlow.Instance.SetState((long)GameFlowState.E_BossMode);
            }
            else
            {
                pb.SetState((long)StateMachine.StateType.Run);
                UIManager.Instance.ShowUI("UI_Main");
                // The component check stops a second RollControl from being added on repeated
                // begins.
                if (!isHideRoll && pb.gameObject.GetComponent<RollControl>() == null)
                {
                    pb.gameObject.AddComponent<RollControl>();
                }
            }
        }
        else
        {
            owner.SetState((long)GameFlowState.E_GuideMode);
        }
	}

    /// <summary>
    /// Stores the resume parameters, then asks the flow for the level state again so Enter takes
    /// the isResume branch. It uses pb, so OnBegin must have run at least once before.
    /// </summary>
    public void Resume(GameFlow owner, bool isResume, Vector3 spawnPoint, bool isHideRoll = false)
    {
        pb.ResetPetSkill();
        this.isResume = isResume;
        this.spawnPoint = spawnPoint;
        this.isHideRoll = isHideRoll;
        owner.SetState((long)GameFlowState.E_Level);
    }

    public override void Run(GameFlow owner)
    {
        // Skips the frame until OnBegin has assigned the player and its pawn control.
        if (pb == null || pb.PawnContorl == null)
        {
            return;
        }

        base.Run(owner);

        // The fall check also runs every frame, not only when movement is reported.
        if (pb.PawnContorl.lastPos.y < -20f)
        {
            pb.Dead();
        }
    }

    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);
    }

    /// <summary>
    /// The coroutine runs synchronously up to its first yield. Without the victory sequence it
    /// switches state before ResetData runs. With the sequence, ResetData and ResetPetSkill run
    /// first.
    /// </summary>
    public void EndLevelGame(bool finish, G_GuideMode.EnterMode mode)
    {
        GameFlow.Instance.StartCoroutine(OnEndLevelGame(finish, mode));

        ResetData(true, true);
        pb.ResetPetSkill();
    }

    IEnumerator OnEndLevelGame(bool finish, G_GuideMode.EnterMode mode = G_GuideMode.EnterMode.AfterLevel)
    {
        // The victory sequence plays only for a finished level entered with a mode other than
        // AfterLevel. Touch input is disabled for its whole length.
        if (finish == true &&
            mode != G_GuideMode.EnterMode.AfterLevel)
        {
            EasyTouch.SetEnabled(false);
            yield return null;

            UIManager.Instance.CloseUI("UI_Main", true);
            yield return new WaitForSeconds(0.5f);
            pb.SetState((long)StateMachine.StateType.Stand);
            pb.AnimStats.VictoryAnimation();
            yield return GameFlow.Instance.StartCoroutine(OnEndCamera());

            EasyTouch.SetEnabled(true);
        }

        (GameFlow.Instance.GetState((long)GameFlowState.E_GuideMode) as G_GuideMode).SetParam(mode, false);
        // The guide state first gets the mode with false. In story mode it runs next. Otherwise
        // its parameter is overwritten with the real finish flag, and the run-end state shows
        // rewards only when finish is true.
        if (G_GuideMode.IsOpenStoryMode)
        {
            GameFlow.Instance.SetState((long)GameFlowState.E_GuideMode);
        }
        else
        {
            (GameFlow.Instance.GetState((long)GameFlowState.E_GuideMode) as G_GuideMode).SetParam(mode, finish);
            (GameFlow.Instance.GetState((long)GameFlowState.E_RunEnd) as G_RunEndState).showReward = finish;
            GameFlow.Instance.SetState((long)GameFlowState.E_RunEnd);
        }
    }

    /// <summary>
    /// Detaches the follow camera and tweens it over 1.5 s to a point in the player's local space,
    /// facing back toward the player.
    /// </summary>
    IEnumerator OnEndCamera()
    {
        RuntimeGlobalValue.FollowCamera.enabled = false;

        Vector3 targetV = pb.transform.TransformPoint(new Vector3(1.16f, 0.66f, 1.77f));
        Vector3 targetR = new Vector3(10f, -138.5f, -4.05f);

        iTween.MoveTo(RuntimeGlobalValue.FollowCamera.gameObject, targetV, 1.5f);
        iTween.RotateTo(RuntimeGlobalValue.FollowCamera.gameObject, targetR, 1.5f);

        // Waits while the victory animation plays, but no longer than its reported length, so a
        // looping or stuck clip cannot hold the coroutine.
        float endTime = pb.AnimStats.GetPlayingAnimTime("victory");
        while (pb.AnimStats.IsPlaying("victory"))
        {
            endTime -= Time.deltaTime;
            if (endTime <= 0f)
            {
                break;
            }
            yield return null;
        }
        // Stops the tween even if its 1.5 s have not elapsed.
        iTween.Stop(RuntimeGlobalValue.FollowCamera.gameObject);
        yield return null;
    }

	/// <summary>
	/// Restarts the current level without reloading scenes. It saves task and achievement progress,
	/// clears the UI and per-run data, reloads the interact objects, then resumes at the spawn
	/// point.
	/// </summary>
	public void ReStart()
	{
		TaskAssetManager.Instance.SaveData(false);
        AchieveAssetManager.Instance.SetSaveAchieveData();

        TaskAssetManager.Instance.GetData();

		UIManager.UIEventNotify(UIEventType.ShowDisctance, 0);
		UIManager.UIEventNotify(UIEventType.ShowPoints, 0);

		UIManager.Instance.CloseAllUI(true);

		// Reset clears isResume, so the order matters: Resume must set it back to true afterwards.
		Reset();

		fileQueue = new Queue<string>(levelData.fileList);
		SceneAssetManager.Instance.ReLoadInteractObjects();

		GameFlow.Instance.OneTurnData.Clear();

        SlideRoadController src = pb.gameObject.GetComponent<SlideRoadController>();
        if (src != null)
        {
            MonoBehaviour.Destroy(src);
        }

        // Resuming is deferred by 0.01 s, so it runs after this call has finished.
        CustomerUpdateMono.Instance.SetTimer(0.01f, delegate()
        {
            this.Resume(GameFlow.Instance, true, ScenceInteractObjectManager.Instance.spawnPoint, false);
        });
	}

    /// <summary>
    /// player copies the current role into LevelCurRoleID. pet clears the level pet id and the
    /// virtual pet level.
    /// </summary>
    void ResetData(bool player, bool pet)
    {
        if (player)
        {
            SaveDataManager.LevelCurRoleID = SaveDataManager.CurrentRoleID;
        }
        if (pet)
        {
            SaveDataManager.PetIDInLevel = 0;
            PetAssetManager.Instance.VirtualPetLevel = 0;
        }
    }
}
