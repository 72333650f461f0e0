/*
 * A brick that gives way when SetBrick is called. Start adds a second, solid BoxCollider the size
 * of the existing one, shifts the existing collider's centre by an amount based on the object's x
 * scale, and loops the idle clip "Take 002". SetBrick plays "Take 001" once and, after
 * triggerDestroyTime, turns the added box into a trigger so it stops blocking. Two seconds later
 * OnReset restores the idle clip and destroys that box. simpleData and simpleData2 can override
 * the delay and the speed of the break clip.
 */
using UnityEngine;

[CustomAttribute.CustomBehave(GameCommon.InteractItemType.BrickDisintegrate)]
public class BrickDisintegrateControl : MonoBehaviour {

	Animation Brickanimation;
	BoxCollider boxtrigger;
	BoxCollider box;
	float boxtriggerX;
	ScenceInteractItem item;
	float triggerDestroyTime = 0.5f;
	float animationPlayTime = 1.3f;
    void Start()
    {
        boxtrigger = transform.GetComponent<BoxCollider>();
		box = gameObject.AddComponent<BoxCollider>();
		box.size = boxtrigger.size;
		boxtriggerX = boxtrigger.gameObject.transform.localScale.x;
		// Example: x scale 0.8 raises the centre by 0.35. For a scale above 1 the second test
		// holds and the offset 1 - x + 0.05 is negative, so a scale of 1.2 lowers the centre by
		// 0.15.
		if(boxtriggerX <= 1.0f)
		{
			boxtrigger.center = new Vector3(boxtrigger.center.x,boxtrigger.center.y + (1.0f - boxtriggerX + 0.15f),boxtrigger.center.z);
		}
		else if(1.0f - Mathf.Abs(1.0f - boxtriggerX) < 1.0f)
		{
			boxtrigger.center = new Vector3(boxtrigger.center.x,boxtrigger.center.y+(1.0f - boxtriggerX + 0.05f),boxtrigger.center.z);
		}
		else if(1.0f - Mathf.Abs(1.0f - boxtriggerX) == 1.0f)
		{
			boxtrigger.center = new Vector3(boxtrigger.center.x,boxtrigger.center.y+0.15f,boxtrigger.center.z);
		}
			
		Brickanimation = Helper.GetComponentInChildren<Animation>(this.gameObject, true);
		
		if (Brickanimation)
		{
			Brickanimation.CrossFade("Take 002",0.0f);
		}
		item = gameObject.GetComponent<ScenceInteractItem>();
		if(!string.IsNullOrEmpty(item.InnerData.simpleData))
		{
			// float.Parse throws on text that is not a number.
			triggerDestroyTime = float.Parse(item.InnerData.simpleData);
		}

		if(!string.IsNullOrEmpty(item.InnerData.simpleData2))
		{
			animationPlayTime = float.Parse(item.InnerData.simpleData2);
		}
    }
	
	public void SetBrick()
	{
		if(Brickanimation != null)
		{
			// Despite its name, animationPlayTime is used as the clip's playback speed.
			Brickanimation["Take 001"].speed = animationPlayTime;
			Brickanimation["Take 001"].wrapMode = WrapMode.Once;
			Brickanimation.CrossFade("Take 001",0.0f);
			Invoke("BrickDisintegrateTime",triggerDestroyTime);
		}
	}
	
	private void BrickDisintegrateTime()
	{
		box.isTrigger = true;
		Invoke("OnReset", 2f);
	}
	
	void OnReset()
	{
    	Brickanimation.Stop();
    	Brickanimation["Take 002"].wrapMode = WrapMode.Loop;

	    Brickanimation.CrossFade("Take 002", 0f);
	    // Sample applies the idle pose right away instead of waiting for the next animation
	    // update.
	    Brickanimation.Sample();
	    if (box)
	    Destroy(box);
	    
	}

}
