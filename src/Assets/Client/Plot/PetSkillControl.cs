/*
 * Runs a pet's timed power after Begin is called with the pet. A skill pet repeatedly strikes
 * monsters, missiles and brambles near it, and a mount pet carries the local player. For the
 * skill, OnBeginSkill pulses every 0.5 s and sends a flying effect at each matching item in a
 * 7-unit sphere. Items and effects are tracked in lists so that OnDestroy can recycle or destroy
 * anything left over. For the mount, OnBeginMount flies the pet to the player and SetStatus(true)
 * seats the player on it, while OnBeginCheck drops and restores the ride around slide, lava and
 * similar states. The component destroys itself after SkillDuration, and OnDestroy undoes the ride
 * only when returnNormal is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PetSkillControl : MonoBehaviour
{
	/// <summary>
	/// Clip names played on the pet's own Animation through CrossAnimation.
	/// </summary>
	const string SkillAnimationName = "skill";
	const string RunAnimationName = "run";
	const string JumpAnimationName = "jump";
	
	PlayerBehaviour pb;
	PetBehaviour peb;
	
	GameObject skillEffect_IceBomb;
	GameObject skillEffect_RealEye;
	GameObject skillEffect_Shield;
	
	GameObject p_obj;
	GameObject m_obj;
	
	/// <summary>
	/// Set only in the mount branch of Begin, so OnDestroy restores ride, physics and player state
	/// only after a mount.
	/// </summary>
	bool returnNormal = false;
	Animation _animation=null;
	Collider[] colliders;
	List<GameObject> skillEffects;
	List<ScenceInteractItem> items;
	
	/// <summary>
	/// Set by the FlyObjControl arrival callback; OnBeginMount polls it every frame before
	/// mounting.
	/// </summary>
	bool ridedOk = false;
	/// <summary>
	/// True while the ride is suspended because the player entered one of the states listed in
	/// OnBeginCheck, meaning SetStatus(false) has already run.
	/// </summary>
	bool enterFlag=false;
	
	/// <summary>
	/// Returns silently when there is no Animation, the name is empty or the clip is missing.
	/// Layer, wrap mode and speed are set before the cross fade so that the fade uses them.
	/// </summary>
	void CrossAnimation(string animationName, WrapMode mode = WrapMode.Loop, int layer = 0, float speed = 1)
	{
		if (_animation == null)
			return;
		if (string.IsNullOrEmpty(animationName))
			return;
		if (_animation [animationName] == null)
			return;
		_animation [animationName].layer = layer;
		_animation [animationName].wrapMode = mode;
		_animation [animationName].speed = speed;
		
		_animation.CrossFade (animationName);
	}
	public void Begin (PetBehaviour petBehaviour)
	{
		// pb must be cached here, because SetStatus, OnBeginMount and OnDestroy all dereference
		// it.
		pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour> ();
		peb = petBehaviour;
		_animation = peb.GetComponent<Animation> ();
		
		// The cast effect is removed 0.6 s after it is created.
		EffectAssetManager.Instance.CreateEffect ("pet_lang_shifa", peb.transform, delegate(GameObject o) {
			EffectAssetManager.Instance.DestroyEffect (o, 0.6f);  
		});
		
		// Only the FullScreenClearMonster skill type starts anything; any other skill type leaves
		// the component without a pulse or timer.
		if (peb.PType == GameCommon.PetType.Skill)  //法杖
		{
			if (peb.SkillType == GameCommon.PetSkillType.FullScreenClearMonster)  //十秒砍瓜
			{
				UIManager.Instance.ShowUI (typeof(UI_RunningFlush).Name, GameCommon.PetType.Skill, UIManager.UIRootType.Normal);

				// The lists exist only on this path, and OnDestroy's cleanup checks that both are
				// non-null.
				skillEffects = new List<GameObject> ();
				items = new List<ScenceInteractItem> ();
				// The first pulse fires at once and then every 0.5 s until the component is
				// destroyed, so a 10 s duration gives about 20 pulses.
				InvokeRepeating ("OnBeginSkill", 0, 0.5f);
				// Once the duration ends, the ice bomb is destroyed here and OnDestroy handles the
				// remaining effects and items.
				CustomerUpdateMono.Instance.SetTimer (peb.SkillDuration, delegate {
					if (skillEffect_IceBomb != null) EffectAssetManager.Instance.DestroyEffect (skillEffect_IceBomb);
					Destroy (this);  //技能结束
				});
				
				// 埋点
				JavaCommunication.Instance.OnTDItemUse("宠物技能", 1);
			}
		}
		else  //坐骑
		{
			 UIManager.Instance.ShowUI(typeof(UI_RunningFlush).Name,GameCommon.PetType.Mount, UIManager.UIRootType.Normal);
		  	AudioController.Instance.Play(GameCommon.SoundID.Sprint, false, 3);
			// Both coroutines below run side by side; OnBeginCheck does nothing until
			// SetStatus(true) has assigned p_obj.
			returnNormal = true;
			StartCoroutine (OnBeginMount ());
			StartCoroutine (OnBeginCheck ());
			
			// 埋点
			JavaCommunication.Instance.OnTDItemUse("宠物坐骑", 1);
		}
	}
	
	// status: false 解除跳空翻滚岩浆电子屏幕状态；true 坐骑状态
	// exist:true 此时退出
	void SetStatus (bool status,bool exist=false)
	{
		// The exit call from OnDestroy passes exist=true, which skips the burst effect that
		// otherwise appears 0.5 up and is removed after 0.85 s.
		if (!exist) {
			EffectAssetManager.Instance.CreateEffect ("yan_boom", pb.transform, delegate(GameObject o) {
				o.transform.localPosition += new Vector3 (0, 0.5f, 0);
				EffectAssetManager.Instance.DestroyEffect (o, 0.85f);
			});
		}
		if (status)
		{
			// The shield is stored from the creation callback, and the dismount branch or
			// OnDestroy destroys it.
			EffectAssetManager.Instance.CreateEffect ("hudun_01", pb.transform, delegate(GameObject o) {
				o.transform.localPosition += new Vector3 (0f, 0f, 0.5f);
				skillEffect_Shield=o;
			});
		
			peb.PetRenderOn = true;
			// 暂时无敌状态
			GameFlow.Instance.CurrentMode.invincible = true;
		
			// The pet is parented to the player at a zero local pose. The player's model is then
			// parented to the pet's "Bip001 Spine1" bone so that it sits on the pet.
			m_obj = peb.gameObject;
			m_obj.transform.parent = pb.transform;
			m_obj.transform.localEulerAngles = Vector3.zero;
			m_obj.transform.localPosition = Vector3.zero;
			
			var re = Helper.FindChildByName (m_obj.transform, "Bip001 Spine1");
			// Center and height grow by 0.1 here and the dismount branch shrinks them by the same
			// amount, so true and false calls must alternate to keep the controller at its
			// original size.
			pb.PawnContorl.controller.center += Vector3.up * 0.1f;
			pb.PawnContorl.controller.height += 0.1f;
			
			p_obj = pb.AnimStats._animation.gameObject;
			p_obj.transform.parent = re;
			p_obj.transform.localPosition = Vector3.zero;
			pb.AnimStats.CrossAnimation ("ride", WrapMode.Loop);
			
			pb.AnimStats.SetInRideState (m_obj);
			// Riding speed is fixed at 5; the dismount branch restores it with MoveDefault.
			pb.PawnContorl.moveSpeed = 5;  //暂时固定速度                                          
		} else {
			
			EffectAssetManager.Instance.DestroyEffect(skillEffect_Shield);
			
			// Dismounting puts the model back under the player at a zero local pose, then detaches
			// the pet to the scene root.
			p_obj.transform.parent = pb.transform;
			p_obj.transform.localPosition = Vector3.zero;
			p_obj.transform.localEulerAngles = Vector3.zero;
			pb.PawnContorl.controller.center -= Vector3.up * 0.1f;
			pb.PawnContorl.controller.height -= 0.1f;
			pb.PawnContorl.MoveDefault ();
			pb.AnimStats.SetInRideState (null);
			
			m_obj.transform.parent = null;
			peb.PetRenderOn = false;
			GameFlow.Instance.CurrentMode.invincible = false;
		}
	}
	void OnBeginSkill ()
	{
		// The ice bomb is created only once and assigned in the callback; its first child serves
		// as the template for every flying effect below.
		if (skillEffect_IceBomb == null) {
			EffectAssetManager.Instance.CreateEffect ("pet_qie_bing_1", peb.transform, delegate(GameObject o) {
				skillEffect_IceBomb = o;  // 等待，由寿命销毁
			});
		}
		AudioController.Instance.Play (GameCommon.SoundID.PetEmitBullet);
		CrossAnimation (SkillAnimationName, WrapMode.Once, 11);
			
		// Only colliders on layer 10 within 7 units of this component's transform are considered.
		int mask = 1 << 10;  
		colliders = Physics.OverlapSphere (this.transform.position, 7, mask);//7m半径圆
		
		for (int i = 0; i < colliders.Length; i++) {
			ScenceInteractItem item = colliders [i].GetComponent<ScenceInteractItem> ();
			// Items that already carry a FlyObjControl are skipped.
			if (item != null && item.GetComponent<FlyObjControl>() == null) {
					if (item.InnerData.type == GameCommon.InteractItemType.SmallMonster
						|| item.InnerData.type == GameCommon.InteractItemType.BigMonster
						|| item.InnerData.type == GameCommon.InteractItemType.Missile
						|| item.InnerData.type == GameCommon.InteractItemType.Bramble
						) {
					// Each item is recorded before its effect flies. The arrival callback checks
					// Contains, so an item that has meanwhile left the list is not handled twice.
					items.Add (item);
					// The clone has no parent, so setting its localPosition to the template's
					// world position places it at the template.
					GameObject pre = skillEffect_IceBomb.transform.GetChild (0).gameObject;
					GameObject skillEffect = Instantiate (pre) as GameObject;
					skillEffect.GetComponentInChildren<Animator> ().enabled = false;
					skillEffect.transform.localPosition = pre.transform.position;
					skillEffect.transform.localEulerAngles = new Vector3 (-90, 0, 0);
					skillEffects.Add (skillEffect);
					skillEffect.gameObject.AddComponent<FlyObjControl>().StartMove (item.transform, 0.05f, 0.44f, delegate()
					{
						if (items.Contains (item)) {
							Destroy (skillEffect);
							skillEffects.Remove (skillEffect);
							// Brambles only play their animation and stay in items, so OnDestroy
							// later recycles them. Other types get a smoke effect 0.3 above them,
							// are recycled, and are dropped from the list.
							if (item.InnerData.type == GameCommon.InteractItemType.Bramble) {
								if (item.gameObject.GetComponent<BrambleControl>()) {
									item.gameObject.GetComponent<BrambleControl>().DoAnimation ();
								}
							} else {
								EffectAssetManager.Instance.CreateEffect("yanwu_siwang",item.transform.position + Vector3.up*0.3f,delegate(GameObject o) {
									EffectAssetManager.Instance.DestroyEffect(o,1f);
								});
		
								InteractAssetManager.Instance.RecycleItem (item, false);
								items.Remove (item);
							}
						}
					});
				}
			}
		}
	}
	
	/// <summary>
	/// RideState is set and the pet's physics and states are stripped before it flies to the
	/// player. Mounting waits on ridedOk, and the component destroys itself after SkillDuration of
	/// riding.
	/// </summary>
	IEnumerator OnBeginMount ()
	{
		pb.RideState = true;
		SetVisibleState (true);
		// 坐骑过渡
		peb.gameObject.AddComponent<FlyObjControl> ().StartMove (pb.transform, 0.05f, 1.5f, delegate() {
			ridedOk = true;
		});
		while(!ridedOk){
			yield return null;
		}
		SetStatus (true);
		
		// 持续坐骑
		yield return new WaitForSeconds (peb.SkillDuration);
		Destroy (this);
	}
	
	/// <summary>
	/// remove=true disables the sphere collider, destroys the rigidbody and removes the five
	/// movement states so the pet stops moving by itself. false rebuilds all of them.
	/// </summary>
	void SetVisibleState (bool remove)
	{
		if (remove) {
			peb.gameObject.GetComponent<SphereCollider> ().enabled = false;
			Destroy (peb.gameObject.GetComponent<Rigidbody> ());
			peb.RemoveState ((long)EPetState.PET_Fall);
			peb.RemoveState ((long)EPetState.PET_Jump1);
			peb.RemoveState ((long)EPetState.PET_Run);
			peb.RemoveState ((long)EPetState.PET_Stand);
			peb.RemoveState ((long)EPetState.PET_Jump2);
		} else {
			peb.gameObject.GetComponent<SphereCollider> ().enabled = true;
			peb.gameObject.AddComponent<Rigidbody> ();
			peb.AddState (new Pet_RunState ((long)EPetState.PET_Run));
			peb.AddState (new Pet_JumpState ((long)EPetState.PET_Jump1));
			peb.AddState (new Pet_FallState ((long)EPetState.PET_Fall));
			peb.AddState (new Pet_StandState ((long)EPetState.PET_Stand));
			peb.AddState (new Pet_Jump2State ((long)EPetState.PET_Jump2));
		}
	}

	/// <summary>
	/// Checked every frame. A listed state while mounted calls SetStatus(false), because enterFlag
	/// is still false at that point. A return to Run then calls SetStatus(true), because enterFlag
	/// is true at that point. The flag flips after each call.
	/// </summary>
	IEnumerator OnBeginCheck ()
	{
		while (true) {
			if(!enterFlag && p_obj != null)
			{
				if (pb.CurrentState == (long)StateMachine.StateType.Slide
					|| pb.CurrentState == (long)StateMachine.StateType.SlideRoad
				    ||  pb.CurrentState == (long)StateMachine.StateType.Lava
				    ||  pb.CurrentState == (long)StateMachine.StateType.Ham
				    ||  pb.CurrentState == (long)StateMachine.StateType.NonGrotunidae
				    ||  pb.CurrentState == (long)StateMachine.StateType.NonGrotunidaeBurn
				        ) {
					SetStatus(enterFlag);
					enterFlag=true;
				}
			}
			if (enterFlag && pb.CurrentState == (long)StateMachine.StateType.Run) {
				SetStatus(enterFlag);
				enterFlag=false;
			}
			yield return null;	
		}	
	}

	/// <summary>
	/// OnDestroy runs on either path. The list cleanup applies only to the skill, and the
	/// returnNormal block applies only to the mount.
	/// </summary>
	void OnDestroy ()
	{
		// 收回残余内容
		if (skillEffects != null && items != null) {
			foreach (ScenceInteractItem item in items) {
				if (item != null) {
					InteractAssetManager.Instance.RecycleItem (item, false);
				}
			}
			items.Clear ();
			foreach (GameObject e in skillEffects) {
				if (e != null) {
					Destroy (e);
				}
			}
			skillEffects.Clear ();
		}
		
		if (skillEffect_IceBomb)
		{
			EffectAssetManager.Instance.DestroyEffect(skillEffect_IceBomb);
		}
		if(skillEffect_RealEye)
		{
			EffectAssetManager.Instance.DestroyEffect(skillEffect_RealEye);
		}
		if(skillEffect_Shield)
		{
			EffectAssetManager.Instance.DestroyEffect(skillEffect_Shield);
		}
		if (returnNormal) {
			CrossAnimation (RunAnimationName, WrapMode.Loop, 11);
			pb.RideState = false;
			SetVisibleState (false);
			// When enterFlag is true the ride is already undone, so this dismount is skipped to
			// avoid shrinking the controller twice.
			if (!enterFlag)
				SetStatus (false,true);
			peb.PetRenderOn = true;
			pb.SetState ((long)StateMachine.StateType.Run);  
			
			// 技能或坐骑结束，返现金币
			pb.gameObject.AddComponent<FullScreenCoinControl>();
		}
	}
}
