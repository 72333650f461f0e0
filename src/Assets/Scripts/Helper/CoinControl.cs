/*
 * Makes a coin collectible by distance instead of by collision. After one frame it removes its box
 * collider, then polls each frame until the local player is within 0.4 of a point 0.3 below the
 * item. At that point it sends OnMeetScenceInteractItem to the player once.
 */
using UnityEngine;
using System.Collections;

public class CoinControl : MonoBehaviour {

    Transform mTrans;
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
	
    ScenceInteractItem _item;

	IEnumerator Start () 
    {
	    _item = GetComponent<ScenceInteractItem>();
	    if (_item == null)
	    {
	        Destroy(this);
	        yield break;
	    }
	    yield return null;
		Destroy (this.GetComponent<BoxCollider> ());
		// The target point is captured once, so later movement of the item is not followed.
		Vector3 itemPos = _item.transform.position+Vector3.down*0.3f;
		while(true)
		{
			yield return null;
			if(Vector3.Distance(itemPos,cachedTransform.position)<0.4f)
			{
                cachedTransform.gameObject.SendMessage("OnMeetScenceInteractItem", _item, SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}
}
