/*
 * Stages story dialogue over the scene. It builds, once, a world object holding an NGUI panel and
 * a depth-only camera. For each shown event it instantiates or moves character prefabs into slots,
 * shows dialogue text and/or a face sprite, and plays audio and animation on them. Clones are
 * tracked in targetObjs by their "(Clone)" name, so each prefab has at most one clone, and
 * RemoveList destroys listed ones. A bool parameter instead shows only the skip button.
 * UnloadAsset destroys clones, panel object and camera. The skip button calls the guide mode's
 * OnSkipCutscene and hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_LevelConversation : UIBase {	
	public UI_Guide_Dialog levelDialog;
	public UISprite levelFace;
	public UISprite levelMask;
	
	/// <summary>
	/// Fallback clips, tried in order once the requested clip stops; the first one the model has is
	/// looped.
	/// </summary>
	private string[] _animNames = new string[5] {"stand", "run", "tujingling01", "idle", "xuanfu01"};
	
	private GameObject 				_uiObj;
	private GameObject				_conversationCamera;
	private UIConversationContent 	content;
	private List<UIConversationOther> others;
	private bool onlySkipButton = false;
	/// <summary>
	/// Clones placed by this UI; they outlive OnHide and are destroyed only by UnloadAsset.
	/// </summary>
	private List<GameObject> targetObjs = new List<GameObject>();
	
	public void UnloadAsset(){
		targetObjs.ForEach((GameObject go)=>{
			Destroy(go);
		});
		Destroy(_uiObj);
		Destroy(_conversationCamera);
	}
	
	protected override void OnShow(){
		base.OnShow();
		onlySkipButton = false;
		// Any other parameter type leaves content and others from the previous show in place.
		if(_parameterExtend is bool){
			onlySkipButton = (bool)_parameterExtend;
		}else if(_parameterExtend is Event_ShowUIDialog){
			content = (_parameterExtend as Event_ShowUIDialog).content;
			others = (_parameterExtend as Event_ShowUIDialog).others;
		}
		
		levelDialog.gameObject.SetActive(false);
		levelMask.gameObject.SetActive(false);
		levelFace.gameObject.SetActive(false);
		
		// All three widgets were hidden above, so skip-only mode shows none of them.
		if(onlySkipButton){
			return;
		}
		
		levelMask.gameObject.SetActive(true);
		
		// Built on the first show and reused until UnloadAsset destroys it.
		if(_uiObj == null){
			_uiObj = new GameObject("_UIObj");
			UIPanel uip = _uiObj.AddComponent<UIPanel>();
			if(!UIManager.Instance.IsShowing("UI_Menu")){
				uip.renderQueue = UIPanel.RenderQueue.StartAt;
				uip.startingRenderQueue = 3030;
			}
			
			GameObject camera = null;
			// With a follow camera, the panel is placed at a fixed offset from it. Otherwise it
			// gets a fixed position and rotation, and the mask is made transparent.
			if(RuntimeGlobalValue.FollowCameraObj){
				camera = RuntimeGlobalValue.FollowCameraObj;
				_uiObj.transform.position = camera.transform.position - new Vector3(8.14f, 0.35f, 2f);
			}else{
				camera = GameObject.FindWithTag("MainCamera");
				_uiObj.transform.position = new Vector3(-2.2f, -0.61f, 5.86f);
				_uiObj.transform.eulerAngles = Vector3.up * 90;
				levelMask.alpha = 0f;
			}
			
			
			_conversationCamera = new GameObject("_ConversationCamera");
			// Copying the source camera's pose keeps the same viewpoint. Depth 98 with depth-only
			// clearing draws layers 7, 8 and 9 over the image of lower-depth cameras.
			_conversationCamera.transform.position = camera.transform.position;
			_conversationCamera.transform.eulerAngles = camera.transform.eulerAngles;
			_conversationCamera.AddComponent<Camera>();
			_conversationCamera.camera.fieldOfView = 20;
			_conversationCamera.camera.depth = 98;
			_conversationCamera.camera.cullingMask = 1 << 7 | 1 << 8 | 1 << 9;
			_conversationCamera.camera.clearFlags = CameraClearFlags.Depth;
			
			levelMask.transform.parent = _uiObj.transform;
			// Layer 9, which clones also get, is inside the conversation camera's culling mask.
			levelMask.gameObject.layer = 9;
			levelMask.transform.position = _conversationCamera.transform.position;
			levelMask.transform.localPosition = new Vector3(2.65f, 2.0f, 2.0f);
			Vector3 angle = _conversationCamera.transform.eulerAngles;
			// Mask and its first child take the camera's x and y rotation but keep their own z
			// roll.
			levelMask.transform.eulerAngles = new Vector3(angle.x, angle.y, levelMask.transform.eulerAngles.z);
			UISprite sprite = levelMask.transform.GetChild(0).GetComponent<UISprite>();
			sprite.transform.eulerAngles = new Vector3(angle.x, angle.y, sprite.transform.eulerAngles.z);
		}
		
		// Instantiate names clones "<name>(Clone)", which is how ContainsObj finds earlier clones.
		string tName = "{0}(Clone)";
		string m_objName = string.Format(tName, content.FollowTarget.name);
		if(ContainsObj(m_objName) == null){
			SetObject(content.FollowTarget, content.TargetPosition);
			SetDialog(content.Name, content.Content, content.TargetPosition, content.FaceSprite, content.FollowTarget.name);
		}else{
			MoveObject(m_objName, content.TargetPosition);
			SetDialog(content.Name, content.Content, content.TargetPosition, content.FaceSprite, content.FollowTarget.name);
		}
		// The speaker passes isNext true, so a clip still playing stops when the speaker has none.
		SetAudio(m_objName, content.AudioPlayer, true);
		SetAnimation(m_objName, content.AnimationName, content.LoopAnim);
		
		content.RemoveList.ForEach((GameObject o)=>{
			string _name = string.Format(tName, o.name);
			if(ContainsObj(_name) != null){
				RemoveObject(_name);
			}
		});
		
		
		// Others run after the speaker, and their clips reuse the same AudioSource. Any non-null
		// clip here replaces the speaker's.
		others.ForEach((UIConversationOther o)=>{
			string _nameO = string.Format(tName, o.AddedObject.name);
			if(ContainsObj(_nameO) == null){
				SetObject(o.AddedObject, o.AddedPosition);
			}else{
				MoveObject(_nameO, o.AddedPosition);
			}
			SetAudio(_nameO, o.AudioPlayer, false);
			SetAnimation(_nameO, o.AnimationName, o.LoopAnim);
		});
	}
	
	/// <summary>
	/// Returns the first clone with that exact name, or null.
	/// </summary>
	private GameObject ContainsObj(string name){
		return targetObjs.Find((GameObject o)=>{
			return o.gameObject.name == name;
		});
	}
	
	private void SetObject(GameObject go, LocalPosition type){
		GameObject obj = Instantiate(go) as GameObject;
		obj.transform.parent = _uiObj.transform;
		NGUITools.SetLayer(obj.gameObject, 9);
		
		// Checks run in order, and the first substring match sets the scale; unmatched prefabs get
		// 1.5.
		if(obj.name.Contains("grace")){
			obj.transform.localScale = Vector3.one * 2;
		}else if(obj.name.Contains("tujingling")){
			obj.transform.localScale = Vector3.one * 1.65f;
		}else if(obj.name.Contains("xiaodingdang")){
			obj.transform.localScale = Vector3.one * 2.5f;
		}else if(obj.name.Contains("fengjingling")){
			obj.transform.localScale = Vector3.one * 2f;
			EffectAssetManager.Instance.CreateEffect("BOSS_fengjingling", obj.transform, null);
		}else if(obj.name.Contains("xuanfu") || obj.name.Contains("chongci")){
			obj.transform.localScale = Vector3.one * 0.7f;
		}else if(obj.name.Contains("feilong")){
			obj.transform.localScale = Vector3.one * 4.5f;
		}else{
			obj.transform.localScale = Vector3.one * 1.5f;
		}
		
		// Right slots face 135° and other slots 45°; story progress 16 turns right slots to 45°.
		if(type == LocalPosition.Right_Left || type == LocalPosition.Right_Middle || type == LocalPosition.Right_Right){
			obj.transform.localEulerAngles = new Vector3(0.0f, 135f, 0.0f);
			
			if(SaveDataManager.StoryProgress == 16){
				obj.transform.localEulerAngles = new Vector3(0.0f, 45f, 0.0f);
			}
		}else{
			obj.transform.localEulerAngles = new Vector3(0.0f, 45f, 0.0f);
		}
		
		if(obj.name.Contains("xuanfu")){
			// Negating the whole Euler vector turns 45° into -45° and 135° into -135°.
			obj.transform.localEulerAngles *= -1f;
		}
		
		obj.transform.localPosition = GetPosition(type);
		// Adding after placement lets later shows find and move this clone instead of cloning
		// again.
		targetObjs.Add(obj);
	}
	
	private void SetDialog(string pName, string pContent, LocalPosition type, string pFace, string followTargetName = ""){
		// Non-empty content shows the text box, and a non-empty face is added to it. Empty content
		// shows only the face, even an empty one.
		if(pContent != string.Empty && pFace == string.Empty){
			SetDialogContent(pName, pContent, type, followTargetName);
		}else if(pContent != string.Empty && pFace != string.Empty){
			SetDialogContent(pName, pContent, type, followTargetName);
			SetFace(pFace, type);
		}else{
			SetFace(pFace, type);
		}
	}
	
	private void SetDialogContent(string pName, string pContent, LocalPosition type, string followTargetName){
		levelDialog.gameObject.SetActive(true);
		
		levelDialog.Name.text = pName;
		levelDialog.Content.text = pContent;
	
		// Left slots put the box at x −150. Right slots put it at +150 and mirror the box and its
		// children by 180° about y. None puts it at +150 without mirroring.
		switch(type){
		case LocalPosition.Left_Left:
		case LocalPosition.Left_Middle:
		case LocalPosition.Left_Right:
			levelDialog.transform.localPosition = new Vector3(-150f, 200f, 0f);
			levelDialog.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			for(int i=0; i<levelDialog.transform.childCount; i++){
				levelDialog.transform.GetChild(i).localEulerAngles = new Vector3(0f, 0f, 0f);
			}
			break;
		case LocalPosition.Right_Left:
		case LocalPosition.Right_Middle:
		case LocalPosition.Right_Right:
			levelDialog.transform.localPosition = new Vector3(150f, 200f, 0f);
			levelDialog.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			
			for(int i=0; i<levelDialog.transform.childCount; i++){
				levelDialog.transform.GetChild(i).localEulerAngles = new Vector3(0f, 180f, 0f);
			}
			
			if(followTargetName.Contains("tujingling")){
				// A right-side speaker whose prefab name contains "tujingling" gets the box
				// centred instead.
				levelDialog.transform.localPosition = new Vector3(0f, 200f, 0f);
			}
			break;
		case LocalPosition.None:
			levelDialog.transform.localPosition = new Vector3(150f, 200f, 0f);
			levelDialog.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			for(int i=0; i<levelDialog.transform.childCount; i++){
				levelDialog.transform.GetChild(i).localEulerAngles = new Vector3(0f, 0f, 0f);
			}
			break;
		default:
			break;
		}
	}
	
	private void SetFace(string pFace, LocalPosition type){
		levelFace.gameObject.SetActive(true);
		
		levelFace.spriteName = pFace;
		// The sprite is first reset to its native size, and the name-specific overrides below then
		// replace the slot placement.
		levelFace.MakePixelPerfect();
		switch(type){
		case LocalPosition.Left_Left:
		case LocalPosition.Left_Middle:
		case LocalPosition.Left_Right:
			levelFace.transform.localPosition = new Vector3(-150f, 200f, 0f);
			levelFace.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			break;
		case LocalPosition.Right_Left:
		case LocalPosition.Right_Middle:
		case LocalPosition.Right_Right:
			levelFace.transform.localPosition = new Vector3(150f, 200f, 0f);
			levelFace.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			break;
		case LocalPosition.None:
			levelFace.transform.localPosition = new Vector3(0f, 0f, 0f);
			levelFace.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			break;
		default:
			break;
		}
		
		if(pFace == "xianglie"){
			levelFace.transform.localPosition = new Vector3(-65f, -260f, 0f);
			levelFace.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			
			levelFace.width = 145;
			levelFace.height = 119;
		}else if(pFace == "wuyu"){
			levelFace.transform.localPosition = new Vector3(-400f, 100f, 0f);
			levelFace.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}else if(pFace == "宝石"){
			levelFace.transform.localPosition = new Vector3(-252.6f, -126.8f, 0f);
			levelFace.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
	}
	
	private void RemoveObject(string name){
		// Destroy is deferred to the end of the frame, so the third lookup still finds the object
		// and removes it from the list.
		if(ContainsObj(name)){
			Destroy(ContainsObj(name));
			targetObjs.Remove(ContainsObj(name));	
		}
	}
	
	private void MoveObject(string name, LocalPosition type){
		// Reapplies only the slot position and 135°/45° facing, not the story-progress or
		// negated-angle rules from SetObject.
		ContainsObj(name).transform.localPosition = GetPosition(type);
		
		if(type == LocalPosition.Right_Left || type == LocalPosition.Right_Middle || type == LocalPosition.Right_Right){
			ContainsObj(name).transform.localEulerAngles = new Vector3(0.0f, 135f, 0.0f);
		}else{
			ContainsObj(name).transform.localEulerAngles = new Vector3(0.0f, 45f, 0.0f);
		}
	}
	
	/// <summary>
	/// Slots differ only in z, from 0.6 (Left_Left) to 3.6 (Right_Right), with None at 2; unlisted
	/// values give the origin.
	/// </summary>
	private Vector3 GetPosition(LocalPosition type){
		Vector3 pos = Vector3.zero;
		
		switch(type){
		case LocalPosition.Left_Left:
			pos = new Vector3(1.8f, 0f, 0.6f);
			break;
		case LocalPosition.Left_Middle:
			pos = new Vector3(1.8f, 0f, 1.2f);
			break;
		case LocalPosition.Left_Right:
			pos = new Vector3(1.8f, 0f, 1.65f);
			break;
		case LocalPosition.Right_Left:
			pos = new Vector3(1.8f, 0f, 2.5f);
			break;
		case LocalPosition.Right_Middle:
			pos = new Vector3(1.8f, 0f, 3f);
			break;
		case LocalPosition.Right_Right:
			pos = new Vector3(1.8f, 0f, 3.6f);
			break;
		case LocalPosition.None:
			pos = new Vector3(1.8f, 0f, 2f);
			break;
		default:
			break;
		}
		
		return pos;
	}
	
	private void SetAudio(string name, AudioClip audio, bool isNext){
		StartCoroutine(OnPlayAudio(name, audio, isNext));
	}
	
	private IEnumerator OnPlayAudio(string name, AudioClip audio, bool isNext){
		// Playback waits until the loading panel is gone.
		while(UIManager.Instance.IsShowing("UI_LoadingLevel")){
			yield return null;
		}
		
		AudioSource AS0 = base.gameObject.GetComponent<AudioSource>();
		// With no clip, a clip still playing is stopped only for the speaker and then left in
		// place. If nothing is playing, the AudioSource is removed.
		if(audio == null){
			if(AS0 != null && AS0.isPlaying){
				if(isNext){
					AS0.Stop();
				}
				yield break;
			}
			if(base.gameObject.GetComponent<AudioSource>())
				Destroy(base.gameObject.GetComponent<AudioSource>());
		}else{
			// A single AudioSource on this object is reused, so each new clip replaces the
			// previous one.
			AudioSource AS = base.gameObject.GetComponent<AudioSource>();
			if(!AS){
				AS = base.gameObject.AddComponent<AudioSource>();
			}
			
			AS.clip = audio;
			AS.Play();
		}		
	}
	
	private void SetAnimation(string name, string animName, bool loop){
		StartCoroutine(OnPlayAnimation(name, animName, loop));
	}
	
	private IEnumerator OnPlayAnimation(string name, string animName, bool loop){
		
		// While loading shows, this waits for a mouse press rather than for loading to end.
		if(UIManager.Instance.IsShowing("UI_LoadingLevel")){
			while(Input.GetMouseButtonDown(0) == false){
				yield return null;
			}
		}
		
		Animation _animation = ContainsObj(name).GetComponent<Animation>();
		if(_animation != null){
			if(!string.IsNullOrEmpty(animName) && _animation[animName] != null){
				if(loop){
					_animation[animName].wrapMode = WrapMode.Loop;
				}else{
					_animation[animName].wrapMode = WrapMode.Once;
				}
				_animation.CrossFade(animName);
			}
			// A looped clip keeps isPlaying true, so the fallback below is reached only after a
			// once clip ends or when no clip was started.
			while(_animation.isPlaying){
				yield return null;
			}
			
			foreach(string n in _animNames){
				if(_animation[n] != null){
					_animation[n].wrapMode = WrapMode.Loop;
					_animation.CrossFade(n);
					break;
				}
			}
		}
	}
	
	protected override void OnHide(){
		base.OnHide();
	}
	
	public override void OnClickEventEntry(GameObject clickedObj){
		// onlySkipButton tells OnSkipCutscene whether this was the skip-only mode.
		if(clickedObj.name == "UI_SkipButton"){
			(GameFlow.Instance.GetState((long)GameFlowState.E_GuideMode) as G_GuideMode).OnSkipCutscene(GameFlow.Instance, onlySkipButton);
			
			Hide();
		}
	}
}
