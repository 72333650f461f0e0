/*
 * Drives a companion pet that trails the local player, tracks a skill cooldown and applies evolve
 * bonuses from ExtraSkills. Start reads ExtraSkills, so it must be assigned before then, and
 * SetFollow must be called before LateUpdate will move the pet. The OnCoolDown coroutine fills
 * time toward SkillCoolDown and reports the fraction to the UI. Gems add to time, and a
 * "Pet_Skill_Used" global event for this pet's type starts a PetSkillControl once the bar is full.
 * During a boss fight, every fifth coin launches a projectile effect that hits the boss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;

public class PetBehaviour : FSMOwner<PetBehaviour>
{

    public static string RunAnimationName = "run";
    public static string JumpAnimationName1 = "ride_jump1";
    public static string JumpAnimationName2 = "ride_jump2";
    public static string JumpAnimationName3 = "ride_jump3";
    public static string FallAnimationName = "fall2";

    SkinnedMeshRenderer[] PetRender;

    Animation _animation;

    public bool isFollow = true;
    PlayerBehaviour _FollowTarget;
    PlayerBehaviour pb;
    Vector3 _localPos = new Vector3(0, 0, 0);
    float _pitch = 0f;
    public PetType PType;
    public PetSkillType SkillType;
    public float SkillData;
    public float SkillDuration;
    public float SkillCoolDown;
    public bool IsGrounded;

    public Dictionary<PetEvolveData.EvolveSkill, float> ExtraSkills = null;

    public float Rate_Gem = 0;
    public float Rate_Time = 0;
    public float Rate_Duration = 0;
    public float Rate_Addtion;

    public bool isRealeyes = false;
    private GameObject effect_realEyes;
    private GameObject effect_flush;


    void Start()
    {
        GlobalEvent.Instance.Subscribe("Pet_Skill_Used", OnEvent);
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        PetRender = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        _animation = GetComponentInChildren<Animation>();

        if (PType == PetType.Mount)
        {
            gameObject.AddComponent<Rigidbody>();
            gameObject.AddComponent<SphereCollider>();
            gameObject.GetComponent<SphereCollider>().radius = 0.3f;
            gameObject.GetComponent<SphereCollider>().center = Vector3.up * 0.18f;
        }

        // Each bonus is 0 unless the matching evolve skill is present. Example: a SkillCoolDown of
        // 30 with E_CoolDown 5 becomes 25.
        isRealeyes = ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes) ? true : false;
        Rate_Gem = ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_CollectGem) ? ExtraSkills[PetEvolveData.EvolveSkill.E_CollectGem] : 0;
        Rate_Time = ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_CoolDown) ? ExtraSkills[PetEvolveData.EvolveSkill.E_CoolDown] : 0;
        SkillCoolDown -= Rate_Time;
        Rate_Duration = ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_Duration) ? ExtraSkills[PetEvolveData.EvolveSkill.E_Duration] : 0;
        SkillDuration = SkillDuration + Rate_Duration;
        Rate_Addtion = ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_CollectGemAddtion) ? ExtraSkills[PetEvolveData.EvolveSkill.E_CollectGemAddtion] : 0;
        if (PType == PetType.PropertyAddtion)
        {
            // A property-boost pet adds its gem bonus to each pet in the player's first three
            // follow slots that is of another type.
            for (int i = 0; i < 3; i++)
            {
                PetBehaviour b = pb.FollowPets[i];
                if (b != null && b.PType != PetType.PropertyAddtion)
                    b.Rate_Addtion += Rate_Addtion;
            }
        }

        // The energy-full skills start with a full bar, so the skill can be used at once. Because
        // of the else, E_AddJump3 adds the player's third jump state, reachable from Jump_2 and
        // Fall, only when neither energy-full skill is present.
        if (ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFull)
            || ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes))
        {
            time = SkillCoolDown;
        }
        else if (ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_AddJump3))
        {
            pb.AddState(new P_Jump_3State(3));
            pb.AddTransition((long)StateMachine.StateType.Jump_2, 3);
            pb.AddTransition((long)StateMachine.StateType.Fall, 3);
        }

        // The cooldown fills only for non-property pets, and for a mount only when it has
        // E_RideAndSprint.
        if (PType != PetType.PropertyAddtion)
        {
            oncd = true;
            if (PType == PetType.Mount && !ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_RideAndSprint))
                oncd = false;
        }

        StaticEffect();
        CrossAnimation(RunAnimationName);
        StartCoroutine("OnCoolDown");
    }

    public void StaticEffect()
    {
        if (PType == PetType.Mount && ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes))
        {
            Transform head = Helper.FindChildByName(this.transform, "Head");
            if (head != null)
            {
                // Only the first effect the callback returns is stored.
                EffectAssetManager.Instance.CreateEffect("pet_lang_zhenshizhiyan", head, (obj) =>
                {
                    if (effect_realEyes == null) effect_realEyes = obj;
                });
            }
        }
    }

    public void FullScreenFlush()
    {
        // A new flash is made only while none is held. It is destroyed after 1 s, after which the
        // destroyed reference compares equal to null and another flash can be made.
        if (effect_flush == null)
            EffectAssetManager.Instance.CreateEffect("pet_lang_baozha", this.transform, (obj) =>
            {
                effect_flush = obj;
                EffectAssetManager.Instance.DestroyEffect(effect_flush, 1f);
            });
    }

    #region fsm
    /// <summary>
    /// Registers the pet's run, jump, fall, stand and second-jump states after the base FSM setup.
    /// </summary>
    protected override void SetUpFSM()
    {
        base.SetUpFSM();

        //add states
        AddState(new Pet_RunState((long)EPetState.PET_Run));
        AddState(new Pet_JumpState((long)EPetState.PET_Jump1));
        AddState(new Pet_FallState((long)EPetState.PET_Fall));
        AddState(new Pet_StandState((long)EPetState.PET_Stand));
        AddState(new Pet_Jump2State((long)EPetState.PET_Jump2));
    }
    #endregion

    #region animation
    public void CrossAnimation(string animationName, WrapMode mode = WrapMode.Loop, int layer = 0, float speed = 1, float fadeLength = 0.3f)
    {
        // When another clip is requested, the run clip's wrap mode goes back to Default before the
        // cross-fade.
        if (animationName != RunAnimationName && _animation != null && _animation[RunAnimationName] != null)
        {
            _animation[RunAnimationName].wrapMode = WrapMode.Default;
        }

        // A missing Animation, an empty name or an unknown clip makes the call do nothing.
        if (_animation == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(animationName))
        {
            return;
        }

        if (_animation[animationName] == null)
        {
            return;
        }

        _animation[animationName].layer = layer;
        _animation[animationName].wrapMode = mode;
        _animation[animationName].speed = speed;
        _animation.CrossFade(animationName, fadeLength);
    }

    public bool AnimationIsPlaying(string animName = "")
    {
        if (_animation[animName] != null)
            return _animation.IsPlaying(animName);
        else
            return false;
    }
    #endregion

    #region skillAndRideEvet
    bool oncd = false;
    float time = 0;
    IEnumerator OnCoolDown()
    {
        // The cooldown does not advance until the UI_Main page is showing.
        while (!UIManager.Instance.IsShowing("UI_Main"))
        {
            yield return null;
        }
        while (true)
        {
            // time grows by SkillData per second until it passes SkillCoolDown. Example: SkillData
            // 2 and SkillCoolDown 30 fill the bar in 15 s, and the UI receives time /
            // SkillCoolDown each frame.
            if (oncd && time <= SkillCoolDown)
            {
                time = time + SkillData * Time.deltaTime;
                if (PType == PetType.Skill)
                {
                    UIManager.UIEventNotify(UIEventType.CD_PetSkill, time / SkillCoolDown);
                }
                else if (PType == PetType.Mount)
                {
                    UIManager.UIEventNotify(UIEventType.CD_PetMount, time / SkillCoolDown);
                }
            }
            yield return null;
        }
    }

    public void ResetCoolDown()
    {
        // Restarting the coroutine makes the cooldown wait for UI_Main again, and any running
        // PetSkillControl is removed.
        time = 0;
        if (ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFull)
            || ExtraSkills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes))
            time = SkillCoolDown;
        StopCoroutine("OnCoolDown");
        StartCoroutine("OnCoolDown");

        if (gameObject.GetComponent<PetSkillControl>())
            Destroy(gameObject.GetComponent<PetSkillControl>());
    }
    #endregion

    void LateUpdate()
    {
        if (!_FollowTarget) return;

        if (isFollow) RunningFollower();
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the global event from calling into this destroyed pet.
        GlobalEvent.Instance.Unsubscribe("Pet_Skill_Used", OnEvent);
    }

    public void SetFollow(PlayerBehaviour target, Vector3 lPos, float pitch)
    {
        _FollowTarget = target; _localPos = lPos; _pitch = pitch;
        // The pet starts on the target itself; lPos is the follow offset in the target's local
        // space.
        transform.position = target.transform.position;
    }

    /// <summary>
    /// 响应事件并且使用宠物技能，启动CD
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="para"></param>
    void OnEvent(string eventId, object para)
    {
        if (eventId == "Pet_Skill_Used")
        {
            // Every pet receives the event. Only a pet with a full bar and the PetType passed in
            // para starts its skill, which resets time to 0.
            if (time < SkillCoolDown) return;//CD中，无法使用技能
            if ((PetType)para == PType)
            {
                time = 0;
                gameObject.AddComponent<PetSkillControl>().Begin(this);
            }
        }
    }

    /// <summary>
    /// 显示隐藏
    /// </summary>
    public bool PetRenderOn
    {
        // Visibility is read from the first renderer only, while the setter changes all renderers
        // and the real-eyes effect.
        get { return PetRender[0].enabled; }
        set
        {
            for (uint i = 0; i < PetRender.Length; i++)
            {
                PetRender[i].enabled = value;
            }
            if (effect_realEyes)
                effect_realEyes.SetActive(value);
        }
    }

    public void EatGem(ScenceInteractItem item)
    {
        // Example: Rate_Gem 0.5 and Rate_Addtion 0.2 move the bar 0.7 closer per gem, for pets
        // whose cooldown fills.
        if (oncd)
            time += Rate_Gem + Rate_Addtion;
    }

    /// <summary>
    /// 宠物打boss技能
    /// </summary>
    bool finished = false;
    int count = 0;
    GameObject effect;
    GameObject effect_xuli;
    public void EatCoin()
    {
        if (pb.FightingBoss)
        {
            if (!pb.FightingBoss.PosOk)
                return;
            // While an attack is in flight, finished is true, so count stays at 0 and coins are
            // ignored. Otherwise the fifth coin spawns the charge effect on the Head child, and
            // its callback starts PlayEffect.
            if (!finished)
                count++;
            if (count < 5)
                return;	//5个宠物粮产生一次攻击
			EffectAssetManager.Instance.CreateEffect("chongwu_xuli", Helper.FindChildByName(gameObject.transform, "Head").transform, (eff) =>
            {
                finished = true;
                count = 0;
                effect_xuli = eff;
                StartCoroutine("PlayEffect", pb);
            });
        }
    }



    float factor = 0;
    IEnumerator PlayEffect(PlayerBehaviour pb)
    {
        // The charge effect is scheduled to be removed after 1 s, and the attack effect appears at
        // the pet 0.35 s later.
        EffectAssetManager.Instance.DestroyEffect(effect_xuli, 1f);
        yield return new WaitForSeconds(0.35f);	//蓄力特效间隔
        EffectAssetManager.Instance.CreateEffect("Pet_gongji_boss", gameObject.transform.position, (eff) =>
        {
            effect = eff;
        });
        // The attack effect is deactivated and then activated again after a brief wait.
        effect.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.001f);
        effect.gameObject.SetActive(true);

        float ranPos = Random.Range(0f, 0.3f);
        // A temporary target object sits 1 unit above the boss and 0.5 along z; it is destroyed at
        // the end of the coroutine.
        Vector3 pos = pb.FightingBoss.gameObject.transform.position + Vector3.up + new Vector3(0, 0, 0.5f);	//0.5f rightSide, effectsLocalPos
        GameObject go = new GameObject();
        go.transform.position = pos;
        // On arrival the effect is removed and finished is cleared, so coins count again. A hit
        // particle is spawned, and the boss, if still present, takes one hit.
        effect.gameObject.AddComponent<FlyObjControl>().StartMove(go.transform, 0f, 0.8f, () =>	//攻击飞行，speed:0.8f speed up faster, delay:0
        {
            EffectAssetManager.Instance.DestroyEffect(effect);
            finished = false;
            //particle
            EffectAssetManager.Instance.CreateEffect("effect_ct01_all", go.transform.position + new Vector3(1.8f, 0, 0) + Vector3.one * ranPos * 2, (eff) =>
            {
                EffectAssetManager.Instance.DestroyEffect(eff, 0.3f);
            });

            if (pb.FightingBoss)
            {
                pb.FightingBoss.BeHit(1);
            }
        });
        yield return new WaitForSeconds(1f);
        // A second hit particle, with half the random scatter of the first, plays 1 s after
        // launch.
        EffectAssetManager.Instance.CreateEffect("effect_ct01_all", go.transform.position + new Vector3(1.8f, 0, 0) + Vector3.one * ranPos, (eff) =>
        {
            EffectAssetManager.Instance.DestroyEffect(eff, 0.4f);
        });
        Destroy(go); //removed after using
    }

    /// <summary>
    /// 目标角色是否失去了控制，比如当前在空中时，进入这里就表示处于失控状态
    /// </summary>
    /// <value><c>true</c> if lost control; otherwise, <c>false</c>.</value>
    bool LostControl
    {
        get
        {
            if (!_FollowTarget.PawnContorl.enablePawnMove) return true;
            if (_FollowTarget.CurrentState == (long)StateMachine.StateType.CarEnter) return true;
            return false;
        }
    }

    bool entered = false;
    /// <summary>
    /// 进入退出骑乘状态的特效控制
    /// </summary>
    void EffectControl(bool control)
    {
        // entered marks the pet as hidden with the rider; either way, a puff effect plays 0.5
        // above the pet for 0.85 s.
        entered = control;
        PetRenderOn = !control;
        EffectAssetManager.Instance.CreateEffect("yan_boom", this.transform, (o) =>
        {
            o.transform.localPosition += Vector3.up * 0.5f;
            EffectAssetManager.Instance.DestroyEffect(o, .85f);
        });
    }

    bool forceFollow = false;
    void RunningFollower()
    {
        // Beyond 20 units the pet closes the gap three times faster and, if grounded, is marked to
        // teleport. At 60 fps the normal factor of 10/60 moves it about a sixth of the remaining
        // distance per frame.
        if (Vector3.Distance(transform.position, _FollowTarget.transform.position) > 20)
        {
            factor = 30 * Time.deltaTime;
            if (IsGrounded)
                forceFollow = true;
        }
        else
            factor = 10 * Time.deltaTime;

        // While the player rides, neither the position nor the rotation is updated.
        if (pb.RideState) return;

        Vector3 newpos = Vector3.Lerp(transform.position, _FollowTarget.transform.TransformPoint(_localPos), factor);
        if (forceFollow)
        {
            forceFollow = false;
            // The snap puts the pet on the player itself, not on the offset point.
            transform.position = _FollowTarget.transform.position;
            EffectAssetManager.Instance.CreateEffect("yan_boom", this.transform, (o) =>
            {
                o.transform.localPosition += Vector3.up * 0.5f;
                EffectAssetManager.Instance.DestroyEffect(o, .5f);
            });
            return;
        }
        else
        {
            if (IsGrounded)
            {
                // On the ground only x and z follow the lerp, and the height is kept. A hidden pet
                // jumps straight to the offset point.
                transform.position = new Vector3(newpos.x, transform.position.y, newpos.z);
                if (!PetRenderOn)
                {
                    transform.position = _FollowTarget.transform.TransformPoint(_localPos);
                }
                if (!entered)
                {
                    // The pet hides when the player enters any of these states or when it is in
                    // its third jump. It reappears only when the player reaches DeadFall.
                    if (_FollowTarget.CurrentState == (long)StateMachine.StateType.Drill || _FollowTarget.CurrentState == (long)StateMachine.StateType.Balance ||
                       _FollowTarget.CurrentState == (long)StateMachine.StateType.CarEnter || _FollowTarget.CurrentState == (long)StateMachine.StateType.Transition || _FollowTarget.CurrentState == (long)StateMachine.StateType.Run ||
                       _FollowTarget.CurrentState == (long)StateMachine.StateType.Magnet ||
                       _FSM.CurrentState == (long)EPetState.PET_Jump3)
                        EffectControl(true);
                }
                else
                {
                    if (entered && _FollowTarget.CurrentState == (long)StateMachine.StateType.DeadFall)
                        EffectControl(false);
                }
            }
            else
            {
                transform.position = newpos;
            }
        }

        // The pet copies the player's rotation on every frame in which it is not riding or
        // teleporting.
        transform.rotation = _FollowTarget.transform.rotation;

    }
}
