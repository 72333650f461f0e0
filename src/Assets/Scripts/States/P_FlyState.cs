/*
 * Flying state: turns off pawn movement, plays the flying animation, forces camera Y smoothing and
 * attaches a flight effect at the player's back mount point. Each frame the animation model is
 * turned to face the horizontal distance moved since the last frame. Exit undoes the camera
 * setting, pawn lock and model rotation, and destroys the effect.
 */
using UnityEngine;
using GameCommon;

public class P_FlyState : P_BaseState
{
    GameObject effectObj;
    Transform cachedTransform;
    /// <summary>
    /// Not reset on Enter, so the first frame's direction is measured from the origin or from where
    /// the last flight ended.
    /// </summary>
    Vector3 lastPos = Vector3.zero;

    public P_FlyState(long id) : base(id) { }
    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        owner.PawnContorl.enablePawnMove = false;
        owner.AnimStats.FlyingAnimation();

        if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
            (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = true;
        AudioController.Instance.Play(SoundID.StartGliding, false, 4);
        EffectAssetManager.Instance.CreateEffect("ggtx_feixing_all", EffectAssetManager.PlayerMountPoint.mp_back, owner.transform, (o) =>
        {
            // The effect arrives through a callback and is kept so that Exit can destroy it.
            effectObj = o;
        });
    }


    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);
        if (cachedTransform == null)
        {
            cachedTransform = owner.transform;
        }

        Vector3 direction = cachedTransform.position - lastPos;
        lastPos = cachedTransform.position;
        // Facing changes only when x and z both changed; movement along one axis, such as (0,0,1),
        // keeps the old facing, and a zero vector never reaches LookRotation.
        if (direction.x != 0f && direction.z != 0f)
        {
            owner.AnimStats._animation.transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0.0f, direction.z));
        }
        
    }
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
        if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
            (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;
        
        owner.PawnContorl.enablePawnMove = true;
        // Undoes the per-frame facing so other states start with the model unrotated.
        owner.AnimStats._animation.transform.rotation = Quaternion.identity;
        GameObject.Destroy(effectObj);
    }
}
