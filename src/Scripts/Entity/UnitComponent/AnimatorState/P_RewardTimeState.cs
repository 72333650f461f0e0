/*
 * Flies the unit forward during a reward phase. Enter parents the unit under a new empty object
 * and freezes normal movement. Touch-downs nudge a height offset. Run moves the object forward in
 * world space and toward the offset height, and turns the global light to the object's rotation.
 * Exit unparents the unit, destroys the object and restores the saved light rotation.
 */
using UnityEngine;
using System;

/// <summary>
/// 获奖励状态 升空后向前飞行
/// </summary>
public class P_RewardTimeState : P_BaseState
{
    const float maxOffet = 2f;

    float moveDeltaZ;
    public float speed = 4f;
    private Transform followTarget;
    private Quaternion saveLightRotation;
    float startPosY = 0f;
    public P_RewardTimeState(long id) : base(id)
    {

    }
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        EasyTouch.On_TouchDown += On_TouchDown;
        saveLightRotation = RuntimeGlobalValue.GlbDirLit.transform.rotation;
        owner.PawnContorl.enablePawnMove = false;
        owner.AnimStats.FlyingAnimation();

        followTarget = new GameObject("_TimeRewardObj").transform;
        followTarget.position = owner.transform.position;
        followTarget.rotation = owner.transform.rotation;
        // The unit moves only by following this parent. Exit must unparent before destroying the
        // parent, or the unit would be destroyed with it.
        owner.transform.parent = followTarget;
        owner.transform.localPosition = Vector3.zero;
        owner.transform.localRotation = Quaternion.identity;
        startPosY = followTarget.position.y;
        moveDeltaZ = 0;
    }

    void On_TouchDown(Gesture gesture)
    {
        if (gesture.deltaPosition.y > 0)
        {
            // Each touch-down adds or removes deltaTime × 5, depending on the vertical drag
            // direction. The value is not clamped here, so after pushing it to 3 the height stays
            // at the cap of 2 until the value falls back below 2.
            moveDeltaZ += Time.deltaTime * 5;
        }
        else if (gesture.deltaPosition.y < 0)
        {
            moveDeltaZ -= Time.deltaTime * 5;
        }
    }

    public override void Run(UnitBehaviour owner)
    {

        base.Run(owner);
        if (RuntimeGlobalValue.GlbDirLit)
        {
            RuntimeGlobalValue.GlbDirLit.transform.rotation = followTarget.rotation;
        }

        Vector3 nexPos = followTarget.position + Vector3.forward * speed * Time.deltaTime;
        // Height is the start height plus the offset clamped to 0–2; with moveDeltaZ at 0.5 the
        // target is startPosY + 0.5. MoveTowards caps each step at 10 × deltaTime, which eases
        // height changes.
        nexPos.y = startPosY + Mathf.Clamp(moveDeltaZ, 0, maxOffet);
        followTarget.position = Vector3.MoveTowards(followTarget.position, nexPos, Time.deltaTime * 10);
    }

    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
        EasyTouch.On_TouchDown -= On_TouchDown;
        owner.PawnContorl.enablePawnMove = true;
        owner.PawnContorl.fallSpeed = 0;
        owner.JumpingFlag = 0;
        owner.transform.parent = null;
        UnityEngine.Object.Destroy(followTarget.gameObject);
        RuntimeGlobalValue.GlbDirLit.transform.rotation = saveLightRotation;
    }
}
