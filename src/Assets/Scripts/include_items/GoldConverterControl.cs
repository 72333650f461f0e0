/*
 * Turns silver and copper coins in line with the holder into gold coins for a limited time. Start
 * sets the duration, attaches an effect to the player and starts a 0.02-second polling loop.
 * OnUpdate converts coins and removes this component once time runs out. OnDestroy then clears the
 * effect and stops the loop.
 */
using UnityEngine;

public class GoldConverterControl:MonoBehaviour {

	Transform myTransform;
	
	float time;
	float startTime;
	/// <summary>
	/// Base lifetime in seconds. Start adds the role's bonus to it, so a bonus of 5 gives 25.
	/// </summary>
	float existTime = 20;
	GameObject effectObj;
	
	void Start () {
		myTransform = transform;
		if(GameFlow.Instance.LocalPlayerObj)
		{
			existTime += RoleAssetmanager.Instance.GetTouchCoinPro(GameFlow.Instance.mode == GameFlow.GameMode.Endless ? SaveDataManager.CurrentRoleID : SaveDataManager.LevelCurRoleID);
		}
		// effectObj is set only when this callback runs, and OnUpdate waits for it before removing
		// the component.
		EffectAssetManager.Instance.CreateEffect("Hero_xitieshi",GameFlow.Instance.LocalPlayerObj.transform,delegate(GameObject o){
			effectObj = o;
		});
		startTime = Time.time;
		InvokeRepeating("OnUpdate",0,0.02f);
	}
	
	RaycastHit[] hits;
	ScenceInteractItem item;
	void OnUpdate()
	{
		int layermask = 1 << 10;
		// The ray starts 100 units above and 3 units ahead along z, then is cast 10000 units
		// straight down. It catches layer 10 items in that vertical line whatever their height.
		hits = Physics.RaycastAll(myTransform.position+new Vector3(0,100,3),Vector3.down,10000,layermask);
		
		foreach(RaycastHit h in hits)
		{
			item = h.transform.gameObject.GetComponent<ScenceInteractItem>();
			if(item != null)
			{
				if(item.InnerData.type == GameCommon.InteractItemType.SilverCoin ||
					item.InnerData.type == GameCommon.InteractItemType.CopperCoin)
				{
					if(item.InnerData.type != GameCommon.InteractItemType.Coin)
					{
						EffectAssetManager.Instance.CreateEffect("dianjin_effect",item.transform.position,
						delegate(GameObject o){
							EffectAssetManager.Instance.DestroyEffect(o,0.3f);
						}
						);
						// Once an item becomes Coin it no longer matches the silver/copper check,
						// so each item is converted once.
						item.ChangeItemType(GameCommon.InteractItemType.Coin,0);
					}
				}
			}
		}
		
		time = Time.time - startTime;
		
		if(time>existTime)
		{
			// Destroy(this) removes only this component, not the GameObject.
			if(effectObj)
				Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		EffectAssetManager.Instance.DestroyEffect(effectObj);
		CancelInvoke("OnUpdate");
	}

	float radius = 1.5f;
}
