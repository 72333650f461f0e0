/*
 * Drives a launched flight. Enter freezes normal movement, zeroes fallSpeed, picks one of two fly
 * animations, makes the follow camera smooth its vertical motion and can attach a trail effect.
 * Run turns the model along its horizontal travel. Exit hands control back and starts a coroutine
 * that fades the trail and then destroys it. SetParam must run before Enter, because Enter reads
 * the animation id, duration and effect flag that SetParam stores.
 */
using UnityEngine;
using System.Collections;
using System;

public class P_JumpFlyState : P_BaseState
{
    private bool showEffect;
    private GameObject effect_caihong;
    private Transform cachedTransform;
    private float jumpTime = 1;
    private int jumpAnimationId = 1;
    private Vector3 lastPos = Vector3.zero;
    public P_JumpFlyState(long id) : base(id)
    {

    }

    /// <summary>
    /// A null or empty param selects animation 1. Any other text goes through Convert.ToInt32, so
    /// non-numeric text throws. time only matters for animation 1, where it sets the playback
    /// speed.
    /// </summary>
    public void SetParam(string param,float time,bool effect = false)
    {
        if (!string.IsNullOrEmpty(param))
        {
            jumpAnimationId = Convert.ToInt32(param);
        }
        else
        {
            jumpAnimationId = 1;
        }
        jumpTime = time;
        showEffect = effect;
    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

        // A trail from an earlier flight whose fade has not finished is destroyed before a new one
        // is requested.
        if (effect_caihong)
        {
            EffectAssetManager.Instance.DestroyEffect(effect_caihong);
        }
        if (showEffect)
        {
            EffectAssetManager.Instance.CreateEffect("tanqi_tuowei", owner.transform,
                o =>
                {
                    effect_caihong = o;
                });
        }

        owner.PawnContorl.enablePawnMove = false;
        owner.PawnContorl.fallSpeed = 0;
        owner.JumpingFlag = 0;

        if (jumpAnimationId == 1)
        {
            // Speed is inversely proportional to jumpTime: 1 s gives 0.733 and 0.5 s gives 1.466,
            // so a shorter flight plays the animation faster.
            float animationSpeed = 0.733f / jumpTime;//调整动作播放速度
            owner.AnimStats.JumpFlyAnimation(animationSpeed);
        }
        else
        {
            owner.AnimStats.JumpFlyAnimation2();
        }
        if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
        {
            (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = true;
        }
        AudioController.Instance.Play(GameCommon.SoundID.Fly, false, 4);

        //弹起方向与相机方向一致
        if (owner.PawnContorl.pawnPitch != 0)
        {
            owner.PawnContorl.SetRotation(0);
            if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
            {
                (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).SwicthToOtherSide(0);
            }
        }
    }

    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);

        if (cachedTransform == null)
        {
            cachedTransform = owner.transform;
        }
        // The direction is the displacement since the previous Run with its vertical part dropped,
        // so the model faces where it is moving horizontally.
        Vector3 dir = cachedTransform.position - lastPos;
        lastPos = cachedTransform.position;
        owner.AnimStats._animation.transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
    }

    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);

        owner.StartCoroutine(OnExit());

        if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
        {
            (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;
        }

        owner.PawnContorl.enablePawnMove = true;
        owner.AnimStats._animation.transform.rotation = Quaternion.identity;
        owner.JumpingFlag = 2;
    }

    IEnumerator OnExit()
    {
        if (!effect_caihong) yield break;
        TrailRenderer[] renders = effect_caihong.GetComponentsInChildren<TrailRenderer>();
        float alp = 255;
        Color32 col = Color.white;

        while (alp > 0 && effect_caihong)
        {
            yield return null;
            for (int i = 0; i < renders.Length; i++)
            {
                if (!renders[i])
                {
                    continue;
                }

                col = renders[i].sharedMaterial.GetColor("_TintColor");
                alp = col.a;
                // The step is only 0.5 × deltaTime, but the cast to byte truncates. Alpha
                // therefore drops by one each frame (255 becomes 254), and a full fade takes about
                // 255 frames.
                alp = Mathf.MoveTowards(alp, 0, Time.deltaTime * 0.5f);
                col.a = (byte)alp;
                (renders[i]).material.SetColor("_TintColor", col);
                // At zero, alpha is set back to 255 before the trail is destroyed. The outer loop
                // also ends early if the trail object disappears.
                if (alp <= 0)
                {
                    col.a = 255;
                    (renders[i]).material.SetColor("_TintColor", col);
                    break;
                }

            }
        }
        EffectAssetManager.Instance.DestroyEffect(effect_caihong);
    }
}
