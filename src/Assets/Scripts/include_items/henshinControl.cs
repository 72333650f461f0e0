/*
 * Plays a timed transformation of the local player. The player stands, an effect appears at 0.6 s,
 * the model swaps at 0.8 s, and the player runs with invincibility at 2.72 s. After 15 s more, the
 * original model returns, invincibility ends and the component removes itself.
 */
using UnityEngine;
using System.Collections;

public class HenshinControl : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		PlayerBehaviour pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
		pb.SetState((long)StateMachine.StateType.Stand);
		pb.AnimStats.TransformAnimation(1f);
		yield return new WaitForSeconds(0.6f);
		
		EffectAssetManager.Instance.CreateEffect("bbt_bs_an01_all",pb.transform.position,delegate(GameObject o){	
		  EffectAssetManager.Instance.DestroyEffect(o,2.5f);
		});
		yield return new WaitForSeconds(0.2f);
		pb.ChangePlayerModel("role_xx_rabbit_bianshen");
		pb.AnimStats.TransformAnimation(0.4f);
		yield return new WaitForSeconds(1.92f);
		pb.SetState((long)StateMachine.StateType.Run);
		GameFlow.Instance.CurrentMode.invincible = true;
		yield return new WaitForSeconds(15f);
		
		EffectAssetManager.Instance.CreateEffect("bbt_bs_xiaoshi_all",pb.transform,delegate(GameObject o){	
		  EffectAssetManager.Instance.DestroyEffect(o,1f);
		});
		pb.ChangePlayerModel("role_xx_rabbit");
		pb.SetState((long)StateMachine.StateType.Run);
		GameFlow.Instance.CurrentMode.invincible = false;
		
		Destroy(this);
	}
}
