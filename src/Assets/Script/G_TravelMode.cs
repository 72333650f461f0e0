/*
 * Runs the travel stage of the game flow as one mode. Enter resets the state, prepares the local
 * player and loads the travel scene group, and when loading finishes OnBegin places the player and
 * pets and starts the travel state. Each loaded scene adds its length to totalDistance, and each
 * player move adds to overrunDistance. Run compares the two every tick, first stopping the follow
 * camera and then switching the flow to endless mode. Exit removes the scene hook and clears the
 * travel scenes.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Cryptography;
using GameCommon;


/// <summary>
/// G_TravelMode
/// 穿越模式
/// </summary>
public class G_TravelMode : G_BaseMode
{
    //停止向右跟随
    private bool stopFollow = false;
    public G_TravelMode(long id)
        : base(id)
    {

    }

    public override void Reset()
    {
        base.Reset();
        base.startPos = new Vector3(0, 1000f, 0);
        // Run does nothing while this stays zero, and Enter loads the scene group only when it is
        // zero.
        this.totalDistance = 0f;
        this.stopFollow = false;

    }
    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);
        EasyTouch.SetEnabled(true);
        UIManager.UIEventNotify(UIEventType.ShowLogoEffect, "时空穿越");
        Reset();

        UIManager.Instance.CloseUI("UI_Main");

        pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        pb.PawnContorl.EnableShadow(false);

        pb.PawnContorl.Freeze();//保证游戏开始时 角色是朝向前方

        pb.AnimStats.StopAnimation();

        // Registered before loading, so every scene root that becomes ready adds its length to the
        // distance the player must cover.
        SceneAssetManager.Instance.OnSceneReady = (SceneRoot root) =>
        {
            totalDistance += root.length;
        };
        if(totalDistance == 0)
            SceneAssetManager.Instance.LoadSceneGroup(SceneData.SceneType.Travel, () =>
        {
            OnBegin(owner);
        });

        JavaCommunication.Instance.OnTDEvent("进入穿越模式次数");
    }

    /// <summary>
    /// Called once the travel scenes are loaded; the player is put back at startPos with unit scale
    /// and no rotation before the travel state starts.
    /// </summary>
    private void OnBegin(GameFlow owner)
    {

        ///确保角色天空岛时候可以正常移动
        pb.PawnContorl.enablePawnMove = true;

        pb.gameObject.transform.localScale = Vector3.one;
        pb.transform.position = startPos;
        pb.transform.rotation = Quaternion.identity;

        foreach (var item in pb.FollowPets)
        {
            if (item)
                item.gameObject.SetActive(true);
        }

        if (pb.FollowPets != null)
        {
            for (int i = 0; i < pb.FollowPets.Length;i++ )
            {
                var item = pb.FollowPets[i];
                if (item != null)
                {
                    Vector3 offsets = Vector3.zero;

                    // Pets 0 and 1 sit right and left, slightly behind and above; pets 2 and 3 sit
                    // further back and lower; any extra pet reuses slot 0's offset.
                    switch (i)
                    {
                        case 0:
                            offsets = new Vector3(0.5f, 0.7f, -0.5f);
                            break;
                        case 1:
                            offsets = new Vector3(-0.5f, 0.7f, -0.5f);
                            break;
                        case 2:
                            offsets = new Vector3(0.5f, 0.3f, -0.8f);
                            break;
                        case 3:
                            offsets = new Vector3(-0.5f, 0.3f, -0.8f);
                            break;
                        default:
                            offsets = new Vector3(0.5f, 0.7f, -0.5f);
                            break;
                    }
                    item.SetFollow(pb, offsets, 0f);
                }
            }
        }

        // Adds the length of each movement step, so overrunDistance counts path length travelled
        // rather than straight-line displacement.
        pb.PawnContorl.OnMoveDelta = (Vector3 v) => {
            overrunDistance += v.magnitude;
        };

        AudioController.Instance.Play(SoundID.Background_Travel);

        pb.SetState((long)StateMachine.StateType.TravelTime);
    }

    public override void Run(GameFlow owner)
    {
        base.Run(owner);
        if (totalDistance == 0)
            return;

        // Example: with totalDistance 500, the camera stops following past 480 and the flow
        // switches to endless past 490.
        if (!stopFollow && overrunDistance > totalDistance - 20)
        {
            stopFollow = true;
            RuntimeGlobalValue.FollowCamera.enabled = false;

            SceneAssetManager.Instance.UpdateCacheAuto((int)SceneData.SceneType.Travel);
        }

        if (overrunDistance > totalDistance - 10)
        {
            owner.SetState((long)GameFlowState.E_Endless);
        }
    }

    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);

        pb.PawnContorl.EnableShadow(true);
        UIManager.Instance.ShowUI("UI_SplashScreen", false, UIManager.UIRootType.Normal);

        // Cleared so that scenes loaded after this mode no longer add to totalDistance.
        SceneAssetManager.Instance.OnSceneReady = null;
        SceneAssetManager.Instance.Clear(SceneData.SceneType.Travel);
    }
}
