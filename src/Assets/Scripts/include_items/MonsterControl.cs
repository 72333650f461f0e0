/*
 * Triggers a monster's scripted move and attack as the local player approaches. Start waits one
 * frame, then reads the move distance from simpleData and the attack distance from simpleData2,
 * and polls OnUpdate every 0.1 s. Outside the reward state, each poll fires SetMove once and the
 * attack clip once, based on z distance.
 */
using UnityEngine;
using System.Collections;

public class MonsterControl : MonoBehaviour {

	Transform playerObj ;
	Animation _Anim;
	Transform cachedTransform;
	ScenceInteractItem item;

	string attackAnim = "atk1";
	float atkDistance = 5;
	float moveDistance = 5;


	bool atked = false;
	bool moved = false;
	
	IEnumerator Start()
	{
		yield return null;
		playerObj = GameFlow.Instance.LocalPlayerObj.transform;
		_Anim = GetComponentInChildren<Animation>();
		item = GetComponent<ScenceInteractItem>();
		if(!string.IsNullOrEmpty(item.InnerData.simpleData))
		{
			moveDistance = System.Convert.ToSingle(item.InnerData.simpleData);
		}

		if(!string.IsNullOrEmpty(item.InnerData.simpleData2))
		{
			atkDistance = System.Convert.ToSingle(item.InnerData.simpleData2);
		}
		else
		{
			// Without an attack distance the attack is marked done and never plays.
			atked = true;
		}

		cachedTransform = transform;

		InvokeRepeating("OnUpdate",0,0.1f);
	}

	void OnUpdate()
	{
		if(GameFlow.Instance.CurrentState == (long)GameFlowState.E_Reward)
			return;

		if(playerObj == null)
		{
			if(!GameFlow.Instance.LocalPlayerObj)
				return;
			playerObj = GameFlow.Instance.LocalPlayerObj.transform;
		}


		if(!moved)
		{
			// A negative distance waits until the player has passed: with -3, the move starts once
			// the player is more than 3 units beyond the monster.
			if(moveDistance<0)
			{
				if(playerObj.position.z-cachedTransform.position.z>-moveDistance)
				{
					moved = true;
					SetMove(item);
				}
			}
			else
			{
				float dis = cachedTransform.position.z - playerObj.position.z;
				if(dis < moveDistance)
				{
					moved = true;
					SetMove(item);
				}
			}
		}

		if(!atked)
		{
			if(_Anim)
			{
				
				if(cachedTransform.position.z-playerObj.position.z < atkDistance)
				{
					atked = true;
					
					if(_Anim.GetClip(attackAnim) != null)
					{
						// ClampForever holds the clip's last frame after it ends.
						_Anim[attackAnim].wrapMode = WrapMode.ClampForever;
						_Anim.CrossFade(attackAnim,0);
					}
				}
			}
		}
	}

	void OnDestroy()
	{
		CancelInvoke("OnUpdate");

		if(_Anim != null)
		{
			_Anim.Stop();
			// Poses the model in the run clip right away.
			_Anim.CrossFade("run",0);
			_Anim.Sample();
		}


	}

	public void SetMove(ScenceInteractItem item)
	{
		if(item == null)
			return;
		GameCommon.IIParam_Move im = item.InnerData.GetParam<GameCommon.IIParam_Move>();
		if(im == null) 
			return;

		if(im.moveMode == GameCommon.IIParam_Move.MoveModel.WhiteCat)
		{
			gameObject.AddComponent<PathMoveControl>().WhiteCatMove(im.whiteCatKey);
			return;
		}
		
		
		gameObject.AddComponent<PathMoveControl>().Move(im);
		

	}


}
