/*
 * Pause overlay that stops scaled game time while shown and restores it on hide. On show it
 * activates only the buttons for the current game mode, level or endless, then re-lays out the
 * grid. Its click handler resumes, restarts, or returns to the menu or map. It does so by changing
 * GameFlow state and opening or closing UIs by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_PauseMenu : UIBase
{
    public UIGrid grid;

    public List<UnityEngine.GameObject> levelList = new List<UnityEngine.GameObject>();
    public List<UnityEngine.GameObject> endlessList = new List<UnityEngine.GameObject>();
    protected override void OnShow()
    {
        base.OnShow();


        // In both branches one list is hidden before the other is shown, so an object placed in
        // both lists ends up active.
        if (GameFlow.Instance.mode == GameFlow.GameMode.Level)
        {
            endlessList.ForEach(b =>
            {
                b.SetActive(false);
            });

            levelList.ForEach(b =>
            {
                b.SetActive(true);
            });
        }
        else
        {
            levelList.ForEach(b =>
            {
                b.SetActive(false);
            });

            endlessList.ForEach(b =>
            {
                b.SetActive(true);
            });
        }

        

        if (grid)
        {
            // Runs after the active set changes, so the grid lays out the buttons that are now
            // visible.
            grid.Reposition();
        }

        // A zero timeScale halts scaled time until OnHide sets it back to 1.
        Time.timeScale = 0f;
    }
    protected override void OnHide()
    {
        base.OnHide();
        Time.timeScale = 1f;
    }


    public override void OnClickEventEntry(UnityEngine.GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name == "UI_PauseMenu_ContinueGamebg")
        {
            UIManager.Instance.CloseUI("UI_PauseMenu", false);
            
        }
        else if (clickedObj.name == "UI_PauseMenu_AgainGamebg")
        {
            // The run state is ended first, then the in-game UIs are swapped for the ready screen
            // and coin display.
            GameFlow.Instance.SetState((long)GameFlowState.E_RunEnd);
            UIManager.Instance.CloseUI("UI_PauseMenu", false);
            UIManager.Instance.CloseUI("UI_Main", true);
            UIManager.Instance.ShowUI("UI_Ready", null, UIManager.UIRootType.Normal);
            UIManager.Instance.ShowUI("UI_Coin", null, UIManager.UIRootType.Normal);
        }
        else if (clickedObj.name == "UI_PauseMenu_ReturnMenubg")
        {
            GameFlow.Instance.SetState((long)GameFlowState.E_RunEnd);
            
            UIManager.Instance.CloseAllUI(true);
            UIManager.Instance.ShowUI("UI_Menu", null, UIManager.UIRootType.Normal);
            
        }
        else if (clickedObj.name == "UI_PauseMenu_ReturnMapbg")
        {
            (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).EndLevelGame(false,G_GuideMode.EnterMode.OnGuide);
        }
        else if (clickedObj.name == "UI_PauseMenu_AgainGame_Level")
        {
            PlayerBehaviour player = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
            if (player)
            {
                // If the player is already in the dead-fall state, the menu just hides and no
                // stamina is spent.
                if (player.CurrentState == (long)StateMachine.StateType.DeadFall)
                {
                    this.Hide();
                    return;
                }
            }
            // With stamina at 0 the restart is blocked with a tip; otherwise one point is spent
            // before the level restarts.
            if (SaveDataManager.BloodCount == 0)
            {
                UI_TipFrame.ShowTip("体力", "没有体力了,快去商店购买吧");
                return;
            }

            SaveDataManager.BloodCount--;
            (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).ReStart();
        }
    }

}
