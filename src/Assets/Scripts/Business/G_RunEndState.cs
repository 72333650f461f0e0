/*
 * Ends a run. It saves task and achievement progress and counts the game played. It then returns
 * to the menu for the guide checkpoints, or, by game mode, shows a balance screen or goes to the
 * wait state. Exit tears down the run: pooled flying and block items are recycled, the player, its
 * effect, its pets and the follow camera are destroyed, scenes are cleared, and the endless and
 * level modes are reset for the next run.
 */
using UnityEngine;
using GameCommon;

public class G_RunEndState : FSMState<GameFlow>
{
    /// <summary>
    /// Whether the balance screen is shown. Callers set it before entering, and Exit clears it.
    /// </summary>
    public bool showReward = false;

	public G_RunEndState(long id) : base(id) 
	{
    }


    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);

        AudioController.Instance.ReplaceRoleID = 0;
        // showReward is passed to the save, so a run ended without rewards saves differently.
        TaskAssetManager.Instance.SaveData(showReward);
        AchieveAssetManager.Instance.SetSaveAchieveData();

        GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.PlayGameTimes, 1);
        GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.PlayInLevelMode, 1);

        PetAssetManager.Instance.SetPetIntimate();


        // At story progress 1 or guide progress 8, the menu replaces any balance screen.
        if (G_GuideMode.IsOpenGuideMode)
        {
            if (SaveDataManager.StoryProgress == 1 ||
                SaveDataManager.GuideProgress == 8)
            {
                UIManager.Instance.ShowUI("UI_Menu");
                owner.SetState((long)GameFlowState.E_Wait);
                return;
            }
        }

        if (GameFlow.Instance.mode == GameFlow.GameMode.Endless)
        {
            if (UIManager.Instance.IsShowing("UI_ActionPro"))
                UIManager.Instance.CloseUI("UI_ActionPro", false);
            UIManager.Instance.CloseUI("UI_Main", true);


			// An endless run without a reward skips the balance screen and goes straight to the
			// wait state.
			if (showReward)
			{
				UIManager.Instance.CloseAllUI(true);
				UIManager.Instance.ShowUI("UI_Balance", RewardAssetManager.Instance.GetBalanceData());
			}
			else
			{
				owner.SetState((long)GameFlowState.E_Wait);
			}
        }
        else if (GameFlow.Instance.mode == GameFlow.GameMode.Level)
        {
			UIManager.Instance.CloseAllUI(true);
			if (showReward)
			{
				// A level run without a reward reopens the level selection on the last level.
				UIManager.Instance.ShowUI("UI_LevelBalance");
			}
			else
			{
				GameFlow.Instance.SetState((long)GameFlowState.E_Wait);
				UIManager.Instance.ShowUI("UI_LevelMode", UI_LevelMode.EnterMode.OpenLast);
			}
        }
    }
    
    public override void Run(GameFlow owner)
    {
        base.Run(owner);
    }

    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);

        // Items are recycled before the scenes are cleared, so they return to the interact pool
        // instead of being lost with the scene.
        ClearOtherItem();

        PlayerBehaviour pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        // Unity's Destroy takes effect at the end of the frame, so pb's effect and pets below can
        // still be read.
        MonoBehaviour.Destroy(pb.gameObject);

        if (pb.Effect)
        {
            MonoBehaviour.Destroy(pb.Effect);
        }

        if (pb.FollowPets != null)
        {
            for (int i = 0; i < pb.FollowPets.Length; ++i)
            {
                PetBehaviour pet = pb.FollowPets[i];
                if (pet != null)
                {
                    MonoBehaviour.Destroy(pet.gameObject);
                }
            }
        }

        MonoBehaviour.Destroy(RuntimeGlobalValue.FollowCameraObj);

        ScenceInteractObjectManager.Instance.Clear();
        SceneAssetManager.Instance.Clear(SceneData.SceneType.All, false);

        (owner.GetState((long)GameFlowState.E_Endless) as G_EndlessMode).Reset();
        (owner.GetState((long)GameFlowState.E_Level) as G_LevelMode).Reset();

        showReward = false;
    }

    /// <summary>
    /// Finds every live flying object and random block in the scene and returns each to the
    /// interact asset pool.
    /// </summary>
    void ClearOtherItem()
    {
        FlyObjControl[] fObjs = MonoBehaviour.FindObjectsOfType<FlyObjControl>();
        RandomBlockControl[] rObjs = MonoBehaviour.FindObjectsOfType<RandomBlockControl>();

        foreach (var fObj in fObjs)
        {
            if (fObj != null)
            {
                InteractAssetManager.Instance.RecycleItem(fObj.gameObject);
            }
        }

        foreach (var rObj in rObjs)
        {
            if (rObj != null)
            {
                InteractAssetManager.Instance.RecycleItem(rObj.gameObject);
            }
        }
    }
}
