/*
 * Spawns a diamond 0.7 above and 1.6 ahead of this object and plays an effect on the player, then
 * destroys the diamond and this component after 2 s.
 */
using UnityEngine;

public class ProduceDiamondControl : MonoBehaviour {
	
	GameObject effectObj;
	ScenceInteractItem Diamond ;
	float time = 0;
	float existTime = 2;  // 2s销毁

	void Start () {
		if (GameFlow.Instance.LocalPlayerObj) {
			EffectAssetManager.Instance.CreateEffect("effect_dianjin",GameFlow.Instance.LocalPlayerObj.transform,delegate(GameObject o) {
				effectObj=o;
			});
		}
		
		Vector3 pos = this.transform.position;
		Diamond = ScenceInteractObjectManager.Instance.CreatItem(GameCommon.InteractItemType.Diamond, 
			new Vector3(pos.x,pos.y+0.7f,pos.z+1.6f),-1);
	}

	void Update () {
		// The effect is destroyed on the first frame after its creation callback has assigned it.
		if (effectObj) Destroy(effectObj);
		time += Time.deltaTime;
		if (time > existTime) {
			if(Diamond) Destroy(Diamond.gameObject);
			Destroy(this);
		}
	}
}
