/*
 * Attaches the local player to a chain running between two points and keeps them hanging from it
 * until they leave. Begin stores the chain's end points and passes its direction and a string
 * parameter to the Chaining state. It then starts the Checking coroutine, which waits up to two
 * seconds for the player to cross the hanging height, snaps them onto it and enters Chaining.
 * After that, each frame it handles a DeadFall state, leaving the segment, or re-grabbing after a
 * jump. The component removes itself on exit, and OnDestroy calls AudioController.Stop(4).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChainControl : MonoBehaviour {

    UnitBehaviour pb;

    Transform mTrans;
    /// <summary>
    /// Resolves to the local player's transform rather than this object's, and looks it up only
    /// once.
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = GameFlow.Instance.LocalPlayerObj.transform;
            }
            return mTrans;
        }
    }

	Vector3 from = Vector3.zero;
	Vector3 to = Vector3.zero;
	/// <summary>
	/// The hand offset is applied vertically and the head offset along x, to place the player's
	/// body relative to the chain line.
	/// </summary>
	float handOffset = 0.57f;
	float headOffset = 0.1f;
	Vector3 posInChain = Vector3.zero;
	
    public void Begin(List<Vector3> points, string param)
    {
        iTween.Stop(gameObject);

		// Only the first two points are used, so the list must hold at least two entries.
		from = points[0];
        to = points[1];

		OnBegin((to-from).normalized,param);
    }

	void OnBegin(Vector3 dir,string param)
	{
		pb = this.gameObject.GetComponent<UnitBehaviour> ();
		(pb.GetState ((long)StateMachine.StateType.Chaining) as P_ChainingState).SetParam (dir,param);
		this.StartCoroutine ("Checking");
	}

    IEnumerator Checking()
    {
        float timer = Time.time;
		while(true)
		{
            // The hanging point is the chain line's point at the player's position, moved by -0.1
            // in x and -0.57 in y.
            posInChain = Helper.GetOnlinePos(from, to, cachedTransform.position) - new Vector3(headOffset, handOffset, 0f);
            bool re0 = pb.PawnContorl.fallSpeed < 0;
            bool re1 = cachedTransform.position.y < posInChain.y;
            bool re2 = pb.PawnContorl.fallSpeed >= 0;
            bool re3 = cachedTransform.position.y > posInChain.y;
            // Falling and below the hanging point, or rising or still and above it, means the
            // player has crossed it this frame.
            if (re0 && re1)
            {
                break;
            }
            else if (re2 && re3)
            {
                break;
            }
            else
            {
                yield return null;
            }

            // This check only runs after a yield, so after two seconds without a crossing the
            // component is removed and Chaining is never entered.
            if (Time.time - timer > 2)
            {
                Destroy(this);
                yield break;
            }

		}
        cachedTransform.position = posInChain;

		pb.SetState ((long)StateMachine.StateType.Chaining);

		while (true) {
            if (pb.CurrentState == (long)StateMachine.StateType.DeadFall)
            {
                Destroy(this);
                yield break;
            }
			// Probes one head offset ahead along x to test whether the player is still over the
			// segment.
			posInChain = cachedTransform.position + Vector3.right*headOffset;
            if (Helper.IsBetweenTwo(from, to, posInChain) == false)
            {
                pb.SetState((long)StateMachine.StateType.Fall);
                (pb.GetState((long)StateMachine.StateType.Run) as P_RunState).useDefaultSpeedFlag = true;
                // Pushes the player forward by the same head offset used for the probe, so the
                // fall starts from the probed position.
                transform.position = new Vector3(transform.position.x + headOffset, transform.position.y, transform.position.z);
                Destroy(this);
                yield break;
            }

			if(pb.JumpingFlag > 0)
			{
				// During a jump, the player is regrabbed only once they are falling and have
				// dropped below hand height under the chain.
				posInChain = Helper.GetOnlinePos (from, to, cachedTransform.position) + Vector3.down * handOffset;
				if(pb.PawnContorl.fallSpeed < 0)
				{
					if(cachedTransform.position.y < posInChain.y)
					{
                        cachedTransform.position = posInChain;
						pb.SetState ((long)StateMachine.StateType.Chaining);
					}
				}
			}

			yield return null;
		}
    }

    private void OnDestroy()
    {
        AudioController.Instance.Stop(4);
    }
}
