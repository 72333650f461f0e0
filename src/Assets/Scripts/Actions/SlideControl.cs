/*
 * Moves the player along a slide path. Begin stops normal movement, reparents the player under a
 * new "Slide_Obj" transform, points the ring-road camera at it, and adds a PathMoveControl that
 * drives it by a WhiteCat key or by the item's move params. LateUpdate pins the player to that
 * carrier. OnEnd restores movement, camera and parenting, then destroys the carrier and this
 * component.
 */
using UnityEngine;
using GameCommon;

public class SlideControl : MonoBehaviour
{
    UnitBehaviour pb;
    Transform moveTarget;
    /// <summary>
    /// pb is assigned here and LateUpdate uses it, so Begin is expected right after the component
    /// is added.
    /// </summary>
    public void Begin(ScenceInteractItem item)
    {
        pb = gameObject.GetComponent<UnitBehaviour>();
        pb.PawnContorl.moveSpeed = 0;
        pb.PawnContorl.enablePawnRotation = false;
        pb.ringRoadState = true;
        moveTarget = new GameObject("Slide_Obj").transform;
        moveTarget.position = pb.transform.position;
        pb.transform.parent = moveTarget;
        pb.transform.localPosition = Vector3.zero;
		
        FollowCameraBase.SetCamera(FollowCameraBase.CamType.RingRoad, moveTarget, 1);
		
        IIParam_Move param = item.InnerData.GetParam<IIParam_Move>();
        // Without an IIParam_Move no path starts, so OnEnd is never reached.
        if (param != null)
        {
            if(param.moveMode == IIParam_Move.MoveModel.WhiteCat)
            {
                moveTarget.gameObject.AddComponent<PathMoveControl>().WhiteCatMove(param.whiteCatKey, delegate
                {
                    OnEnd();
                }, true, item.transform);
            }
            else
            {
                moveTarget.gameObject.AddComponent<PathMoveControl>().Move(param, true, delegate
                {
                    OnEnd();
                });
            }
        }
    }
    void LateUpdate()
    {
        Vector3 p = pb.transform.localPosition;
        if (p.y < 0) { p.y = 0; }
        // Keeps only a non-negative local y, so the player can rise above the carrier while x, z
        // and rotation follow it exactly.
        p.x = 0; p.z = 0;
        pb.transform.localPosition = p;
        pb.transform.localRotation = Quaternion.identity;
    }
    void OnEnd()
    {
        pb.PawnContorl.MoveDefault(-1);
        pb.PawnContorl.enablePawnRotation = true;
        // The player is unparented before the carrier is destroyed, so it is not destroyed along
        // with it.
        pb.transform.parent = null;
        pb.ringRoadState = false;
		
        FollowCameraBase.SetCamera(FollowCameraBase.CamType.Normal, pb.transform, 1);
        GameObject.Destroy(this.moveTarget.gameObject);
        GameObject.Destroy(this);
    }
}
