/*
 * Revives a unit after it dies. SetRevive attaches this component to the owner or an override
 * object. Start picks the nearest revive point ahead of the death position, falling back to
 * deadPos. setPosition sends the camera to a temporary object at that point and plays an effect.
 * After 1 s it hands over to RelayControl or GhostControl, or, for Diamond and Ride, revives the
 * owner there with coins, a shield and running restored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReviveControl : MonoBehaviour {

	public UnitBehaviour owner;
	public Vector3 deadPos;

	Vector3 revivePoint;

	public enum ReviveType {Relay,Ghost,Diamond,Ride}

	public ReviveType type = ReviveType.Relay;

	public static void SetRevive(UnitBehaviour owner , ReviveType type, Vector3 deadPos,GameObject overrideObj = null ) {
		ReviveControl control ;
		if (overrideObj == null) {
			control = owner.gameObject.AddComponent<ReviveControl> ();
		} else {
			control = overrideObj.AddComponent<ReviveControl>();
		}
		control.owner = owner;
		control.deadPos = deadPos;
		control.type = type;
	}


	void Start () {
		List<Vector3> revivePointPositions = ScenceInteractObjectManager.Instance.revivePoints;
		if (revivePointPositions.Count>0) {
			// FindAll returns a new list, so the manager's list is not re-sorted. For example,
			// with deadPos.z 50 and points at z 30, 80 and 60, the point at 60 is chosen.
			revivePointPositions = revivePointPositions.FindAll(c=>c.z > deadPos.z);
			revivePointPositions.Sort((a,b)=>a.z.CompareTo(b.z));
		}
		revivePoint = revivePointPositions.Count > 0 ? revivePointPositions[0] : deadPos;

		StartCoroutine ("setPosition");
	}

	IEnumerator setPosition ()
	{
		owner.PawnContorl.fallSpeed = 0;
		owner.PawnContorl.SetRotation (0);
		GameObject reviveTrs = new GameObject ("复活位置");
		reviveTrs.transform.position = revivePoint;
		reviveTrs.AddComponent<CharacterController>();

		FollowCameraBase.SetCamera (FollowCameraBase.CamType.Normal, reviveTrs.transform, 0f);
		(RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = true;
		EffectAssetManager.Instance.CreateEffect ("effect_fuhuo", revivePoint, delegate(GameObject o) {
			EffectAssetManager.Instance.DestroyEffect (o, 3.3f);
		});
		// Relay and Ghost receive the temporary object and destroy this component right away.
		yield return new WaitForSeconds (1);
		if (type == ReviveType.Relay) {
			gameObject.AddComponent<RelayControl> ().BeginToRelay (reviveTrs);
			Destroy (this);
		} else if(type == ReviveType.Ghost){
			gameObject.AddComponent<GhostControl> ().BeginToGhost (reviveTrs);
			Destroy (this);
		} else {
			
			// 复活即一次性全屏内获得经金币 销毁rev和revtrs

			owner.gameObject.AddComponent<FullScreenCoinControl>();
			
			owner.transform.position = revivePoint;
			yield return new WaitForSeconds (1.5f);
			// The temporary object is removed only after the owner has been moved onto the revive
			// point.
			Destroy (reviveTrs);

			owner.gameObject.AddComponent<ShieldControl> (). ControlType = GameCommon.InteractItemType.Shield;
			(RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;
			FollowCameraBase.SetCamera (FollowCameraBase.CamType.Normal, owner.transform, 0f);
			owner.PawnContorl.enablePawnMove = true;
			owner.SetState ((long)StateMachine.StateType.Run);
			owner.PawnContorl.MoveDefault ();
			yield return null;
			Destroy (this);
		}
	}
}
