/*
 * Runs a boss fight as a game-flow mode entered from the endless run or from a level. Reset picks
 * the player's start point from the previous state. Enter loads the boss scene group first when
 * coming from endless mode, then calls OnBegin, which places the player, spawns the boss at the
 * start height and ties task updates to movement. Run goes back to endless mode once the boss
 * dies, and Exit lets the boss run its OnExit and clears the boss scene.
 */
using GameCommon;
using static GameCommon.SceneData;
using UnityEngine;

public class G_BossMode : G_BaseMode
{
    public bool isEnterGuide;

    public G_BossMode(long id)
        : base(id)
    {
    }

    public override void Reset()
    {
        base.Reset();

        // If the previous state is neither endless nor level, startPos keeps whatever value it has
        // after base.Reset.
        if (GameFlow.Instance.GetLastState() == (long)GameFlowState.E_Endless)
        {
            // Entry from endless mode puts the fight 3000 units up, and CreateBoss later receives
            // that same y value.
            startPos = new Vector3(0f, 3000f, 5f);
        }
        else if (GameFlow.Instance.GetLastState() == (long)GameFlowState.E_Level)
        {
            startPos = new Vector3(0f, 0f, 5f);
        }
    }

    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);

        //BI统计
        JavaCommunication.Instance.OnTDEvent("进入BOSS战次数", string.Empty);

        // Reset runs after base.Enter, so startPos matches the previous state read at this point.
        Reset();

        pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();

        if (owner.GetLastState() == (long)GameFlowState.E_Endless)
        {
            // From endless mode, OnBegin waits for the boss scene group to finish loading. From a
            // level it starts at once. From any other state OnBegin is not called.
            SceneAssetManager.Instance.LoadSceneGroup(SceneType.Boss, () =>
                {
                    OnBegin(owner);
                });
        }
        else if (owner.GetLastState() == (long)GameFlowState.E_Level)
        {
            OnBegin(owner);
        }
    }

    private void OnBegin(GameFlow owner)
    {
        EasyTouch.SetEnabled(true);

        UIManager.Instance.ShowUI("UI_Main");
        UIManager.UIEventNotify(UIEventType.ShowLogoEffect, "boss来袭");

        pb.gameObject.AddComponent<DayAndNightControl>().Begin(null);

        pb.PawnContorl.enablePawnMove = true;
        pb.gameObject.transform.localScale = Vector3.one;

        pb.transform.position = startPos;

        pb.FightingBoss = owner.CreateBoss(startPos.y).GetComponent<BossBehaviour>();

        pb.ResetPetPosition();

        FollowCameraBase.SetCamera(FollowCameraBase.CamType.Boss, pb.transform, 0.0f);

        // Counts the full magnitude of each move rather than only the forward part, and reports
        // FinalScore instead of CurrentScore.
        pb.PawnContorl.OnMoveDelta = v =>
            {
                overrunDistance += v.magnitude;

                GameFlow.Instance.OneTurnData.meters = (int)overrunDistance;

                GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.RunOverMeter, GameFlow.Instance.OneTurnData.meters);

                int score = RewardAssetManager.Instance.FinalScore();
                GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.GetPoints, score);
            };

        pb.SetState((long)StateMachine.StateType.Run);

        AudioController.Instance.Play(SoundID.BossFight, true);
    }

    public override void Run(GameFlow owner)
    {
        base.Run(owner);

        // Run does nothing more until OnBegin has created a boss.
        if (!pb.FightingBoss)
        {
            return;
        }

        // After a fight entered from a level, Run does not switch state when the boss dies.
        if (pb.FightingBoss.State == BossBehaviour.eBossState.Death && owner.GetLastState() == (long)GameFlowState.E_Endless)
        {
            owner.SetState((long)GameFlowState.E_Endless);
        }
    }

    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);

        UIManager.Instance.ShowUI("UI_SplashScreen", false);
        pb.FightingBoss.OnExit();

        // Clears the scene-ready callback so later scene loads no longer call into this mode.
        SceneAssetManager.Instance.OnSceneReady = null;
        SceneAssetManager.Instance.Clear(SceneType.Boss, false);
    }
}
