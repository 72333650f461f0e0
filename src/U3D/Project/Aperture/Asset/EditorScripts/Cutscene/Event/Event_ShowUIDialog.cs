/*
 * Opens the UI_LevelConversation panel on the Top root and passes this component itself, so the
 * panel can read both content and others from it. Nothing happens when no object named UIRoot
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;

[CutsceneEventOverrideName("Show UI Dialog")]
[AddComponentMenu("Cutscene/Events/Show UI Dialog")]
public class Event_ShowUIDialog : CutsceneEvent
{
	public UIConversationContent content;
	public List<UIConversationOther> others;
	bool start = false;
	
	[CutsceneEventExclude]
	void Start ()
	{
		if (start) {				
			ShowUIDialog ();
		}
	}
	
	public void ShowUIDialog ()
	{
	}
	
	public void ShowUIDialog (bool showUI)
	{
		if(!GameObject.Find("UIRoot"))
			return ;	
		
		UIManager.Instance.ShowUI("UI_LevelConversation",this,UIManager.UIRootType.Top);
	}
	
	
}
