/*
 * Replaces the dead player with a new random role at a revive point. BeginToRelay destroys the old
 * player and its pets while keeping its default speed, creates the new player with the saved pets,
 * and updates task data and the relay count. OnRelay then moves the new player, waits 1.5 s,
 * grants a shield, restores camera and movement, and resumes endless mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RelayControl : MonoBehaviour
{
	GameObject revivePoint;
	PlayerBehaviour n_pb;
	
	public void BeginToRelay (GameObject rPos)
	{
		revivePoint = rPos;
		// SetOldPlayer runs first, reading the speed before the old player is destroyed, and that
		// speed is passed to the new player.
		SetNewPlayer (SetOldPlayer ());
		
		//任务
		GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.UseRelay, 1);
		SaveDataManager.RolerelayProCount --;
		StartCoroutine ("OnRelay");
	}
	
	IEnumerator OnRelay ()
	{
		n_pb.gameObject.AddComponent<FullScreenCoinControl>();
		n_pb.transform.position = revivePoint.transform.position;
		yield return new WaitForSeconds (1.5f);
		Destroy (revivePoint);
		n_pb.gameObject.AddComponent<ShieldControl> (). ControlType = GameCommon.InteractItemType.Shield;
		(RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;
		FollowCameraBase.SetCamera (FollowCameraBase.CamType.Normal, n_pb.transform, 0f);
		n_pb.PawnContorl.enablePawnMove = true;
		n_pb.SetState ((long)StateMachine.StateType.Run);
		n_pb.PawnContorl.MoveDefault ();
		n_pb.PawnContorl.collider.enabled = true;
		// One frame passes before endless mode resumes with the new player.
		yield return null;
		(GameFlow.Instance.GetState((long)GameFlowState.E_Endless) as G_EndlessMode).Resume (n_pb);
		Destroy (this);
	}
	
	void SetNewPlayer (float speed)
	{
		// The integer Range excludes its maximum, so ID is 1 to 4.
		int ID = Random.Range (1, 5);
		string name = RoleAssetmanager.Instance.GetRoleData (ID);
		GameObject obj = GameFlow.Instance.CreateLocalPlayer (name, ID);
		n_pb = obj.GetComponent<PlayerBehaviour> ();
		n_pb.PawnContorl.SetRotation (0);
		n_pb.PawnContorl.SetDefaultSpeed = speed;
		n_pb.gameObject.AddComponent<AudioSource>();
		n_pb.PawnContorl.collider.enabled = false;
		
		AudioController.Instance.ReplaceRoleID = ID;
		// Saved pet slots 1 to 3 fill FollowPets indexes 0 to 2; a pet ID of 0 leaves a slot
		// empty.
		for (int i = 1; i <= 3; i++) {
			int petID = SaveDataManager.GetPetInPos(i);
			if (petID!=0) {
				n_pb.FollowPets[i-1] = GameFlow.Instance.CreatePetByID (petID,null).GetComponent<PetBehaviour> ();
			}

		}
		n_pb.CreateStaticEffect (); // 宠物创建完毕创光环
		
		
		//任务
		GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.BuyRolerelayProp, 1);
		
	}
	float SetOldPlayer ()
	{
		// The 3 is overwritten at once by the player's default speed.
		float speed = 3f;
		PlayerBehaviour pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour> ();
		speed = pb.PawnContorl.GetDefaultSpeed;  // 继承速度值，到时注意恢复速
		
		for (int i = 0; i < pb.FollowPets.Length; i++) {
			if(pb.FollowPets[i]!=null)
				Destroy(pb.FollowPets[i].gameObject);  // 销毁第一位置倒地时的宠物
		}
		
		Destroy (GameFlow.Instance.LocalPlayerObj);
		
		AudioController.Instance.Play (GameCommon.SoundID.Revive);
		
		return speed;
	}
}
