/*
 * Player death handling. A riding player is put back into Stand and a ride revive starts, with no
 * death reported. Otherwise a death achievement is reported and the flow depends on game mode. In
 * Endless, OnEnterDead picks which revive items to offer, and OnDead plays the death sequence,
 * offers ghost or relay items, then a paid revive, and ends the run if all are declined. In Level,
 * the death sequence is followed by the level revive UI. Each prompt polls UIManager.IsShowing
 * every frame until its panel closes, and UI callbacks write the player's choice into local flags.
 */
using UnityEngine;
using System.Collections;
using GameCommon;
using System;
using System.Collections.Generic;

public class P_DeadState : P_BaseState
{
    /// <summary>
    /// showGhost, showRelay, both and none are set by OnEnterDead so that exactly one of them is
    /// true.
    /// </summary>
    bool showGhost;
    bool showRelay;
    bool both;
    bool none;
    /// <summary>
    /// Taken at Enter and passed to every revive call as the death position.
    /// </summary>
    Vector3 deadPos;
    Vector3 revivePos;
    public P_DeadState(long id) : base(id) { }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        PlayerBehaviour p = owner.gameObject.GetComponent<PlayerBehaviour>();
		deadPos = p.transform.position;
        // Riding deaths return here, before the death achievement and the mode flows.
        if (p.RideState)
        {
            p.SetState((long)StateMachine.StateType.Stand);
            ReviveControl.SetRevive(owner, ReviveControl.ReviveType.Ride,deadPos, RuntimeGlobalValue.FollowCameraObj);
            return;
        }
		GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.Death, 1);

        // Modes other than Endless and Level do nothing further after the ride check and
        // achievement.
        if (GameFlow.Instance.mode == GameFlow.GameMode.Endless)
        {
            OnEnterDead(owner);
        }
        else if (GameFlow.Instance.mode == GameFlow.GameMode.Level)
        {
            owner.StartCoroutine(OnDeadForLevel(owner));
        }
    }

    /// <summary>
    /// The four conditions on the two item counts do not overlap and together cover every case, and
    /// each branch clears the other flags. Example: ghost count 2 and relay count 0 set showGhost;
    /// counts of 1 and 3 set both; 0 and 0 set none.
    /// </summary>
    void OnEnterDead(UnitBehaviour owner)
    {
        if (SaveDataManager.GhostDrugProCount > 0 && SaveDataManager.RolerelayProCount <= 0)
        {
            showGhost = true;
            showRelay = false;
            none = false;
            both = false;
        }
        if (SaveDataManager.RolerelayProCount > 0 && SaveDataManager.GhostDrugProCount <= 0)
        {
            showRelay = true;
            showGhost = false;
            none = false;
            both = false;
        }
        if (SaveDataManager.GhostDrugProCount > 0 && SaveDataManager.RolerelayProCount > 0)
        {
            both = true;
            none = false;
            showGhost = false;
            showRelay = false;
        }
        if (SaveDataManager.GhostDrugProCount <= 0 && SaveDataManager.RolerelayProCount <= 0)
        {
            none = true;
            both = false;
            showGhost = false;
            showRelay = false;
        }

        if (owner.gameObject.GetComponent<SlideRoadController>() != null)
        {
            owner.gameObject.GetComponent<SlideRoadController>().SetControl();
        }
        // Any GhostControl is removed before the death sequence starts.
        if (owner.transform.gameObject.GetComponent<GhostControl>())
            GameObject.Destroy(owner.transform.gameObject.GetComponent<GhostControl>());
        owner.StartCoroutine(OnDead(owner));

        // StartCoroutine runs OnDead at once up to its first wait, which is the slow-motion pause
        // in OnDeadAction, so this forced full collection happens during that pause.
        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
    }

    // 关卡玩法条件模式死亡
    IEnumerator OnDeadForLevel(UnitBehaviour owner)
    {
        // Waits for the whole death sequence before showing the level revive screen.
        yield return owner.StartCoroutine(OnDeadAction(owner));
        UIManager.Instance.ShowUI("UI_LevelRevive");
    }

    IEnumerator OnDeadAction(UnitBehaviour owner)
    {
        CameraShake.SetShake(RuntimeGlobalValue.FollowCameraObj, 0.6f, true, 0.05f);
        CameraControl.BeginCA(CameraControl.CANames.CA_Dead);
        EffectAssetManager.Instance.CreateEffect("juese_sw_effect", deadPos, (o) =>
        {
            EffectAssetManager.Instance.DestroyEffect(o, 0.5f);
        });
        // WaitForSeconds uses scaled time, so at timeScale 0.1 the 0.07 s wait lasts about 0.7
        // real seconds; with the later 1.075 s and 0.4 s waits the sequence takes about 2.2 real
        // seconds.
        Time.timeScale = 0.1f;
        // The camera stops tracking the player while the body moves on.
        RuntimeGlobalValue.FollowCamera.lookAtTarget = null;
        owner.PawnContorl.Move(1f);
        owner.AnimStats.DeadAnimation();
        AudioController.Instance.Play(SoundID.Dead, false, 2);
        yield return new WaitForSeconds(0.07f);
        Time.timeScale = 1f;
        yield return new WaitForSeconds(1.075f);
        owner.PawnContorl.enablePawnMove = false;
        yield return new WaitForSeconds(0.4f);
        AudioController.Instance.Play(SoundID.DeadHigh, SaveDataManager.CurrentRoleID, false, 2);
    }

    IEnumerator OnDead(UnitBehaviour owner)
    {
        yield return owner.StartCoroutine(OnDeadAction(owner));
        // With a StartSprintControl attached, the player revives at once with the Diamond type,
        // and none of the prompts are shown.
        if (owner.GetComponent<StartSprintControl>())
        {
            GameObject.Destroy(owner.GetComponent<StartSprintControl>());
            AudioController.Instance.Play(SoundID.Revive, false, 2);
            ReviveControl.SetRevive(owner, ReviveControl.ReviveType.Diamond, deadPos, null);
            yield break;
        }
        // Set by the prompt callbacks, which compare the id of the button that was pressed.
        bool useGhost = false;
        bool useRelay = false;
        if (showGhost)
        {
            // Each single-item prompt blocks until UI_ActionPro closes; declining falls through to
            // the next offer and then the paid revive prompt.
            UI_ActionPro.ShowPro("actionGhost", (b) => {
                if (b == "ghost")
                    useGhost = true;
            });
            while(UIManager.Instance.IsShowing("UI_ActionPro"))
                yield return null;
            if (useGhost)
            {
                ReviveControl.SetRevive(owner, ReviveControl.ReviveType.Ghost, deadPos, null);
                yield break;
            }
        }
        if (showRelay)
        {
            UI_ActionPro.ShowPro("actionRelay",(b)=>{
                if(b == "relay")
                    useRelay = true;
            });
            while(UIManager.Instance.IsShowing("UI_ActionPro"))
                yield return null;
            if (useRelay)
            {
                ReviveControl.SetRevive(owner, ReviveControl.ReviveType.Relay, deadPos, RuntimeGlobalValue.FollowCameraObj);
                yield break;
            }
        }
        if (both)
        {
            UI_ActionPro.ShowPro("both", (b) => {
                if (b == "relay")
                    useRelay = true;
                if (b == "ghost")
                    useGhost = true;
            });
            while(UIManager.Instance.IsShowing("UI_ActionPro"))
                yield return null;
            // When both items are offered, relay is checked before ghost.
            if (useRelay)
            {
                ReviveControl.SetRevive(owner, ReviveControl.ReviveType.Relay, deadPos, RuntimeGlobalValue.FollowCameraObj);
                yield break;
            }
            if (useGhost)
            {
                ReviveControl.SetRevive(owner, ReviveControl.ReviveType.Ghost, deadPos, null);
                yield break;
            }
        }
        bool buyRevive = false;
        // The callback closes UI_Revive itself, which ends the wait loop below.
        UI_Revive.IsRevive((bool b) =>
        {
            if (b)
            {
                buyRevive = true;
            }
            UIManager.Instance.CloseUI("UI_Revive");
        });
        while (UIManager.Instance.IsShowing("UI_Revive"))
            yield return null;
        // A gift panel still open after the revive prompt can grant the revive too; accepting it
        // sets buyRevive and takes 20 from the diamond count.
        if (UIManager.Instance.IsShowing("UI_GiftSend"))
        {
            UIManager.Instance.GetUI("UI_GiftSend").GetComponent<UI_GiftSend>().SetCallBack(new System.Action<bool>((a) => { if (a) { buyRevive = true; SaveDataManager.DiamondCount -= 20; } }));
        }
        while (UIManager.Instance.IsShowing("UI_GiftSend"))
            yield return null;
        while (UIManager.Instance.IsShowing("UI_BuySuccess"))
            yield return null;
        // A granted revive reports task and achievement progress, plays the revive sound, revives
        // at deadPos and sends a named event through JavaCommunication.
        if (buyRevive)
        {
			GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.Revive, 1);
			GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.Revive, 1);
            AudioController.Instance.Play(SoundID.Revive, false, 2);
            ReviveControl.SetRevive(owner, ReviveControl.ReviveType.Diamond, deadPos, null);
            JavaCommunication.Instance.OnTDEvent("钻石复活成功次数");
        }
        else
        {
            // With no revive, it waits for the tip and gift panels to close, then sets the run-end
            // state to show rewards before switching the game flow to E_RunEnd.
            AudioController.Instance.Stop(1);
            AudioController.Instance.Play(SoundID.NoRevive, false, 2);
            while (UIManager.Instance.IsShowing("UI_TipFrame"))
                yield return null;
            while (UIManager.Instance.IsShowing(typeof(UI_GiftSend).Name))
                yield return null;
            while (UIManager.Instance.IsShowing(typeof(UI_TipFrame).Name))
                yield return null;
            (GameFlow.Instance.GetState((long)GameFlowState.E_RunEnd) as G_RunEndState).showReward = true;
            GameFlow.Instance.SetState((long)GameFlowState.E_RunEnd);
        }
    }
    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);
    }
    public override void Exit(UnitBehaviour owner) { base.Exit(owner); }
}
