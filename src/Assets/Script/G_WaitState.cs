/*
 * Entry state of the game flow: it plays the UI background music, hides the global directional
 * light, switches straight into guide mode when G_GuideMode.IsOpenGuideMode is set, and saves
 * player data every time it is entered.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Cryptography;
using GameCommon;

/// <summary>
/// 等待状态，游戏初始化状态
/// </summary>
public class G_WaitState : FSMState<GameFlow>
{
    public G_WaitState(long id)
        : base(id)
    {

    }

    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);
        AudioController.Instance.Play(SoundID.Background_UI);

        RuntimeGlobalValue.GlbDirLit.gameObject.SetActive(false);

        if (G_GuideMode.IsOpenGuideMode)
        {
            G_GuideMode guideMode = (GameFlow.Instance.GetState((long)GameFlowState.E_GuideMode) as G_GuideMode);
            guideMode.SetParam(G_GuideMode.EnterMode.OnGuide, false);
            GameFlow.Instance.SetState((long)GameFlowState.E_GuideMode);
        }

        SaveDataHelper.Save();
    }


    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);
    }
}
