/*
 * Plays an entry sequence for the local player. Start freezes the player in the Fall state with
 * movement off and the current mode made invincible. It then drops the player onto the highest
 * object named Cube below it, spawns a Transport item above the landing point that grows from 0.2
 * to full scale, and hides the player model and pets. The TweenSc coroutine reveals the player,
 * jumps and drops it while the item shrinks, and ends in ExistOperate; a mouse click jumps
 * straight to ExistOperate unless showStart is set. ExistOperate undoes the setup, starts boosters
 * or coin control, and destroys the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class RollControl : MonoBehaviour {
 
    PlayerBehaviour pb;

    ScenceInteractItem BlackHole;

    /// <summary>
    /// True when the previous flow state was run-ready or guide mode; it blocks click skipping and
    /// makes ExistOperate call GameStart instead of adding FullScreenCoinControl.
    /// </summary>
    bool showStart = false;
    void Start()
    {

        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        pb.SetState((long)StateMachine.StateType.Fall);
        pb.PawnContorl.enablePawnMove = false;
        GameFlow.Instance.CurrentMode.invincible=true;

        if (GameFlow.Instance.GetLastState() == (long)GameFlowState.E_RunReady
            || GameFlow.Instance.GetLastState() == (long)GameFlowState.E_GuideMode)
            showStart = true;

        if (BlackHole != null)
        {
            return;
        }

 		// Bit 0 only, which is Unity's Default layer.
 		int layerMask = 1;


        // Casts from 50 units above the player straight down for 1000 units.
        RaycastHit[] hits = Physics.RaycastAll(pb.transform.position + Vector3.up*50, -Vector3.up, 1000, layerMask);
        
        List<RaycastHit> hitList = new List<RaycastHit>(hits);
        // Sorts hits by height ascending, so after filtering the last entry is the highest Cube
        // surface; e.g. hits at y 0 and y 5 put the player at 5.
        hitList.Sort((RaycastHit a, RaycastHit b) => {
            return a.point.y.CompareTo(b.point.y);
        });


        hitList.RemoveAll(h =>  !h.transform.name.Equals("Cube"));

        if (hitList.Count > 0)
            pb.transform.position = hitList[hitList.Count - 1].point;

            // The Transport item sits 0.88 above the landing point and the player is then lifted
            // 0.55, leaving the player 0.33 below the item's position.
            BlackHole = ScenceInteractObjectManager.Instance.CreatItem(GameCommon.InteractItemType.Transport, pb.transform.position + Vector3.up * 0.88f);
            pb.transform.position += Vector3.up * 0.55f;
        // Its box collider is turned off so the overlapping player does not fire the item's
        // trigger during the sequence.
        if (BlackHole.GetComponent<BoxCollider>())
            BlackHole.GetComponent<BoxCollider>().enabled = false;

        BlackHole.gameObject.transform.localScale = Vector3.one * 0.2f;
        TweenScale.Begin(BlackHole.gameObject, 0.8f, Vector3.one);


        SetTheHidden(false);

        StartCoroutine("TweenSc");

    }
    IEnumerator TweenSc() 
    {
        // Together with the next wait, the player stays hidden for 3.2 seconds before the reveal;
        // with the later 0.4 and 0.3 second waits the whole sequence lasts 3.9 seconds.
        yield return new WaitForSeconds(0.7f);
      
        yield return new WaitForSeconds(2.5f);

        SetTheHidden(true);
        pb.PawnContorl.enablePawnMove = true;
       
        pb.AnimStats.JumpAnimation06(0.5f);

        pb.PawnContorl.MoveDefault(-1);
        TweenScale.Begin(BlackHole.gameObject, 0.5f, Vector3.zero);
        yield return new WaitForSeconds(0.4f);
        pb.PawnContorl.Fall(0);
        yield return new WaitForSeconds(0.3f);
        ExistOperate();
    }
    void SetTheHidden(bool isActive)
    {
        pb.AnimStats._animation.gameObject.SetActive(isActive);
        pb.DisableFollowPets(!isActive);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {


            // Clicks are ignored when the run is about to start, so the full sequence plays.
            if (showStart)
                return;

            SetTheHidden(true);
            ExistOperate();

        }

    }


    /// <summary>
    /// Reached from the coroutine or a click; because it destroys this component at the end, it
    /// runs once.
    /// </summary>
    private void ExistOperate()
    {

        pb.PawnContorl.enablePawnMove = true;
        pb.SetState((long)StateMachine.StateType.Idle1);
        GameObject.Destroy(BlackHole.gameObject);
       
        UIManager.Instance.ShowUI("UI_Main");
   
        if (showStart)
        {
            GameStart();
            UIManager.UIEventNotify(UIEventType.ShowLogoEffect , "quest-start");
        }
        else 
            pb.gameObject.AddComponent<FullScreenCoinControl>();
        GameFlow.Instance.CurrentMode.invincible=false;

        // Stops TweenSc so a skipped sequence does not resume; Destroy(this) removes only this
        // component, not the player.
        StopCoroutine("TweenSc");
        GameObject.Destroy(this);
    }

    private void ShowTaskDesc()
    {
        if (GameFlow.Instance.mode != GameFlow.GameMode.Level)
            return;

        TaskAssetManager.TaskDataForUI runningMain =TaskAssetManager.Instance.SetRunningMainUI(0);

        UI_RunningTaskDesc.ShowImmediately(runningMain.name, runningMain.details, runningMain.maxProgressForMain);
    }
    /// <summary>
    /// Endless mode only. Sprint is spent only when the prompt answers "sprint", while magnet and
    /// shield are spent at once; each decrements its saved count before adding its component to the
    /// player.
    /// </summary>
    void GameStart()
    {
        if (GameFlow.Instance.mode != GameFlow.GameMode.Endless)
            return;
        if (SaveDataManager.StartAddSpeedProCount > 0)
        {
            UI_ActionPro.ShowPro("actionSprint", (b) =>
            {
                if (b == "sprint")
                {
                    SaveDataManager.StartAddSpeedProCount--;
                    GameFlow.Instance.LocalPlayerObj.AddComponent<StartSprintControl>();
                }
            });
        }

        if (SaveDataManager.MagentProoCount > 0)
        {
            SaveDataManager.MagentProoCount--;
            GameFlow.Instance.LocalPlayerObj.AddComponent<GlobalMagnetControl>();
        }

        if (SaveDataManager.ProtectionProCount > 0)
        {
            SaveDataManager.ProtectionProCount--;
            ShieldControl sc = GameFlow.Instance.LocalPlayerObj.AddComponent<ShieldControl>();
            sc.IsStartShield = true;
        }
    }
}
