/*
 * Ground slide. Enter saves the CharacterController's height, center and radius, shrinks the
 * capsule to 0.3 high and attaches a dust effect. Run can switch back to Run once the space
 * overhead is clear. Exit restores the saved height and center, removes the effect and plays the
 * slide-out animation.
 */
using UnityEngine;
public class P_SlideState : P_BaseState
{
    public P_SlideState(long id) : base(id)
    {

    }

    float saveHeight;
    Vector3 saveCenter = Vector3.zero;
    float saveRadius;
    float newHeight = 0.3f;
    GameObject effectObj;
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

        owner.SlideFlag = 0;//地面Slide
        owner.AnimStats.SlideAnimation();
        
        saveHeight = owner.PawnContorl.controller.height;
        saveCenter = owner.PawnContorl.controller.center;
        saveRadius = owner.PawnContorl.controller.radius;
        timer = 0;
        owner.PawnContorl.controller.height = newHeight;
        // A center of (0, 0.15, 0) is half the new height, which keeps the short capsule at the
        // feet rather than around the old middle.
        owner.PawnContorl.controller.center = Vector3.up * newHeight * 0.5f;

        EffectAssetManager.Instance.CreateEffect("huachan_yanchen_all", owner.transform,
            o =>
            {
                effectObj = o;
            });

        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.SlumpTimes, 1);
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GlideTimes, 1);
    }

    float timer = 0; 
    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);

        if (owner.SlideFlag == 1)
        {
            //头顶上方没有障碍物时退出滑行动作
            RaycastHit hitInfo;
            // Bits 0 and 10 are set, so the ray only hits layers 0 and 10.
            int mask = 1 << 10 | 1;

            bool hasHit = Physics.Raycast(owner.transform.position + Vector3.forward * saveRadius, Vector3.up, out hitInfo, 10, mask);
            // Reads as (hit and distance > saveHeight) or no hit. Either nothing lies within 10
            // units above, or the nearest hit is higher than the standing height. The ray starts
            // saveRadius ahead of the unit.
            if (hasHit && hitInfo.distance > saveHeight || !hasHit)
            {
                owner.SetState((long)StateMachine.StateType.Run);
            }
        }

    }

    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
        if (effectObj)
        {
            EffectAssetManager.Instance.DestroyEffect(effectObj);
        }
        owner.PawnContorl.controller.height = saveHeight;
        owner.PawnContorl.controller.center = saveCenter;

        owner.AnimStats.Slide_Out_Animation();
    }

}
