/*
 * Moves a boss through three states. In Enter it moves each frame toward a point offset by (-4,
 * +4) on x and z from the local player, keeping its own height. In Fight it snaps to that point
 * every frame, and in Death it only sinks. The player transform is fetched lazily from GameFlow,
 * so nothing moves until the local player exists. BeHit subtracts damage, plays a hit animation
 * and calls Die at zero or below. OnExit hands the object back to the interact-item pool, or
 * destroys it when it has no ScenceInteractItem.
 */
using UnityEngine;

/// <summary>
/// BOSS：由GameFlow.CreateBoss挂在BOSS交互物上。
/// 从角色身后飞到角色侧前方(到位后宠物才能攻击)，之后与角色同速前进；
/// 被宠物攻击(BeHit)扣血，血量为0时死亡，G_BossMode随之结束。
/// </summary>
public class BossBehaviour : MonoBehaviour
{
    public enum eBossState
    {
        Enter,  //入场，飞向战斗位置
        Fight,  //战斗
        Death,  //死亡
    }

    //血量：宠物每次攻击扣1
    const int MaxBlood = 10;
    //入场飞行速度
    const float EnterSpeed = 8f;
    //战斗位置：角色侧前方
    static readonly Vector3 FightOffset = new Vector3(-4f, 0f, 4f);

    public eBossState State = eBossState.Enter;

    /// <summary>
    /// 到达战斗位置，宠物可以攻击
    /// </summary>
    public bool PosOk = false;

    private int blood = MaxBlood;
    private Transform target;
    private Animation _animation;

    void Start()
    {
        _animation = GetComponentInChildren<Animation>();
        CrossAnimation("run", WrapMode.Loop);
    }

    void Update()
    {
        if (target == null)
        {
            if (GameFlow.Instance == null || GameFlow.Instance.LocalPlayerObj == null)
            {
                return;
            }
            target = GameFlow.Instance.LocalPlayerObj.transform;
        }

        if (State == eBossState.Death)
        {
            //被打败后坠落
            transform.position += Vector3.down * 2f * Time.deltaTime;
            return;
        }

        Vector3 fightPos = new Vector3(target.position.x + FightOffset.x, transform.position.y, target.position.z + FightOffset.z);
        if (State == eBossState.Enter)
        {
            transform.position = Vector3.MoveTowards(transform.position, fightPos, EnterSpeed * Time.deltaTime);
            // MoveTowards never overshoots the target, so the boss settles on the point. Once
            // within 0.1 units, PosOk opens attacks and the face UI is told to start.
            if (Vector3.Distance(transform.position, fightPos) < 0.1f)
            {
                PosOk = true;
                State = eBossState.Fight;
                UIManager.UIEventNotify(UIEventType.BossFaceControl, "start");
            }
        }
        else
        {
            //与角色同速前进
            transform.position = fightPos;
        }
    }

    /// <summary>
    /// 被攻击
    /// </summary>
    public void BeHit(int damage)
    {
        // A dead boss ignores further hits, so Die and its death effect run only once.
        if (State == eBossState.Death)
        {
            return;
        }

        blood -= damage;
        Debuger.Log("Boss BeHit, blood:" + blood);

        // Starting from 10, ten hits of 1 reach 0 and kill the boss. Any hit larger than the
        // remaining blood also kills, because the test is <= 0.
        if (blood <= 0)
        {
            Die();
            return;
        }

        UIManager.UIEventNotify(UIEventType.BossFaceControl, "boss_beida");
        CrossAnimation("hit", WrapMode.Once);
        // Restarting the 0.5 s timer on every hit keeps the hit pose until 0.5 s after the latest
        // hit.
        CancelInvoke("OnHitOver");
        Invoke("OnHitOver", 0.5f);
    }

    void OnHitOver()
    {
        if (State != eBossState.Death)
        {
            CrossAnimation("run", WrapMode.Loop);
        }
    }

    void Die()
    {
        blood = 0;
        PosOk = false;
        State = eBossState.Death;
        CancelInvoke("OnHitOver");

        UIManager.UIEventNotify(UIEventType.BossFaceControl, "boss_siwang");
        CrossAnimation("dead", WrapMode.ClampForever);
        EffectAssetManager.Instance.CreateEffect("yanwu_siwang", transform.position + Vector3.up * 0.5f, (o) =>
        {
            EffectAssetManager.Instance.DestroyEffect(o, 1f);
        });
    }

    /// <summary>
    /// BOSS模式结束，回收BOSS
    /// </summary>
    public void OnExit()
    {
        CancelInvoke("OnHitOver");
        ScenceInteractItem item = GetComponent<ScenceInteractItem>();
        if (item != null)
        {
            InteractAssetManager.Instance.RecycleItem(item);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void CrossAnimation(string animationName, WrapMode mode)
    {
        // A missing Animation component or clip is skipped silently, so models without these clips
        // still work.
        if (_animation == null || _animation[animationName] == null)
        {
            return;
        }
        _animation[animationName].wrapMode = mode;
        _animation.CrossFade(animationName);
    }
}
