/*
 * Runs a falling stalactite scene item. Once the local player comes within a z-distance of it, the
 * item plays a shake clip and gets a Rigidbody so it drops. When it reaches the ground point found
 * by a downward raycast in Start, the body is removed and a shatter clip plays. After 0.9 s
 * OnReset restores the idle pose and returns the object to InteractAssetManager for reuse.
 */
using UnityEngine;

public class StalactiteControl : MonoBehaviour
{
	private Animation animation;
	private ScenceInteractItem item;

	private Transform mTrans;
	public Transform cachedTransform
	{
		get
		{
			// Despite the property's name, it caches the local player's transform, not this
			// object's.
			if(mTrans == null)
			{
				mTrans = GameFlow.Instance.LocalPlayerObj.transform;
			}
			return mTrans;
		}
	}

    private RaycastHit hit;
    private bool IsStart = false;
	private Vector3 dangbanPos;
    private float disMax = 4.0f;
	private bool Ishuangdong = true;

    void Start()
    {
		Ishuangdong = true;
        item = GetComponent<ScenceInteractItem>();
		animation = transform.GetComponentInChildren<Animation>();
        if (item == null)
        {
            Destroy(this);
        }
        // The ray tests layer mask 1 only, up to 100 units. If nothing is hit, dangbanPos stays at
        // zero.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 100, 1))
        {
            dangbanPos = hit.point;
        }

        // simpleData overrides the trigger distance, and its sign chooses which side of the item
        // the player is measured from.
        if (!string.IsNullOrEmpty(item.InnerData.simpleData))
        {
			disMax = System.Convert.ToSingle(item.InnerData.simpleData);
        }
    }

    void Update()
    {
		if(!cachedTransform)
			return;
		// Negative case: with disMax -4, the drop starts once the player's z exceeds the item's z
		// by more than -4 (player z minus item z > -4). Positive case: with item z 20 and player z
		// 17, the gap of 3 is less than 4, so the drop starts.
		if(disMax < 0)
		{
			if (cachedTransform.position.z - item.transform.position.z > -disMax)
			{
				IsStart = true;
			}
		}
		else
		{
			if (item.transform.position.z - cachedTransform.position.z < disMax)
			{
				IsStart = true;
			}
		}
		

        if (IsStart)
        {
			// Ishuangdong makes the shake, the sound and the Rigidbody setup run only once per
			// drop.
			if(animation != null && Ishuangdong)
			{
				if(transform.GetComponent<Rigidbody>() == null)
				{
					gameObject.AddComponent<Rigidbody>();
				}
                
                AudioController.Instance.Play(GameCommon.SoundID.StalactiteShake, false, 3);
				animation.Play("huangdong");
				Ishuangdong = false;
			}

			if (!animation.IsPlaying("huangdong"))
			{
	            if (transform.localPosition.y <= dangbanPos.y + 0.2f)
	            {
					if(transform.GetComponent<Rigidbody>() != null)
					{
						Destroy(transform.GetComponent<Rigidbody>());
					}
		            animation["zhongrushi_posui"].wrapMode = WrapMode.Once;
		            // The IsInvoking guard stops the shatter clip and the reset from being
		            // restarted on every frame during the 0.9 s wait.
		            if (!IsInvoking("OnReset"))
		            {
		                animation.Play("zhongrushi_posui");
		                Invoke("OnReset", 0.9f);
		            }
				}
			}
        }
    }

    void OnReset()
    {
        animation.Stop();
        animation["jingzhi"].wrapMode = WrapMode.Loop;
        // A zero-length crossfade followed by Sample applies the idle pose at once, so a recycled
        // stalactite starts out still.
        animation.CrossFade("jingzhi", 0.0f);
        animation.Sample();
        InteractAssetManager.Instance.RecycleItem(gameObject, 0.05F);
    }
}
