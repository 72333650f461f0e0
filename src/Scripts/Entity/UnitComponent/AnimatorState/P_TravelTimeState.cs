/*
 * Runs a physics-driven travel ride. Enter instantiates a rigidbody root from the TravelPlayerRoot
 * prefab, parents the player under it, aims the travel camera at it and moves the prefab's capsule
 * collider onto the player. It then subscribes OnFixedUpdate and the touch handlers. Touches on
 * either half of the screen set a steering direction. OnFixedUpdate turns that into force, heading
 * and bank, while Run drives water-surface effects from a downward ray. Exit must undo each
 * subscription and swap, because OnFixedUpdate uses the rigidbody of the root that Exit destroys.
 */
using UnityEngine;
using System;

public class P_TravelTimeState : P_BaseState
{
    public Transform followTarget;
    Rigidbody _rigidbody;

    float speed = 10;
    Quaternion saveLightRotation = Quaternion.identity;
    Vector3 lastTargetPos = Vector3.zero;

    Vector3 horizontalDir = Vector3.zero;

    UnitBehaviour _owner;
    GameObject yongquan;
    GameObject markRoot;
    Transform yongquan_shuihua;
    CapsuleCollider travelCollider;
    Vector3 m_lastPos;
    float m_horizontal;
    float m_inclination;

    public float speedFactor = 1;

    bool enableEffect = true;
    public P_TravelTimeState(long id) : base(id)
    {

    }

    private void Reset()
    {
        m_inclination = 0;
        m_horizontal = 0;

    }

