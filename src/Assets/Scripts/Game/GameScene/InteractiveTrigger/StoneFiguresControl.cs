/*
 * Start is a coroutine. It waits until the local player is within atkDistance of this stone
 * figure: 5 by default, or the value parsed from simpleData. It then cross-fades the "run" clip on
 * layer 2 with ClampForever, so the clip holds its last frame, and removes the component.
 */
using UnityEngine;
using System.Collections;

public class StoneFiguresControl : MonoBehaviour
{
    private string attackAnim = "run";
    private float atkDistance = 5f;

    IEnumerator Start()
    {
        ScenceInteractItem item = GetComponent<ScenceInteractItem>();
        if (!string.IsNullOrEmpty(item.InnerData.simpleData))
        {
            atkDistance = System.Convert.ToSingle(item.InnerData.simpleData);
        }
        Transform playerObj = GameFlow.Instance.LocalPlayerObj.transform;
        Animation _Anim = GetComponentInChildren<Animation>();
        // Without an Animation or the "run" clip, the component removes itself and nothing plays.
        if (_Anim == null || _Anim.GetClip(attackAnim) == null)
        {
            Destroy(this);
            yield break;
        }

		// A trigger collider is made solid so that the player hits the figure instead of passing
		// through it.
		if(collider && collider.isTrigger)
		{
			collider.isTrigger = false;
		}

        while (Vector3.Distance(transform.position, playerObj.position) > atkDistance)
        {
            yield return null;
        }

        _Anim[attackAnim].wrapMode = WrapMode.ClampForever;
        _Anim[attackAnim].layer = 2;
        _Anim.CrossFade(attackAnim);
        Destroy(this);
    }
}
