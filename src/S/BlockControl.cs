/*
 * Turns a spawned item into a thrown pickup. Start removes any FlyObjControl, adds a Rigidbody
 * with a bouncy sphere collider, disables the item's BoxCollider and starts the throw. OnForce
 * pushes the body up and forward for about 0.4 seconds, re-enables the BoxCollider a frame later,
 * and hands the object to InteractAssetManager for recycling after destroyTime. Meanwhile
 * OnIgnoreCollision runs every 0.15 seconds so the sphere does not collide with the player.
 * MakeCoinByRandom is the static spawner that applies this to three new coins.
 */
using UnityEngine;
using System.Collections;

[CustomAttribute.CustomBehave(GameCommon.InteractItemType.Block)]
public class BlockControl : MonoBehaviour 
{	
	
	Rigidbody			myRigidbody;
	SphereCollider		myCollider;
	ScenceInteractItem 	item;

	Transform mTrans;
	/// <summary>
	/// Looked up once from the local player and then cached.
	/// </summary>
	Transform PlayerTransform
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
	Transform myTransform;

	PlayerBehaviour pb;
	BoxCollider DefaultCollider;
    float destroyTime = 10.0f;
	void Start () 
	{
        pb = PlayerTransform.GetComponent<PlayerBehaviour>();
		if (gameObject.GetComponent<FlyObjControl>())
		{
			Destroy(gameObject.GetComponent<FlyObjControl>());
		}

		item = gameObject.GetComponent<ScenceInteractItem>();
		myTransform = gameObject.transform;

		//添加刚体
		myRigidbody = gameObject.AddComponent<Rigidbody>();
		//添加球体碰撞盒
		myCollider = gameObject.AddComponent<SphereCollider>();
		myCollider.radius = 0.18f;
		PhysicMaterial mat = new PhysicMaterial();
		// Bounciness 1 keeps bounces from losing energy to the material.
		mat.bounciness = 1;
		myCollider.material = mat;


		DefaultCollider = gameObject.GetComponent<BoxCollider>();
		DefaultCollider.enabled = false;

		
		// Repeated because the player's collider may be disabled when a given check runs; the pair
		// is ignored only while both colliders are enabled.
		InvokeRepeating("OnIgnoreCollision", 0f, 0.15f);
		StartCoroutine(OnForce());
	}

	void OnIgnoreCollision()
	{
		if(pb == null)
			pb = PlayerTransform.GetComponent<PlayerBehaviour>();
		
			if (myCollider.enabled && pb.collider.enabled)
			{
				// Objects still named "[Interact Item]" are skipped. Coins from MakeCoinByRandom
				// are renamed before this component starts.
				if (gameObject.name.Equals("[Interact Item]")) return;

		    		Physics.IgnoreCollision(myCollider, pb.collider, true);
			}
	}

	void OnDestroy()
	{
		CancelInvoke("OnIgnoreCollision");
	}

	IEnumerator OnForce()
	{
		// Upward force is random in 9..14 and forward force in 9..12, and the same force is
		// applied again on each frame of the push.
		Vector3 forceVec = new Vector3(0, Random.Range(9f, 14f), Random.Range(9f, 12f));
		myRigidbody.AddForce(forceVec);
		float time = 0f;
		while(time <= 0.4f)
		{
			time += Time.deltaTime;
			myRigidbody.AddForce(forceVec);

			yield return null;
			
		}
							
		if (myRigidbody)
		{
			yield return null;
			DefaultCollider.enabled = true;
		}
	    
	    InteractAssetManager.Instance.RecycleItem(gameObject, destroyTime);
	}

	public static void MakeCoinByRandom(Vector3 pos)
	{
		ScenceInteractItem item = null;
		for(int i = 0; i < 3 ; i ++)
		{
			// Integer Random.Range excludes its upper bound, so ran is 0, 1 or 2 and each coin
			// type is equally likely.
			int ran = Random.Range(0 ,3);
			if(ran == 0)
			{
				item = ScenceInteractObjectManager.Instance.CreatItem(GameCommon.InteractItemType.Coin, pos + Vector3.up * Random.Range(0f, 0.5f), -1);
			}	
			else if(ran == 1)
			{
				item = ScenceInteractObjectManager.Instance.CreatItem(GameCommon.InteractItemType.CopperCoin, pos + Vector3.up * Random.Range(0f, 0.5f), -1);
			}
			else
			{
				item = ScenceInteractObjectManager.Instance.CreatItem(GameCommon.InteractItemType.SilverCoin, pos + Vector3.up * Random.Range(0f, 0.5f), -1);
			}
			item.name = item.InnerData.type.ToString() + item.id;
			item.gameObject.AddComponent<BlockControl>();
		}
		
	}
}
