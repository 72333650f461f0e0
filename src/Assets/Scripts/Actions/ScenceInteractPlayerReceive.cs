/*
 * Forwards scene interact item events on the player to the current game mode.
 * OnFarawayScenceInteractItem passes the item to OutTriggerSomething. OnMeetScenceInteractItem
 * sorts item types into points, pickups, traps and triggers, and calls OnGetPoint, OnGetItem,
 * OnMeetTrap or OnTriggerSomething. Both return early when there is no current mode, and types in
 * no group do nothing.
 */
using UnityEngine;
using GameCommon;

public class ScenceInteractPlayerReceive : MonoBehaviour
{
    /// <summary>
    /// Needs a UnitBehaviour on the same GameObject and an item with non-null InnerData.
    /// </summary>
    void OnFarawayScenceInteractItem(ScenceInteractItem scenceInteractItem)
    {
        InteractItemType type = scenceInteractItem.InnerData.type;
        UnitBehaviour pb = gameObject.GetComponent<UnitBehaviour>();
        // During RewardTime nothing is forwarded for this event.
        if (pb.CurrentState == (long)StateMachine.StateType.RewardTime)
        {
            return;
        }
        var gameMode = GameFlow.Instance.CurrentMode;
        if (gameMode == null)
        {
            return;
        }
        gameMode.OutTriggerSomething(scenceInteractItem);
    }

    void OnMeetScenceInteractItem(ScenceInteractItem scenceInteractItem)
    {
        InteractItemType type = scenceInteractItem.InnerData.type;
        UnitBehaviour pb = gameObject.GetComponent<UnitBehaviour>();
        var gameMode = GameFlow.Instance.CurrentMode;
        if (gameMode == null)
        {
            return;
        }
        // Scoring types are forwarded even during RewardTime, while the other three groups are
        // ignored then. For example, a Coin met in RewardTime still reaches OnGetPoint, but a
        // Magnet returns without any call.
        switch (type)
        {
            case InteractItemType.Coin:
            case InteractItemType.SilverCoin:
            case InteractItemType.CopperCoin:
            case InteractItemType.Diamond:
            case InteractItemType.BigCoin:
            case InteractItemType.LabattCoin:
            case InteractItemType.Gem:

                // No RewardTime check in this branch.
                gameMode.OnGetPoint(scenceInteractItem);
                break;
            case InteractItemType.Shield:
            case InteractItemType.Invincible:
            case InteractItemType.Magnet:
            case InteractItemType.SpeedUp:
            case InteractItemType.SpeedDown:
            case InteractItemType.FullScreenCoin:
            case InteractItemType.GoldConverter:
            case InteractItemType.Balloon:
            case InteractItemType.Key:
                // Returning here skips the mode call entirely for this item.
                if (pb.CurrentState == (long)StateMachine.StateType.RewardTime)
                {
                    return;
                }
                gameMode.OnGetItem(scenceInteractItem);
                break;
            case InteractItemType.SmallMonster:
            case InteractItemType.BigMonster:
            case InteractItemType.Missile:
            case InteractItemType.Missile_Top:
            case InteractItemType.RollingStone:
            case InteractItemType.Spike:
            case InteractItemType.Abyss:
            case InteractItemType.Block:
            case InteractItemType.RandomBlock:
            case InteractItemType.Boss:
                if (pb.CurrentState == (long)StateMachine.StateType.RewardTime)
                {
                    return;
                }
                gameMode.OnMeetTrap(scenceInteractItem);
                break;
            case InteractItemType.Fly:
            case InteractItemType.FlyChannel:
            case InteractItemType.Transport:
            case InteractItemType.RewardTransport:
            case InteractItemType.SpawnPoint:
            case InteractItemType.EndPoint:
            case InteractItemType.SceneStartPoint:
            case InteractItemType.Slide:
            case InteractItemType.Chain:
            case InteractItemType.Mushroom:
            case InteractItemType.BlackHole:
            case InteractItemType.ClimbingWall:
            case InteractItemType.ActivityBlock:
            case InteractItemType.Downhill:
            case InteractItemType.HangingBridge:
            case InteractItemType.WaterFall:
            case InteractItemType.Ponding:
            case InteractItemType.Stalactite:
            case InteractItemType.Watercart:
            case InteractItemType.CameraAnimation:
            case InteractItemType.Rope:
            case InteractItemType.SlideRoad:
            case InteractItemType.BrickDisintegrate:
            case InteractItemType.StoneFigures:
            case InteractItemType.TrvalPath:
            case InteractItemType.TrvalAddSpeed:

                if (pb.CurrentState == (long)StateMachine.StateType.RewardTime)
                {
                    return;
                }
                gameMode.OnTriggerSomething(scenceInteractItem);
                break;
            // Types outside these lists, such as Cloud or RevivePoint, are ignored.
            default:
                break;
        }
    }
}
