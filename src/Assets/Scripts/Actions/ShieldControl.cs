/*
 * Grants the local player a timed shield. Start marks the Endless, Level and BossMode game states
 * invincible and attaches the shield effect to the player. OnUpdate then polls the elapsed time
 * until the shield lifetime runs out. After that, FlashAlarm blinks the effect and destroys this
 * component, and OnDestroy removes the effect and clears invincibility.
 */
using UnityEngine;
using System.Collections;
using GameCommon;
using System.Collections.Generic;

public class ShieldControl : MonoBehaviour
{
    float time = 0;
    float startTime = 0;
    public InteractItemType ControlType = InteractItemType.Shield;
    float existTime = 6;
    public float ExistTime
    {
        get
        {
            // The role bonus is added only while the value still equals its default of 6, so a
            // value set earlier (30 for a start shield) gets none; Endless mode uses a different
            // role ID.
            if (existTime == 6)
            {
                existTime += RoleAssetmanager.Instance.GetProtectionPro(GameFlow.Instance.mode == GameFlow.GameMode.Endless ? SaveDataManager.CurrentRoleID : SaveDataManager.LevelCurRoleID);
            }
            return existTime;
        }
        set
        {
            existTime = value;
        }
    }
    public float RemainTime
    {
        get
        {
            return ExistTime - time;
        }
    }
    public bool IsStartShield = false;
    GameObject effectObj;
    void Start()
    {
        if (GameFlow.Instance.LocalPlayerObj)
        {
            if (IsStartShield)
            {
                ExistTime = 30;
            }
            (GameFlow.Instance.GetState((long)GameFlowState.E_Endless) as G_BaseMode).invincible = true;
            (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_BaseMode).invincible = true;
            (GameFlow.Instance.GetState((long)GameFlowState.E_BossMode) as G_BossMode).invincible = true;
            EffectAssetManager.Instance.CreateEffect("effect_hudun_all", GameFlow.Instance.LocalPlayerObj.transform, delegate(GameObject o)
            {
                effectObj = o;
            });
            // Two seconds go to the blinking phase: 6 plus a bonus of 1 gives 5 steady seconds and
            // 2 flashing; anything under 2 becomes 0.
            ExistTime = Mathf.Clamp(ExistTime - 2, 0, ExistTime);
            startTime = Time.time;
            // Polls elapsed time every 0.02 seconds.
            InvokeRepeating("OnUpdate", 0, 0.02f);
        }
    }

    void OnUpdate()
    {
        time = Time.time - startTime;
        if (time > ExistTime)
        {
            CancelInvoke("OnUpdate");
            StartCoroutine(FlashAlarm());
        }
    }

    IEnumerator FlashAlarm()
    {
        // Ten toggles of 0.2 seconds each.
        float time = 2;
        while (time > 0)
        {
            effectObj.SetActive(!effectObj.activeSelf);
            yield return new WaitForSeconds(0.2f);
            time -= 0.2f;
        }
        // Removing the component runs OnDestroy, which ends invincibility.
        Destroy(this);
    }

    void OnDestroy()
    {
        if (effectObj)
        {
            EffectAssetManager.Instance.DestroyEffect(effectObj);
        }
        (GameFlow.Instance.GetState((long)GameFlowState.E_Endless) as G_BaseMode).invincible = false;
        (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_BaseMode).invincible = false;
        (GameFlow.Instance.GetState((long)GameFlowState.E_BossMode) as G_BossMode).invincible = false;
        AudioController.Instance.Stop(3);
    }

}
