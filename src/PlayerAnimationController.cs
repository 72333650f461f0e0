/*
 * Plays the player model's animation clips for the movement state machine through Unity's legacy
 * Animation component. Each named action method either calls CrossAnimation with a fixed clip
 * name, wrap mode and fade, or, for run and jump, goes through MoveAnimation. While SetInRideState
 * has stored a mount Animation, MoveAnimation sends the matching PetBehaviour clip to the mount
 * instead. Clips missing from the Animation component are skipped without error, so a model
 * without a given clip keeps its current pose.
 */
using UnityEngine;

/// <summary>
/// 主角动画控制：状态机的各个状态通过这里播放角色模型(Animation)上的动作。
/// 骑乘宠物时(SetInRideState)，角色保持骑乘动作，跑、跳、下落由坐骑播放。
/// </summary>
public class PlayerAnimationController : MonoBehaviour
{
    //角色动作名
    const string AnimRun = "run";
    const string AnimStand = "stand";
    const string AnimStatic = "static";
    const string AnimJump01 = "jump01";       //一段跳
    const string AnimJump02 = "jump02";       //二段跳
    const string AnimJump03 = "jump03";       //一段跳落地
    const string AnimJump05 = "jump05";       //下落
    const string AnimJump06 = "jump06";       //二段跳落地翻滚
    const string AnimJumpFly = "jumpfly";     //蘑菇弹起
    const string AnimJumpFly2 = "jumpfly2";
    const string AnimSlide = "slide";
    const string AnimSlideOut = "slide_out";
    const string AnimSlideRoad = "bounce_1";  //滑轨(空中为bounce_2)
    const string AnimDead = "dead";
    const string AnimVictory = "victory";
    const string AnimFlying = "flying";
    const string AnimGliding = "gliding";
    const string AnimChaining = "chaining";
    const string AnimChaining02 = "chaining02";
    const string AnimClimbing01 = "climbing01";
    const string AnimClimbing02 = "climbing02";
    const string AnimClimbingL = "climbing_l";
    const string AnimClimbingR = "climbing_r";
    const string AnimTrval = "trval";
    const string AnimTrvalL = "trval_l";
    const string AnimTrvalR = "trval_r";
    const string AnimTransform = "transform"; //变身

    /// <summary>
    /// 角色模型上的动画组件
    /// </summary>
    public Animation _animation;

    //骑乘状态下坐骑的动画
    private Animation _rideAnimation;

    void Awake()
    {
        // Takes the first Animation on this object or its children; the field is public, so it can
        // be replaced after Awake.
        _animation = GetComponentInChildren<Animation>();
    }

    #region 基础播放
    public void CrossAnimation(string animationName, WrapMode mode = WrapMode.Loop, int layer = 0, float speed = 1, float fadeLength = 0.3f)
    {
        CrossAnimation(_animation, animationName, mode, layer, speed, fadeLength);
    }

    /// <summary>
    /// Takes the Animation to drive as a parameter so MoveAnimation can send the same settings to
    /// the mount instead of the player model.
    /// </summary>
    void CrossAnimation(Animation anim, string animationName, WrapMode mode, int layer, float speed, float fadeLength)
    {
        if (anim == null || string.IsNullOrEmpty(animationName))
        {
            return;
        }
        if (anim[animationName] == null)
        {
            return;
        }
        // Layer, wrap mode and speed are written to the clip state before CrossFade, so each call
        // overrides whatever an earlier call set for that clip.
        anim[animationName].layer = layer;
        anim[animationName].wrapMode = mode;
        anim[animationName].speed = speed;
        anim.CrossFade(animationName, fadeLength);
    }

    /// <summary>
    /// 直接播放(不过渡)
    /// </summary>
    public void PlayAnimation(string animationName, WrapMode mode, int layer)
    {
        if (_animation == null || _animation[animationName] == null)
        {
            return;
        }
        _animation[animationName].layer = layer;
        _animation[animationName].wrapMode = mode;
        _animation[animationName].speed = 1;
        _animation.Play(animationName);
    }

    /// <summary>
    /// 当前动作播完后再过渡到该动作
    /// </summary>
    public void CrossFadeQueued(string animationName, WrapMode mode, int layer, float speed)
    {
        if (_animation == null || _animation[animationName] == null)
        {
            return;
        }
        // CompleteOthers waits until the animations already playing have finished before the fade
        // starts. The settings below go on the state CrossFadeQueued returns, and the fade length
        // is fixed at 0.3 s.
        AnimationState state = _animation.CrossFadeQueued(animationName, 0.3f, QueueMode.CompleteOthers);
        state.layer = layer;
        state.wrapMode = mode;
        state.speed = speed;
    }

    public void StopAnimation()
    {
        if (_animation != null)
        {
            _animation.Stop();
        }
    }

    public bool IsPlaying(string animationName)
    {
        if (_animation == null || _animation[animationName] == null)
        {
            return false;
        }
        return _animation.IsPlaying(animationName);
    }

    /// <summary>
    /// 动作按当前速度播放一遍的时长
    /// </summary>
    public float GetPlayingAnimTime(string animationName)
    {
        if (_animation == null || _animation[animationName] == null)
        {
            return 0;
        }
        AnimationState state = _animation[animationName];
        // A zero speed would divide by zero, so the plain clip length is returned. Otherwise a 2 s
        // clip at speed 0.5 gives 4 s, and at speed -2 gives 1 s.
        if (Mathf.Approximately(state.speed, 0))
        {
            return state.length;
        }
        return state.length / Mathf.Abs(state.speed);
    }
    #endregion

