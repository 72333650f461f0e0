/*
 * Runs the bonus sky segment between endless runs. Enter freezes the player, loads the Reward
 * scene group, and OnBegin then mounts the player at a high start point, lines up the pets and
 * fixes the camera. Movement of any direction adds to overrunDistance. Once that passes
 * rewardDistance, Run switches to the endless state, and Exit dismounts the player and unloads the
 * Reward scenes.
 */
using UnityEngine;
using GameCommon;

public class G_RewardMode : G_BaseMode 
{
    /// <summary>
    /// Distance in world units the player travels before the segment ends.
    /// </summary>
    public float rewardDistance = 80f;
	private bool checking;

	public G_RewardMode(long id) : base(id) 
	{
    }

    public override void Reset()
    {
        base.Reset();
		
        // The player starts at y 2000, far above the regular course.
        startPos = new Vector3(0f, 2000 , 0f);
		checking = false;
		totalDistance = 0f;
    }

    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);

        JavaCommunication.Instance.OnTDEvent("进入超级模式次数", string.Empty);

        UIManager.UIEventNotify(UIEventType.ShowLogoEffect, "冲上云霄");

        UIManager.Instance.ShowUI("UI_SplashScreen", false);
		UIManager.Instance.CloseUI("UI_Main", false);
		
		// Reset is called again after base.Enter, so distances and checking start from zero on
		// every entry.
		Reset();
		
		pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        // The player stands frozen with animation stopped while the Reward scenes load.
        pb.SetState((long)StateMachine.StateType.Stand);
        pb.PawnContorl.Freeze();
        pb.AnimStats.StopAnimation();

        // Adds each loaded root's length to totalDistance and sets checking once the total passes
        // 100. For example, roots of 60 and 50 give 110.
        SceneAssetManager.Instance.OnSceneReady = delegate(SceneRoot root)
        {
            totalDistance += root.length;

            if (totalDistance > 100f)
                checking = true;
        };

        SceneAssetManager.Instance.LoadSceneGroup(SceneData.SceneType.Reward,
            delegate()
            {
                OnBegin(owner);
                UIManager.Instance.CloseUI("UI_SplashScreen", false);
            });
    }
	
	private void OnBegin(GameFlow owner)
	{
        UIManager.UIEventNotify(UIEventType.ShowRewardProgress, 0);

        // Creates the current ride under the player and plays the riding and hovering loops before
        // the player is moved to startPos.
        pb.RideMount = owner.CreateMountByID(SaveDataManager.CurrentRideID, owner.LocalPlayerObj.transform).GetComponent<MountBehaviour>();
	    pb.AnimStats.MountAnimation("zuoqi");

	    pb.RideMount.SetPlayerPosition(pb);
	    pb.RideMount.SetMountAnimation("xuanfu", WrapMode.Loop);
		
		pb.transform.position = startPos;

        if (pb.FollowPets != null)
        {
            for (int i = 0; i < pb.FollowPets.Length; ++i)
            {
                PetBehaviour pet = pb.FollowPets[i];
                if (pet != null)
                {
                    Vector3 offset = Vector3.zero;
                    // Pets 0 and 1 sit 0.5 behind at heights 1 and 1.4. Pets 2 and 3 sit 0.8
                    // behind at the same heights. Any further pet shares slot 0's offset.
                    switch (i)
                    {
                        case 0:
                            offset = new Vector3(0f, 1f, -0.5f);
                            break;
                        case 1:
                            offset = new Vector3(0f, 1.4f, -0.5f);
                            break;
                        case 2:
                            offset = new Vector3(0f, 1f, -0.8f);
                            break;
                        case 3:
                            offset = new Vector3(0f, 1.4f, -0.8f);
                            break;
                        default:
                            offset = new Vector3(0f, 1f, -0.5f);
                            break;
                    }
                    pet.SetFollow(pb, offset, 0f);
                }
            }
        }

        FollowCameraBase.SetCamera(FollowCameraBase.CamType.Reward, pb.transform, 0f);
        // The fixed camera sits to the side of the player, turned -90 degrees about y.
        RuntimeGlobalValue.FollowCamera.FixCamera(new Vector3(7.5f, 1.45f, 2f), new Vector3(0f, -90f, 0f), pb.transform, 0f);

        pb.PawnContorl.OnMoveDelta = (Vector3 v) => 
        {
            // Unlike the level mode, the full length of the step counts, so any direction advances
            // progress.
            overrunDistance += v.magnitude;
        };

        AudioController.Instance.Play(GameCommon.SoundID.Background_Reward, true, 1);
        pb.SetState((long)StateMachine.StateType.RewardTime);
	}

	public override void Run (GameFlow owner)
	{
		base.Run (owner);
		
        // The comparison is strict: with 80, a distance of 80.5 ends the segment and 80 does not.
        if (overrunDistance > rewardDistance)
        {
            owner.SetState((long)GameFlowState.E_Endless);
        }
	}

	public override void Exit (GameFlow owner)
	{
		base.Exit (owner);

        UIManager.Instance.ShowUI("UI_SplashScreen", false);
        UIManager.UIEventNotify(UIEventType.ShowRewardProgress, 0);
        // The player leaves the mount here, before UI_Main returns.
        pb.RideMount.RemovePlayerFromMount(pb);

        UIManager.Instance.ShowUI("UI_Main");

		// The callback is cleared so later scene loads no longer add to this mode's totalDistance.
		SceneAssetManager.Instance.OnSceneReady = null;
		SceneAssetManager.Instance.Clear(SceneData.SceneType.Reward, false);
	}
}
