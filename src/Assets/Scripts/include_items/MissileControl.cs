/*
 * Launches an item along its forward axis once the local player comes within range in z. Start
 * reads the range from the item data. In boss mode, Start swaps the visuals for a hidden effect
 * and lets the object raise trigger events. Update moves the item, shows the effect with a sound
 * once and runs a one-time mount check. OnTriggerEnter handles ground impact in boss mode.
 */
using UnityEngine;

public class MissileControl : MonoBehaviour {

	const float speed = 2f;

	PlayerBehaviour pb = null;
	Vector3 dir;
	Transform  mTrans;
	/// <summary>
	/// Lazily caches the local player's transform, not this object's.
	/// </summary>
	public Transform cachedTransform
	{
		get
		{
			if(mTrans == null)
			{
				mTrans = GameFlow.Instance.LocalPlayerObj.transform;
			}
			return mTrans;
		}
	}

	ScenceInteractItem item;
	bool bossMode = false;
	bool soundPlayed = false;
	GameObject effectObj;
	float disMax = 5;


	// Use this for initialization
	void Start () {
		pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
		item = GetComponent<ScenceInteractItem>();
		if(!string.IsNullOrEmpty(item.InnerData.simpleData))
		{
			disMax = System.Convert.ToSingle(item.InnerData.simpleData);
		}

		if(GameFlow.Instance.CurrentState == (long)GameFlowState.E_BossMode)
		{
			GameObject obj = transform.GetChild(0).gameObject;
			obj.SetActive(false);

			BoxCollider box = gameObject.GetComponent<BoxCollider>();
			box.size = new Vector3(box.size.x,0.54f,0.58f);
			// Unity raises trigger events only when one of the two objects has a Rigidbody;
			// gravity is off so the item does not drop.
			gameObject.AddComponent<Rigidbody>().useGravity = false;

			EffectAssetManager.Instance.CreateEffect("BOSS_huoqiu_2",transform,delegate(GameObject o){
				effectObj = o;
				effectObj.SetActive(false);
			});

			bossMode = true;
		}




	}

	bool checkedRealeye = false;
	void CheckForRealeye()
	{
		if(pb != null)
		{
			foreach(PetBehaviour p in pb.FollowPets)
			{
				if(p != null && p.PType == GameCommon.PetType.Mount)
				{
					if(p.isRealeyes && gameObject.GetComponentInChildren<Art_AlphaControl_ForAsia>())
					{
						p.FullScreenFlush();
						gameObject.GetComponentInChildren<Art_AlphaControl_ForAsia>().Begin();
					}
					break;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if(!cachedTransform)
			return;

		// The distance is positive when the item is ahead. With the default 5, an item at z 110
		// and a player at 106 give 4, so the item starts moving.
		float dis = transform.position.z - cachedTransform.position.z;
		if(dis<disMax)
		{
			if(bossMode)
			{
				if(!soundPlayed)
				{
					AudioController.Instance.Play(GameCommon.SoundID.FireBall,false,2);
					soundPlayed = true;

					effectObj.SetActive(true);
				}
			}


			transform.Translate(transform.forward*Time.deltaTime*speed,Space.World);
			
			
			if(!checkedRealeye)
			{
				CheckForRealeye();
				checkedRealeye = true;
			}

		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if(!bossMode) return;
		GameObject go = collider.gameObject;
		if(go.name == "Cube" && go.layer == 0)
		{
			EffectAssetManager.Instance.CreateEffect("BOSS_daodan_dimian",transform.position,delegate(GameObject o){
				EffectAssetManager.Instance.DestroyEffect(o,1f);
				InteractAssetManager.Instance.RecycleItem(gameObject);
			});
		}
	}

	void OnDestroy()
	{
		EffectAssetManager.Instance.DestroyEffect(effectObj);
	}
}
