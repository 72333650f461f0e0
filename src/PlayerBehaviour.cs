/*
 * Adds the player's pets, riding, boss fight and model swapping on top of the UnitBehaviour state
 * machine. FollowPets is the shared state: up to three slots, any of which may be null. Each loop
 * over it skips empty slots. ResetPetPosition, ResetPetSkill, DisableFollowPets,
 * CreateStaticEffect and EatCoin all work across every filled slot. CreateStaticEffect keeps the
 * one halo in Effect, and ChangePlayerModel swaps the model that AnimStats._animation points at.
 */
using UnityEngine;
using GameCommon;

/// <summary>
/// 主角：P{id}_Behaviour的基类，在UnitBehaviour的状态机之上管理跟随宠物、骑乘、BOSS战和换模型
/// </summary>
public class PlayerBehaviour : UnitBehaviour
{
    //跟随宠物在角色身后的位置(按出阵位置：坐骑、技能、属性)
    static readonly Vector3[] PetFollowPos = new Vector3[]
    {
        new Vector3(0.5f, 0f, -0.6f),
        new Vector3(-0.5f, 0f, -0.6f),
        new Vector3(0f, 0f, -1.1f)
    };
    //飞行宠物的跟随高度
    const float PetFlyHeight = 0.7f;

    /// <summary>
    /// 跟随的宠物，下标为出阵位置-1
    /// </summary>
    public PetBehaviour[] FollowPets = new PetBehaviour[3];

    /// <summary>
    /// 骑乘宠物中
    /// </summary>
    public bool RideState;

    /// <summary>
    /// 接力或魂魄复活中
    /// </summary>
    public bool RelayOrGhostState;

    /// <summary>
    /// 奖励关骑着的坐骑
    /// </summary>
    public MountBehaviour RideMount;

    /// <summary>
    /// 正在战斗的BOSS
    /// </summary>
    public BossBehaviour FightingBoss;

    /// <summary>
    /// 宠物光环特效
    /// </summary>
    public GameObject Effect;

    /// <summary>
    /// 死亡：进入死亡状态(已死亡时不重复进入)
    /// </summary>
    public void Dead()
    {
        // This guard stops a second death from calling SetState again while DeadFall is already
        // running.
        if (CurrentState == (long)StateMachine.StateType.DeadFall)
        {
            return;
        }
        SetState((long)StateMachine.StateType.DeadFall);
    }

    /// <summary>
    /// 隐藏/显示跟随的宠物
    /// </summary>
    public void DisableFollowPets(bool disable)
    {
        for (int i = 0; i < FollowPets.Length; i++)
        {
            if (FollowPets[i] != null)
            {
                FollowPets[i].PetRenderOn = !disable;
            }
        }
    }

    /// <summary>
    /// 宠物回到角色身后跟随
    /// </summary>
    public void ResetPetPosition()
    {
        for (int i = 0; i < FollowPets.Length; i++)
        {
            PetBehaviour pet = FollowPets[i];
            if (pet == null)
            {
                continue;
            }
            // The modulo keeps the offset index in range even if FollowPets grows past three; slot
            // 0 gets (0.5, 0, -0.6), to the right of and behind the player.
            Vector3 pos = PetFollowPos[i % PetFollowPos.Length];
            // A pet that isn't grounded keeps its x and z offsets, but y becomes 0.7; slot 2 in
            // the air follows at (0, 0.7, -1.1).
            if (!pet.IsGrounded)
            {
                pos.y = PetFlyHeight;
            }
            pet.SetFollow(this, pos, 0f);
        }
    }

    /// <summary>
    /// 重置宠物技能冷却
    /// </summary>
    public void ResetPetSkill()
    {
        for (int i = 0; i < FollowPets.Length; i++)
        {
            if (FollowPets[i] != null)
            {
                FollowPets[i].ResetCoolDown();
            }
        }
    }

    /// <summary>
    /// 宠物创建完毕后创建光环：带着属性加成宠物时角色脚下有光环
    /// </summary>
    public void CreateStaticEffect()
    {
        // The old halo is destroyed first, so calling this again after pets change never stacks
        // halos, and a halo goes away once no property-bonus pet remains.
        if (Effect != null)
        {
            EffectAssetManager.Instance.DestroyEffect(Effect);
            Effect = null;
        }

        bool hasAddtionPet = false;
        for (int i = 0; i < FollowPets.Length; i++)
        {
            if (FollowPets[i] != null && FollowPets[i].PType == PetType.PropertyAddtion)
            {
                hasAddtionPet = true;
            }
        }
        if (!hasAddtionPet)
        {
            return;
        }

        // Effect is only set when the callback hands back the created object.
        EffectAssetManager.Instance.CreateEffect("chongwu_guanghuan", transform, (o) =>
        {
            Effect = o;
        });
    }

    /// <summary>
    /// 吃到金币/宝石：宠物吃宝石充能技能，吃宠物粮(金币)攻击BOSS；吃掉的回收
    /// </summary>
    public void EatCoin(ScenceInteractItem item)
    {
        InteractItemType type = item.InnerData.type;
        for (int i = 0; i < FollowPets.Length; i++)
        {
            PetBehaviour pet = FollowPets[i];
            if (pet == null)
            {
                continue;
            }
            if (type == InteractItemType.Gem)
            {
                pet.EatGem(item);
            }
            else if (type == InteractItemType.Coin || type == InteractItemType.SilverCoin
                || type == InteractItemType.CopperCoin || type == InteractItemType.BigCoin)
            {
                pet.EatCoin();
            }
        }
        // The item is recycled once, after every pet has seen it, even when no pet is present or
        // its type is neither a gem nor a coin.
        InteractAssetManager.Instance.RecycleItem(item);
    }

    /// <summary>
    /// 更换角色模型(变身)
    /// </summary>
    public void ChangePlayerModel(string modelName)
    {
        GameObject prefab = AssetLoader.Instance.LoadAsset(modelName, "Prefabs/Players/") as GameObject;
        if (prefab == null)
        {
            // When the prefab is missing, the current model and animation stay untouched.
            Debuger.LogWarning("ChangePlayerModel not find model:" + modelName);
            return;
        }

        // The old model is captured before the new one is attached, and it isn't destroyed when
        // the animation sits on the player object itself, since that would destroy the player.
        GameObject oldModel = AnimStats._animation != null ? AnimStats._animation.gameObject : null;
        GameObject newModel = AssetLoader.AttachObject(prefab, gameObject, true);
        newModel.name = modelName;
        if (oldModel != null && oldModel != gameObject)
        {
            Destroy(oldModel);
        }
        AnimStats._animation = newModel.GetComponentInChildren<Animation>();
    }
}
