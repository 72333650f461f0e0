/*
 * Waits for the local player to come close to an item along the z axis, then fires once. It may
 * flash a mount pet and start an alpha effect, starts a PathMoveControl with the item's move
 * parameter if there is one, and removes itself. Start reads the trigger distance from simpleData
 * and runs OnUpdate every 0.1 seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[CustomAttribute.CustomBehave(GameCommon.InteractItemType.Activity)]
public class ActivityBlockControl : MonoBehaviour {
	
	private ScenceInteractItem item;
	private Transform mTrans;
	bool isStart = false;
	float disMax = 2.0f;

	/// <summary>
	/// Despite its name, this caches the local player's transform, not this object's.
	/// </summary>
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

    System.Collections.IEnumerator Start()
	{
		item = GetComponent<ScenceInteractItem>();
		if (item == null)
		{
			Destroy(this);
			yield break;
		}
		
		// Makes the item's collider solid.
		if (collider && collider.isTrigger == true)
		{
			collider.isTrigger = false;
		}
		
		if ( !string.IsNullOrEmpty(item.InnerData.simpleData) )
		{
			disMax = Convert.ToSingle(item.InnerData.simpleData);
		}
		InvokeRepeating("OnUpdate", 0f, 0.1f);
	}
	
	void CheckForRealeye()
	{
		if (!cachedTransform) return;
		
		PlayerBehaviour pb = cachedTransform.GetComponent<PlayerBehaviour>();
		// Only the first mount pet with isRealeyes is used; the loop stops there whether or not
		// the child effect exists.
		foreach (PetBehaviour pet in pb.FollowPets)
		{
			if (pet != null && pet.PType == GameCommon.PetType.Mount && pet.isRealeyes)
			{
				Art_AlphaControl_ForAsia a = gameObject.GetComponentInChildren<Art_AlphaControl_ForAsia>();
				if (a)
				{
					pet.FullScreenFlush();
					a.Begin();
				}
				break;
			}
		}
	}
	void OnUpdate()
	{
		if (!cachedTransform) return;
		
		// A negative disMax fires once the player is more than its size past the item, so -3 needs
		// the player over 3 units beyond it. A positive one fires when the item is less than
		// disMax ahead: with 2 and the item at z 10, it fires once the player passes z 8.
		if (disMax < 0)
		{
			if (cachedTransform.position.z - item.transform.position.z > (-disMax))
			{
				isStart = true;
			}
		}
		else
		{
			if (item.transform.position.z - cachedTransform.position.z < disMax)
			{
				isStart = true;
			}
		}
		
		if (isStart)
		{
			CheckForRealeye();
			GameCommon.IIParam_Move param = item.InnerData.GetParam<GameCommon.IIParam_Move>();
			if (param != null)
			{
				gameObject.AddComponent<PathMoveControl>()
					.Move(param, false, null);
			}
			Destroy(this);
		}
	}	
}
