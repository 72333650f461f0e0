/*
 * Puts the player into the wall-climbing state for a wall item and releases them once they leave
 * its height range. Begin picks a facing from the item's touch side, computes height limits in the
 * wall's local space, then configures and enters ClimbingWall. Checking first waits for the player
 * to go out of range and turns gravity back on. It then waits for grounding before resetting the
 * jump flag and switching to Fall.
 */
using UnityEngine;
using System.Collections;

public class ClimbingWallControl : MonoBehaviour {

    UnitBehaviour pb;

    Transform wallTrans;

    float wallBottom = 0;
    float wallTop = 0;

    public void Begin(ScenceInteractItem si)
    {
        pb = gameObject.GetComponent<UnitBehaviour>();

        float eulerY = 0;

        if (si.touchSide == ScenceInteractItem.TouchSide.Forward)
        {
            eulerY = 0;
        }
        else if (si.touchSide == ScenceInteractItem.TouchSide.Back)
        {
            eulerY = 180;
        }
        else
        {
            // A touch side other than Forward or Back removes the component without changing the
            // player's state.
            Destroy(this);
            return;
        }

        wallTrans = si.transform;

        // The limits are local y around the wall's centre. For example, a collider height of 4
        // gives a range from -2.25 to 1.9.
        wallBottom = -si.colliderSize.y * 0.5f - 0.25f;
        wallTop = si.colliderSize.y * 0.5f - 0.1f;
        (pb.GetState((long)StateMachine.StateType.ClimbingWall) as P_ClimbingWallState).SetParam(eulerY);

        pb.SetState((long)StateMachine.StateType.ClimbingWall);

        StartCoroutine("Checking");
    }

    IEnumerator Checking()
    {     
        // 脱离墙壁高度限制。
        while (true)
        {
            float playerPos = wallTrans.InverseTransformPoint(this.transform.position).y;
            // 处于墙面移动时检测坐标范围是否过高过低，是则直接重力启动脱离墙面碰撞
            if (playerPos < wallBottom || playerPos > wallTop)
            {
                pb.PawnContorl.useGravity = true;
                break;
            }
            yield return null;
        }

        // 坠落中检测玩家是否到达地面，是则脱离
        while (true)
        {
            if (pb.PawnContorl.isGrounded)
            {
                // Waits one more frame after landing before resetting the jump flag and the state.
                yield return null;
                pb.JumpingFlag = 0;
                (pb.GetState((long)StateMachine.StateType.ClimbingWall) as P_ClimbingWallState).SetParam(0);
                pb.SetState((long)StateMachine.StateType.Fall);
                yield break;
            }
            yield return null;
        }
    }
}
