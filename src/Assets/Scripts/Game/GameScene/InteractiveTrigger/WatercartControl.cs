/*
 * Handles a water cart scene item. OnStepCart changes the player's move speed from exactly 3 to
 * -0.7. OutStepCart restores the default speed 0.1 s later, but only if the speed is still exactly
 * -0.7. MakeRoad adds an invisible cube collider that copies this object's box collider.
 */
using UnityEngine;
using System.Collections;

public class WatercartControl : MonoBehaviour
{
    private PlayerBehaviour pb;
	void Start ()
	{
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();	
	}

    private void MakeRoad()
    {
        GameObject CubeFloor = GameObject.CreatePrimitive(PrimitiveType.Cube);
        CubeFloor.transform.parent = this.gameObject.transform.parent;
        CubeFloor.transform.position = this.gameObject.transform.position;
        CubeFloor.renderer.enabled = false;
        // The copied box is 0.5 shorter in height than the cart's own box.
        CubeFloor.GetComponent<BoxCollider>().size = this.gameObject.GetComponent<BoxCollider>().size + new Vector3(0, -0.5f, 0);
        CubeFloor.GetComponent<BoxCollider>().center = this.gameObject.GetComponent<BoxCollider>().center;
    }

    public void OnStepCart()
    {
        // This is an exact float test, so any other speed, such as a boosted one, is left
        // unchanged.
        if(pb.PawnContorl.moveSpeed==3)
        {
            pb.PawnContorl.moveSpeed = -0.7f;
        }
    }

    public void OutStepCart()
    {
        if(pb.PawnContorl.moveSpeed==-0.7f)
        {
            StartCoroutine("SpeedTranstion");
        }
    }

    IEnumerator SpeedTranstion()
    {
        yield return new WaitForSeconds(0.1f);
        pb.PawnContorl.MoveDefault(-1);
    }
}