    public override void Enter(UnitBehaviour owner)
    {
        _owner = owner;
        base.Enter(owner);

        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.IntoTravelMode, 1);
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.IntoTravelMode, 1);

        // Stops any tween still running on the player, such as the return rotation that On_TouchUp
        // starts.
        iTween.Stop(owner.gameObject);

        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;

        saveLightRotation = RuntimeGlobalValue.GlbDirLit.transform.rotation;

        owner.PawnContorl.enablePawnMove = false;
        owner.AnimStats.TrvalAnimation();
        Reset();

        UnityEngine.Object asset = AssetLoader.Instance.LoadAsset("TravelPlayerRoot", "Prefabs/");
        followTarget = (UnityEngine.Object.Instantiate(asset) as GameObject).transform;
		
        _rigidbody = followTarget.rigidbody;

        // The root starts at the player's position, so placing the player at local zero leaves it
        // where it was.
        lastTargetPos = followTarget.position = owner.transform.position;

        owner.transform.parent = followTarget;
        owner.transform.localPosition = Vector3.zero;
        owner.transform.localScale = Vector3.one * 1.2f;
        owner.transform.localRotation = Quaternion.identity;
        FollowCameraBase.SetCamera(FollowCameraBase.CamType.Travel, followTarget,0);
        GlobalEvent.Instance.Subscribe("Travel_Speed_Up", OnEvent);

        // The CharacterController is switched off for the ride. The copied capsule sits on the
        // player, a child of the rigidbody, so it acts as part of that rigidbody's compound
        // collider. The prefab's own capsule is then destroyed.
        owner.PawnContorl.controller.enabled = false;
        travelCollider = owner.gameObject.AddComponent<CapsuleCollider>();

        CapsuleCollider saveCla = followTarget.GetComponent<CapsuleCollider>();
        travelCollider.center = saveCla.center;
        travelCollider.radius = saveCla.radius;
        travelCollider.height = saveCla.height;
        travelCollider.direction = saveCla.direction;
        travelCollider.material = saveCla.material;

        GameObject.Destroy(saveCla);

        EffectAssetManager.Instance.CreateEffect("cd_yongquan_all", owner.transform,
            o =>
            {
                yongquan = o;
                yongquan_shuihua = yongquan.transform.FindChildByName("cd_yongquan_shuihua");
            });

        CustomerUpdateMono.Instance.SubscribeFixedUpdate(OnFixedUpdate);

        (owner as PlayerBehaviour).DisableFollowPets(true);
    }

    void OnFixedUpdate()
    {
        // speed is the velocity component along the root's forward axis, so sideways drift does
        // not count.
        speed = Vector3.Dot(_rigidbody.velocity, _rigidbody.transform.forward);
        // Holds forward speed near 10 × speedFactor: below that, a 500-unit force pushes with no
        // drag; at or above it, drag 1 slows the body. With speedFactor 1, a speed of 8 pushes and
        // 12 brakes.
        if (speed < 10 * speedFactor)
        {
            _rigidbody.AddRelativeForce(Vector3.forward * 500f, ForceMode.Force);
            _rigidbody.drag = 0;
        }
        else
        {
            _rigidbody.drag = 1;
        }

        if (!Mathf.Approximately(horizontalDir.x, 0))
        {
            // Steering adds a sideways acceleration of ±speed plus a constant 5 forward, so
            // turning grows stronger with speed; at speed 10 the sideways term is 10.
            _rigidbody.AddRelativeForce(horizontalDir.x * speed, 0, 5, ForceMode.Acceleration);
        }

        if (RuntimeGlobalValue.GlbDirLit)
        {
            RuntimeGlobalValue.GlbDirLit.transform.rotation = followTarget.rotation;
        }

        // Above 2 × speedFactor the heading follows the horizontal path. In FixedUpdate, deltaTime
        // is the fixed step, so at 0.02 with speedFactor 1 the blend factor is 0.2 per step.
        if (speed > 2 * speedFactor)
        {
            if (!(_rigidbody.transform.position.Equals(m_lastPos)))
            {
                Vector3 delta = _rigidbody.transform.position - m_lastPos;
                delta.y = 0;
                _rigidbody.transform.forward = Vector3.Lerp(_rigidbody.transform.forward, delta.normalized, Mathf.Clamp01(Time.deltaTime * 10 * speedFactor));
                m_lastPos = _rigidbody.transform.position;
            }
        }

        Vector3 eulerAngles = _rigidbody.transform.rotation.eulerAngles;
        var inputValue = -horizontalDir.x;

        if (!Mathf.Approximately(inputValue,0))
        {
            // Target bank is −80° × input, scaled by speed/30 clamped to 1. Steering right (x = 1,
            // input −1) at speed 15 aims for 40°.
            float targetSpeedFactor = Mathf.Clamp01((speed/30));
            m_inclination = Mathf.Lerp(m_inclination, (-80)*inputValue*targetSpeedFactor, Time.deltaTime * 2);
        }
        // This pull toward zero runs on every step, so with no input the bank decays back to
        // level.
        m_inclination = Mathf.Lerp(m_inclination,0, Time.deltaTime*2);
        eulerAngles.z = m_inclination;

        _rigidbody.transform.rotation = Quaternion.Euler(eulerAngles);
    }

    void OnEvent(string eventId, object para)
    {
        if (eventId == "Travel_Speed_Up")
        {
        }
    }
    void On_TouchDown(Gesture gesture)
    {
        // The left half of the screen steers left and the right half steers right. The player
        // model yaws toward ±45° at up to 100 × deltaTime degrees per touch-down event.
        if (gesture.position.x < Screen.width * 0.5f)
        {
            horizontalDir = Vector3.left;
            _pb.AnimStats.TrvalAnimation_R();
            _owner.transform.localRotation = Quaternion.RotateTowards(_owner.transform.localRotation, Quaternion.Euler(0, 45, 0), 100 * Time.deltaTime);
        }
        else
        {
            horizontalDir = Vector3.right;
            _pb.AnimStats.TrvalAnimation_L();
            _owner.transform.localRotation = Quaternion.RotateTowards(_owner.transform.localRotation, Quaternion.Euler(0, -45, 0), 100 * Time.deltaTime);
        }
    }

    void On_TouchUp(Gesture gesture)
    {
        horizontalDir = Vector3.zero;
        _pb.AnimStats.TrvalAnimation();          
        // Eases the player's local rotation back to zero over one second.
        iTween.RotateTo(_owner.gameObject, iTween.Hash("rotation", Vector3.zero, "time", 1f, "islocal", true));
    }

    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);

		UnityEngine.RaycastHit hitInfo;
		// Looks straight down from the root, up to 50 units, against layer 0 only.
		bool hasHit = UnityEngine.Physics.Raycast(followTarget.position, -followTarget.up, out hitInfo, 50f, 1);
        if (enableEffect && hitInfo.distance < 0.15f)
        {
            // A splash needs the root near the surface and falling faster than 4. enableEffect
            // then stays false for one second, so there is at most one splash per second.
            if (_rigidbody.velocity.y < -4)
            {
                enableEffect = false;
                CustomerUpdateMono.Instance.SetTimer(1f,
                    () =>
                    {
                        enableEffect = true;
                    });
                EffectAssetManager.Instance.CreateEffect("yongquan_jianshui", _rigidbody.transform.position,
                    o =>
                    {
                        EffectAssetManager.Instance.DestroyEffect(o, 2);
                    });
                AudioController.Instance.Play(GameCommon.SoundID.DropInWater, false, 4);
            }
        }
        if (yongquan_shuihua)
        {
            // The spray child is shown only while the root is within 0.1 of the surface below.
            if (hitInfo.distance < 0.1f)
            {
                yongquan_shuihua.gameObject.SetActive(true);
            }
            else
            {
                yongquan_shuihua.gameObject.SetActive(false);
            }
        }
    }

    private float Angle_180To180(float angle)
    {
        return angle > 180 ? angle - 360 : angle;
    }
    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);

        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;

        owner.PawnContorl.enablePawnMove = true;
        owner.PawnContorl.fallSpeed = 0;
        owner.PawnContorl.controller.enabled = true;
        owner.JumpingFlag = 0;
        // The player is unparented before the root is destroyed, which would otherwise take the
        // player with it.
        owner.transform.parent = null;
        owner.transform.localScale = Vector3.one;
        owner.transform.localRotation = Quaternion.identity;
        UnityEngine.Object.Destroy(followTarget.gameObject);

        (owner as PlayerBehaviour).DisableFollowPets(false);
        EffectAssetManager.Instance.DestroyEffect(yongquan);
        GameObject.Destroy(travelCollider);
        RuntimeGlobalValue.GlbDirLit.transform.rotation = saveLightRotation;
        GlobalEvent.Instance.Unsubscribe("Travel_Speed_Up", OnEvent);

        CustomerUpdateMono.Instance.UnsubscribeFixedUpdate(OnFixedUpdate);
    }
}
