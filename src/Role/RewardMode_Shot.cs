/*
 * Fires a bubble effect straight ahead on each screen touch, then blocks further shots until a
 * cooldown ends. The touch handler is subscribed only while the component is enabled. A touch
 * clears the ready flag, spawns the effect and schedules ShotReady after the cooldown. Other code
 * can also call ShotReady through the static Instance to end the cooldown early.
 */
using UnityEngine;

/// <summary>
/// 奖励关(骑坐骑飞行)里发射泡泡攻击小鸟(RewardMode_SmallBird)：点击屏幕发射，
/// 发射后要等冷却结束(或ShotReady)才能再次发射。
/// </summary>
public class RewardMode_Shot : MonoBehaviour
{
    public static RewardMode_Shot Instance = null;

    const string ShotEffectName = "paopao_gongji";
    const float ShotDistance = 15f;   //泡泡飞行距离
    const float ShotTime = 1.2f;      //泡泡飞行时间
    const float ShotCoolDown = 2f;    //发射冷却

    private bool ready = true;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        EasyTouch.On_TouchDown += On_TouchDown;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void On_TouchDown(Gesture gesture)
    {
        if (!ready)
        {
            return;
        }
        ready = false;
        Shot();
        Invoke("ShotReady", ShotCoolDown);
    }

    void Shot()
    {
        Vector3 startPos = transform.position + Vector3.up * 0.5f;
        EffectAssetManager.Instance.CreateEffect(ShotEffectName, startPos, (o) =>
        {
            // The bubble moves 15 units along world forward over 1.2 s and is destroyed after the
            // same 1.2 s, so it vanishes on arrival.
            TweenPosition.Begin(o, ShotTime, startPos + Vector3.forward * ShotDistance);
            EffectAssetManager.Instance.DestroyEffect(o, ShotTime);
        });
    }

    /// <summary>
    /// 可以再次发射
    /// </summary>
    public void ShotReady()
    {
        // Drops any pending scheduled reset, so an early call can't leave an old timer that
        // re-enables shooting in the middle of the next cooldown.
        CancelInvoke("ShotReady");
        ready = true;
    }
}
