/*
 * Hands this event's list of ConversationContent lines to UIManager, which opens them as the
 * UI_Guide_Conversation panel on the Normal root. The bool overload does nothing when no object
 * named UIRoot exists.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Show Dialog")]
[CutsceneEventOverrideName("Show Dialog")]
public class Event_ShowDialog : CutsceneEvent
{
	public List<ConversationContent> contents;
	public Camera currentCamera;
	
	bool start = false;
	
	[CutsceneEventExclude]
	void Start ()
	{
		if (start) {			
			ShowDialog ();
		}
	}
	
	public void ShowDialog ()
	{
	}

	public void ShowDialog (bool show)
	{
		if(!GameObject.Find("UIRoot"))
			return ;
	
		UIManager.Instance.ShowUI("UI_Guide_Conversation",contents,UIManager.UIRootType.Normal);
	
	}
}
