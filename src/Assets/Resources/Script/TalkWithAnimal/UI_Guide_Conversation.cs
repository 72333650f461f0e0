/*
 * Steps through a list of ConversationContent entries, given as the show parameter, in one
 * coroutine. A face entry pops the effect sprite onto a scene object, and Update keeps it turned
 * toward that entry's camera. Any other entry fills the dialog box and bounces it in. Each entry
 * then waits for a click or a timed fade. At the end the dialog and effect objects are destroyed,
 * a follow-on cutscene plays if any entry names one, and the UI closes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;

public class UI_Guide_Conversation : UIBase {
	public UI_Guide_Dialog Dialog;
	public UILabel DialogContent;
	public UISprite DialogBG;
	public UISprite EffectLog;
	
	List<ConversationContent> Conversations;
	/// <summary>
	/// Set by face entries and read each frame by Update; it stays null until the first face entry,
	/// so Update does nothing before then.
	/// </summary>
	Transform camera;

	protected override void Init() {
		base.Init();
	}

	protected override void OnShow() {
		base.OnShow();

		// Must be a List<ConversationContent>; anything else leaves this null and the coroutine
		// throws at Count.
		Conversations = _parameterExtend as List<ConversationContent>;

		StartCoroutine("OnConversation");

	}

	protected override void OnHide() {
		base.OnHide();
	}

	IEnumerator OnConversation() {
		int curId = 0;
		int totalId = Conversations.Count;
		

		while(curId < totalId) {
			var cc = Conversations[curId];
			if(cc.isFace) {
				camera = cc.TargetCamera;
				// Gives the target a UIPanel, if it lacks one, so the NGUI sprite moved under it
				// has a panel above it to draw it.
				if(!cc.TargetTrans.gameObject.GetComponent<UIPanel>())
				{
					cc.TargetTrans.gameObject.AddComponent<UIPanel>();
				}
				EffectLog.transform.parent = cc.TargetTrans;
				EffectLog.transform.localPosition = Vector3.zero;
				EffectLog.spriteName = cc.SpriteName;
				NGUITools.SetLayer(cc.TargetTrans.gameObject, cc.TargetTrans.gameObject.layer);

				EffectLog.MakePixelPerfect();
				float scal = 0.002777f;
				EffectLog.transform.localScale = Vector3.one * scal;

				//选择显示效果
				if(cc.SpriteName == "duang") {
					TweenScale.Begin(EffectLog.gameObject, 0.3f, Vector3.one * 4f * scal);
					yield return new WaitForSeconds(0.3f);
					TweenScale.Begin(EffectLog.gameObject, 0.1f, Vector3.one * 3f * scal);
					yield return new WaitForSeconds(0.1f);
					TweenScale.Begin(EffectLog.gameObject, 0.1f, Vector3.one * 4f * scal);
					yield return new WaitForSeconds(0.1f);
					TweenScale.Begin(EffectLog.gameObject, 0.1f, Vector3.one * 3f * scal);
					yield return new WaitForSeconds(0.1f);
					TweenScale.Begin(EffectLog.gameObject, 0f, Vector3.one * scal);
				}
				else {
					TweenScale.Begin(EffectLog.gameObject, 0.1f, Vector3.one * scal);
					yield return new WaitForSeconds(0.5f);
					TweenScale.Begin(EffectLog.gameObject, 0.1f, Vector3.zero);
					yield return new WaitForSeconds(0.1f);
					TweenScale.Begin(EffectLog.gameObject, 0f, Vector3.zero);
				}
				
			}
			else {
				Dialog.Name.text = cc.Name;
				Dialog.Content.text = "                 ：" + cc.Conversation;

				TweenScale.Begin(Dialog.gameObject, 0.07f, Vector3.one * 1.1f);
				yield return new WaitForSeconds(0.07f);
				TweenScale.Begin(Dialog.gameObject, 0.06f, Vector3.one * 0.95f);
				yield return new WaitForSeconds(0.06f);
				TweenScale.Begin(Dialog.gameObject, 0.04f, Vector3.one * 1f);
				yield return new WaitForSeconds(0.04f);
			}

			//有点击中断支持
			if(cc.DurtionTime == 0f) {
				
				while(true) {
					yield return null;
					if (Input.GetMouseButtonDown(0)) {
						break;
					}
				}
			}

			if(!cc.isFace) {
				// E.g. a duration of 3 waits 2.473 s before the 0.5 s fade and 0.01 s reset; a
				// click-ended entry gets a negative wait here.
				yield return new WaitForSeconds(cc.DurtionTime - 0.527f);

				TweenAlpha.Begin(Dialog.gameObject, 0.5f , 0);
				TweenAlpha.Begin(DialogContent.gameObject, 0.5f , 0);
				yield return new WaitForSeconds(0.5f);
				TweenScale.Begin(Dialog.gameObject, 0.01f, Vector3.zero);
				TweenAlpha.Begin(Dialog.gameObject, 0.01f , 1f);
				TweenAlpha.Begin(DialogContent.gameObject, 0.01f , 1f);
				yield return new WaitForSeconds(0.01f);
			}

			curId ++;
		}

		Destroy(Dialog.gameObject);
		Destroy(EffectLog.gameObject);

		Cutscene c = null;
		// Later entries overwrite earlier ones, so the last non-null NextCutscene in the list is
		// the one played.
		Conversations.ForEach((e) => {
			if(e.NextCutscene != null) {
				c = e.NextCutscene;
			}
		});

		if(c != null) {
			G_GuideMode.currentCut = c;
			c.Play();
		}

		UIManager.Instance.CloseUI("UI_Guide_Conversation" , true);
	}

	void Update() {
		if(camera) {
			EffectLog.transform.rotation = camera.rotation;
			EffectLog.transform.localPosition = Vector3.zero;
		}
	}
}