    #region 骑乘
    /// <summary>
    /// 进入/退出骑乘：mount为坐骑(宠物)对象，null为下坐骑
    /// </summary>
    public void SetInRideState(GameObject mount)
    {
        // A null mount, or a mount without an Animation, clears the field and sends run and jump
        // clips back to the player model.
        _rideAnimation = mount != null ? mount.GetComponentInChildren<Animation>() : null;
    }

    /// <summary>
    /// 坐骑模式(奖励关)角色骑在坐骑上的动作
    /// </summary>
    public void MountAnimation(string animationName)
    {
        // Uses the default loop, layer 0 and 0.3 s fade on the player model, even while riding.
        CrossAnimation(animationName, WrapMode.Loop);
    }

    //骑乘时由坐骑播放跑跳动作，否则由角色播放
    void MoveAnimation(string animationName, string rideAnimationName, WrapMode mode, float speed)
    {
        // While riding, only the mount is animated here; the player model keeps the pose set last,
        // such as the one from MountAnimation.
        if (_rideAnimation != null)
        {
            CrossAnimation(_rideAnimation, rideAnimationName, mode, 0, speed, 0.3f);
            return;
        }
        CrossAnimation(animationName, mode, 0, speed);
    }
    #endregion

    #region 跑跳
    public void RunAnimation()
    {
        MoveAnimation(AnimRun, PetBehaviour.RunAnimationName, WrapMode.Loop, 1);
    }

    public void StandAnimation()
    {
        CrossAnimation(AnimStand, WrapMode.Loop);
    }

    public void StaticAnimation()
    {
        CrossAnimation(AnimStatic, WrapMode.Loop);
    }

    public void JumpAnimation01()
    {
        MoveAnimation(AnimJump01, PetBehaviour.JumpAnimationName1, WrapMode.ClampForever, 1);
    }

    public void JumpAnimation02()
    {
        MoveAnimation(AnimJump02, PetBehaviour.JumpAnimationName2, WrapMode.ClampForever, 1);
    }

    public void JumpAnimation03()
    {
        // While riding, the landing maps to the mount's run clip, so the mount goes straight back
        // to running.
        MoveAnimation(AnimJump03, PetBehaviour.RunAnimationName, WrapMode.Once, 1);
    }

    public void JumpAnimation05()
    {
        MoveAnimation(AnimJump05, PetBehaviour.FallAnimationName, WrapMode.Loop, 1);
    }

    public void JumpAnimation06(float speed)
    {
        // The caller's speed reaches both the player clip and the mount clip.
        MoveAnimation(AnimJump06, PetBehaviour.JumpAnimationName3, WrapMode.Once, speed);
    }

    public void JumpFlyAnimation(float speed)
    {
        // Not routed through MoveAnimation, so this plays on the player model even while riding.
        CrossAnimation(AnimJumpFly, WrapMode.ClampForever, 0, speed);
    }

    public void JumpFlyAnimation2()
    {
        CrossAnimation(AnimJumpFly2, WrapMode.ClampForever);
    }
    #endregion

    #region 滑行
    public void SlideAnimation()
    {
        // A 0.1 s fade instead of the default 0.3 s makes the switch into the slide quicker.
        CrossAnimation(AnimSlide, WrapMode.Loop, 0, 1, 0.1f);
    }

    public void Slide_Out_Animation()
    {
        CrossAnimation(AnimSlideOut, WrapMode.Once);
    }

    public void SlideRoadAnimation()
    {
        // Only the bounce_1 clip is played here.
        CrossAnimation(AnimSlideRoad, WrapMode.Loop);
    }
    #endregion

    #region 场景动作
    public void FlyingAnimation()
    {
        CrossAnimation(AnimFlying, WrapMode.Loop);
    }

    public void GlidingAnimation()
    {
        CrossAnimation(AnimGliding, WrapMode.Loop);
    }

    public void ChainingAnimation()
    {
        CrossAnimation(AnimChaining, WrapMode.Loop);
    }

    public void ChainingAnimation02()
    {
        CrossAnimation(AnimChaining02, WrapMode.Loop);
    }

    public void ClimbingAnimation01()
    {
        CrossAnimation(AnimClimbing01, WrapMode.Loop);
    }

    public void ClimbingAnimation02()
    {
        CrossAnimation(AnimClimbing02, WrapMode.Loop);
    }

    public void ClimbingAnimationL()
    {
        // ClampForever holds the last frame until another clip is crossfaded in.
        CrossAnimation(AnimClimbingL, WrapMode.ClampForever);
    }

    public void ClimbingAnimationR()
    {
        CrossAnimation(AnimClimbingR, WrapMode.ClampForever);
    }

    public void TrvalAnimation()
    {
        CrossAnimation(AnimTrval, WrapMode.Loop);
    }

    public void TrvalAnimation_L()
    {
        CrossAnimation(AnimTrvalL, WrapMode.Loop);
    }

    public void TrvalAnimation_R()
    {
        CrossAnimation(AnimTrvalR, WrapMode.Loop);
    }

    public void TransformAnimation(float speed)
    {
        // Once plays the clip a single time at the caller's speed; GetPlayingAnimTime can give the
        // resulting duration.
        CrossAnimation(AnimTransform, WrapMode.Once, 0, speed);
    }
    #endregion

    #region 结束
    public void DeadAnimation()
    {
        // The short 0.1 s fade and ClampForever keep the final death pose after the clip ends.
        CrossAnimation(AnimDead, WrapMode.ClampForever, 0, 1, 0.1f);
    }

    public void VictoryAnimation()
    {
        CrossAnimation(AnimVictory, WrapMode.Once);
    }
    #endregion
}
