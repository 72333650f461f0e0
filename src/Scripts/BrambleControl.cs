/*
 * A bramble that blocks the player and breaks when DoAnimation is called. Start makes its
 * BoxCollider solid. OnAnimation plays the "posui" clip once at normal speed, waits until it
 * stops, then recycles the object; without that clip or an Animation it recycles at once.
 */
using UnityEngine;
using System.Collections;

[CustomAttribute.CustomBehave(GameCommon.InteractItemType.Bramble)]
public class BrambleControl : MonoBehaviour 
{
	const string AnimationName_Destroy = "posui";
	const string AnimationName_Static = "jingzhi";

	PlayerBehaviour pb;
	Animation _animation;
	void Start () 
	{
		// get references.
		pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
		_animation = gameObject.GetComponentInChildren< Animation>();

		BoxCollider triggerCollider = gameObject.GetComponent<BoxCollider>();
		if(triggerCollider != null)
		{
			triggerCollider.isTrigger = false;
		}
	}

	public void DoAnimation()
	{
		StartCoroutine(OnAnimation());
	}

	IEnumerator OnAnimation()
	{		
		if(_animation != null && _animation[AnimationName_Destroy] != null)
		{
			_animation[AnimationName_Destroy].speed = 1;
			_animation[AnimationName_Destroy].wrapMode = WrapMode.Once;
			_animation.Play(AnimationName_Destroy);
			while(_animation.IsPlaying(AnimationName_Destroy))
			yield return null;
		}

		InteractAssetManager.Instance.RecycleItem(gameObject);
		
	}
}
