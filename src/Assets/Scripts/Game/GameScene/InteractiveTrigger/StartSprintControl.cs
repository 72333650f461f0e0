/*
 * Gives the local player a timed start sprint. Start lengthens the duration by a role-based bonus,
 * turns on invincibility, sets the character controller center's z to 0.23, spawns speed-line and
 * shield effects, adds 3 to move speed and reports task and achievement progress. Update counts
 * elapsed time and, once the duration passes, adds a FullScreenCoinControl and removes itself.
 * OnDestroy reverses the speed, center and invincibility changes and destroys the effects.
 */
using UnityEngine;

public class StartSprintControl : MonoBehaviour
{
    /// <summary>
    /// Seconds since the component started, accumulated in Update.
    /// </summary>
    private float time;
    private float existTime = 10f; //角色速度加快持续时间
    private GameObject effectObj;
    private GameObject suduObj;
    private PlayerBehaviour pb;
    private Vector3 oldCenter = Vector3.zero;
    void Start()
    {
        // With no local player, pb stays null, so OnDestroy skips all player restoration while the
        // timer still runs.
        if (GameFlow.Instance.LocalPlayerObj)
        {
            //技能等级升级
            existTime += RoleAssetmanager.Instance.GetStartAndSpeedPro(GameFlow.Instance.mode == GameFlow.GameMode.Endless ? SaveDataManager.CurrentRoleID : SaveDataManager.LevelCurRoleID);

            //无敌状态
            GameFlow.Instance.CurrentMode.invincible = true;

            pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
            // Kept so OnDestroy can put the original center back.
            oldCenter = pb.PawnContorl.controller.center;
            pb.PawnContorl.controller.center = new Vector3(pb.PawnContorl.controller.center.x, pb.PawnContorl.controller.center.y, 0.23f);

            // Effects arrive through callbacks, so these fields may still be null when OnDestroy
            // runs, which then skips them.
            EffectAssetManager.Instance.CreateEffect("effect_suduxian01", RuntimeGlobalValue.FollowCameraObj.transform, delegate(GameObject o) { suduObj = o; });
            EffectAssetManager.Instance.CreateEffect("hudun_01", pb.transform, delegate(GameObject o) { effectObj = o; });
            pb.PawnContorl.moveSpeed += 3;
            
            //完成奔跑进度
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.UseStartSprint, 1);
            GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.BuyStartSpeedProp, 1);
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time > existTime)
        {
            gameObject.AddComponent<FullScreenCoinControl>();
            Destroy(this);
        }
        // Leaving the endless state ends the sprint early, without the coin follow-up.
        if (GameFlow.Instance.CurrentState != (long)GameFlowState.E_Endless)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (pb)
        {
            pb.PawnContorl.moveSpeed -= 3;
            // Keeps speed from ending below the default after the 3 is removed.
            if (pb.PawnContorl.moveSpeed < pb.PawnContorl.GetDefaultSpeed)
            {
                pb.PawnContorl.MoveDefault(-1);
            }
            pb.PawnContorl.controller.center = oldCenter;

            //去除无敌状态
            if (GameFlow.Instance.CurrentState != (long)GameFlowState.E_Wait)
            {
                // Invincibility is left on while the flow is in the wait state.
                GameFlow.Instance.CurrentMode.invincible = false;
            }
        }
        if (suduObj)
        {
            EffectAssetManager.Instance.DestroyEffect(suduObj);
        }
        if (effectObj)
        {
            EffectAssetManager.Instance.DestroyEffect(effectObj);
        }
    }
}
