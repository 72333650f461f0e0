/*
 * MakeRandomItem turns a block into a weighted random pickup with this component attached. The
 * pickup runs forward with a bob and, every 0.3 s, looks for the nearest coin ahead of the player.
 * The first coin found becomes its target, and PathMoveControl moves it there. After arriving, it
 * waits until the player is 10 units past it, then is recycled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomBlockControl : MonoBehaviour {
	float speed = 3;  //跑速
	float destoryTime = 10;
	
	GameObject effectObj;
	PlayerBehaviour pb;
	Animation _ani;
	bool posOk;
	/// <summary>
	/// A vertical step of -0.02 per frame whose sign Update flips every 0.5 s, giving an
	/// up-and-down bob.
	/// </summary>
	float offset = -0.1f*0.2f;
	float factor;
	
	float time = 0;
	public static void MakeRandomItem(ScenceInteractItem item)
	{
		Dictionary<int,float> map = new Dictionary<int, float>();
		// The seven weights add up to about 1.
		map.Add((int)GameCommon.InteractItemType.HighJump,0.12820512f);
		map.Add((int)GameCommon.InteractItemType.Shield,0.12820512f);

		map.Add((int)GameCommon.InteractItemType.CircleMagnet,0.23076923f);
		map.Add((int)GameCommon.InteractItemType.DoubleCoin,0.17948718f);
		map.Add((int)GameCommon.InteractItemType.Boost,0.20512821f);
		map.Add((int)GameCommon.InteractItemType.KeepRun,0.025641026f);
		map.Add((int)GameCommon.InteractItemType.Coin,0.102564104f);
		GameCommon.InteractItemType itemType = (GameCommon.InteractItemType)Helper.GetRandomByWeight(map);
		ScenceInteractItem ibegin = ScenceInteractObjectManager.Instance.CreatItem(itemType, item.gameObject.transform.position, -1);
		RandomBlockControl rbc = ibegin.gameObject.AddComponent<RandomBlockControl>();
		rbc.selfItem = ibegin;
	}
	
	void Start () {
		pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
		playerTransform = pb.transform;
		myTransform = transform;
		

		_ani = gameObject.GetComponentInChildren<Animation>();
		if (_ani && _ani["run"]!=null) {
			_ani.Play("run");
			_ani["run"].wrapMode = WrapMode.Loop;
			_ani["run"].speed = 1f;
		}
	
		// 废弃路径移动 改为直线
		EffectAssetManager.Instance.CreateEffect("daoju_tuowei",transform,delegate(GameObject o) {
			o.transform.localPosition += new Vector3(-0.1f,0,0);
			effectObj=o;
		});

		StartCoroutine (OnUpdate());
	}
	
	IEnumerator OnUpdate()
	{
		// The collider stays off for the first 0.3 s after spawning.
		gameObject.collider.enabled = false;
		yield return new WaitForSeconds (0.3f);
		gameObject.collider.enabled = true;
		while (true) {
            // targetItem is never cleared, so at most one move toward a coin starts.
            if (targetItem == null)
            {
			    targetItem  = GetNearestItem(GameCommon.InteractItemType.Coin);
			    if (targetItem != null) {
				    StartMove ();
			    }
            }
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Keeps items whose z lies beyond the player, sorts them by ascending z, and returns the
	/// nearest one. Returns null when pb is missing or no item is ahead.
	/// </summary>
	ScenceInteractItem GetNearestItem(GameCommon.InteractItemType type)
	{
		if (pb == null) {
			return null;
		}
		List<ScenceInteractItem> tmpList =ScenceInteractObjectManager.Instance.GetItemsByType(type);
		tmpList = tmpList.FindAll (
			l => l.worldPos.z > pb.transform.position.z);
		if (tmpList.Count == 0) {
			return null;
		}
		tmpList.Sort ((a, b) => a.worldPos.z.CompareTo (b.worldPos.z));
		return tmpList[0];
	}

	ScenceInteractItem targetItem;
	ScenceInteractItem selfItem;
	bool endMove =false;

	Transform playerTransform;
	Transform myTransform;
	void Update () {
		if (pb == null) {
			return;
		}


		if (endMove == false) {
			// Moves in local space at 3 units/s forward plus the current bob offset.
			myTransform.Translate(new Vector3(0,offset,speed*Time.deltaTime));
		}
		else
		{
			// After the move, the pickup waits until the player's z is at least 10 beyond its own
			// before it removes its trail and recycles itself.
			if(playerTransform.position.z - myTransform.position.z >= 10)
			{
				EffectAssetManager.Instance.DestroyEffect(effectObj);

				InteractAssetManager.Instance.RecycleItem (selfItem, false);
				Destroy(this);
			}
			return;
		}

		time+=Time.deltaTime;
		if (time > 0.5) {
			offset = -offset;
			time = 0;
		}
	}
	void StartMove()
	{
		List<Vector3> paths = new List<Vector3>();
		paths.Add (transform.position);
		paths.Add (targetItem.worldPos);
		// A two-point path runs from the current position to the coin; the callback stops the
		// forward run and the bob.
		gameObject.AddComponent<PathMoveControl>().MoveInWorldSpace(1.5f,paths,delegate() {
			endMove = true;
		},false);
	}
}
