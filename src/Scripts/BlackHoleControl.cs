/*
 * Carries the player, on whose object this component sits, through a black hole along the item's
 * waypoints, and the follow camera smooths its height while the component exists. Begin stops
 * falling, switches to JumpFly and converts the move points to world space. With simpleData "out"
 * it switches to Fall, follows the path in 0.5 seconds and removes itself at the end. Otherwise it
 * attaches a portal effect, hides the model, disables the collider, removes any magnet and follows
 * the path; Checking restores everything once the path callback sets isOk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CustomAttribute.CustomBehave(GameCommon.InteractItemType.BlackHole)]
public class BlackHoleControl : MonoBehaviour
{
	private bool isOk = false;
	private UnitBehaviour pb;
	
	public GameObject effectObj;

	void Start()
	{
		if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
		{
			(RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = true;
		}	
	}

	void OnDestroy()
	{
		// Undone here so the smoothing stops however the component is removed.
		if (RuntimeGlobalValue.FollowCamera is FollowCamera_Normal)
		{
			(RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;
		}
	}
	
	public void Begin(ScenceInteractItem item)
	{
		pb = gameObject.GetComponent<UnitBehaviour>();
		pb.PawnContorl.fallSpeed = 0f;
		pb.SetState((long)StateMachine.StateType.JumpFly);	

		GameCommon.IIParam_Move param = item.InnerData.GetParam<GameCommon.IIParam_Move>();
		if (param == null)
		{
			Destroy(this);
			return;
		}

		// An empty waypoint list removes the component and leaves the player in JumpFly.
		List<Vector3> wps = Helper.ToWorldPoints(item.transform, param.points);
		string direction = item.InnerData.simpleData;
		if (wps.Count > 0)
		{
			if (direction == "out")
			{
				pb.SetState((long)StateMachine.StateType.Fall);	
				
				gameObject.AddComponent<PathMoveControl>()
							.MoveInWorldSpace(0.5f, wps, () =>
							{
								Destroy(this);
							}, false);
			}
			else
			{
	
				EffectAssetManager.Instance.CreateEffect("chuansongmen_qiuqiu", GameFlow.Instance.LocalPlayerObj.transform, (o)=>{
					this.effectObj = o;				
				}) ;
				
				isOk = false;
				pb = gameObject.GetComponent<UnitBehaviour>();
				pb.AnimStats._animation.gameObject.SetActive(false);
				pb.collider.enabled = false;
				MagnetControl magnet = gameObject.GetComponent<MagnetControl>();
				if (magnet != null)
				{
					Destroy(magnet);
				}
				
				// A zero cost time defaults to 0.5 seconds, and the default is written back into
				// the parameter.
				param.costTime = param.costTime == 0f ? 0.5f : param.costTime;
				gameObject.AddComponent<PathMoveControl>()
							.MoveInWorldSpace(param.costTime, wps, () =>
							{
								isOk = true;
							}, false);
				// The coroutine is started by its name as a string.
				StartCoroutine("Checking");
			}
		} else
		{
			Destroy(this);
		}
	}
	

	IEnumerator Checking()
	{
		while (!isOk)
			yield return null;
		// Waits one extra frame after arrival before showing the model again.
		yield return null;
		pb.AnimStats._animation.gameObject.SetActive(true);
		pb.collider.enabled = true;
		
		// If the effect callback has not stored an object yet, no effect is destroyed.
		if(effectObj)
		{
			EffectAssetManager.Instance.DestroyEffect(effectObj);
		}
		Destroy(this);
	}
}
