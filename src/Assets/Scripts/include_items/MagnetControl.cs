/*
 * Pulls nearby coins and pickups toward the holder for a limited time. Start adds the role's
 * magnet bonus to a six-second base lifetime, attaches an effect to the player and polls OnUpdate
 * every 0.02 seconds. Each poll gathers layer 10 colliders inside a sphere, skips blocks and items
 * already flying, and passes matching types to DoFly. DoFly moves them to this transform and
 * reports them to the player on arrival. The component removes itself when time runs out unless
 * allRoad is set.
 */
using UnityEngine;

public class MagnetControl : MonoBehaviour {
	Transform myTransform;

	float time;
	float startTime;
	float existTime = 6;
	GameObject effectObj;
	
	/// <summary>
	/// When true, the expiry check returns early, so the magnet stays active past existTime.
	/// </summary>
	public bool allRoad = false;

	/// <summary>
	/// The radius is 8 while the game flow is in the reward state and 2.5 otherwise. It is read
	/// again on every poll.
	/// </summary>
	float radius
	{
		get
		{
			if(GameFlow.Instance.CurrentState == (long)GameFlowState.E_Reward)
				return 8;
			return 2.5f;
		}
	}
	
	void Start () {
		myTransform = transform;
		if(GameFlow.Instance.LocalPlayerObj)
		{
			existTime += RoleAssetmanager.Instance.GetMagneticPro(GameFlow.Instance.mode == GameFlow.GameMode.Endless ? SaveDataManager.CurrentRoleID : SaveDataManager.LevelCurRoleID);
		}
		
		EffectAssetManager.Instance.CreateEffect("Hero_xitieshi",GameFlow.Instance.LocalPlayerObj.transform,delegate (GameObject o){
			effectObj = o;
		});
		
		startTime = Time.time;
		InvokeRepeating("OnUpdate",0,0.02f);
	}
	
	Collider[] colliders;
	ScenceInteractItem item;
	int count;
	void OnUpdate()
	{
		int layermask = 1 << 10;
		colliders = Physics.OverlapSphere(myTransform.position,radius,layermask);
		count = colliders.Length;
		for(int i=0;i<count;i++)
		{
			item = colliders[i].GetComponent<ScenceInteractItem>();
			
			
			// Items that also carry a BlockControl are never pulled.
			if(item != null && item.gameObject.GetComponent<BlockControl>())
			{
				continue;
			}
			
			// A FlyObjControl marks an item already pulled by an earlier poll, so its flight is
			// not started twice.
			if(item != null && colliders[i].GetComponent<FlyObjControl>() == null)
			{
				if(item.InnerData.type == GameCommon.InteractItemType.Coin
					||item.InnerData.type == GameCommon.InteractItemType.SilverCoin
					||item.InnerData.type == GameCommon.InteractItemType.CopperCoin
					||item.InnerData.type == GameCommon.InteractItemType.FullScreenCoin
					||item.InnerData.type == GameCommon.InteractItemType.BigCoin
					||item.InnerData.type == GameCommon.InteractItemType.Diamond
					||item.InnerData.type == GameCommon.InteractItemType.Magnet
					||item.InnerData.type == GameCommon.InteractItemType.GoldConverter
					||item.InnerData.type == GameCommon.InteractItemType.Shield
					||item.InnerData.type == GameCommon.InteractItemType.Gem)
				{
					DoFly(item);
				}
			}
			
		}
		
		time = Time.time - startTime;
		if(time>existTime)
		{
			if(allRoad == true)
			{
				return;
			}
			else
			{
				Destroy(this);
			}
		}
	}
	
	void DoFly(ScenceInteractItem si)
	{
		// With its collider disabled, the item drops out of later OverlapSphere results.
		si.collider.enabled = false;
		FlyObjControl foc = si.gameObject.AddComponent<FlyObjControl>();
		// When the move completes, the callback sends OnMeetScenceInteractItem with the item to
		// the player, and no receiver is required.
		foc.StartMove(transform,0,0.25f,delegate(){
			GameFlow.Instance.LocalPlayerObj.SendMessage("OnMeetScenceInteractItem",si,SendMessageOptions.DontRequireReceiver);
		});
	}
	
	void OnDestroy()
	{
		// effectObj stays null if the effect callback never ran, so it is checked first.
		if(effectObj)
			EffectAssetManager.Instance.DestroyEffect(effectObj);
	}
	
}
